/// <summary>
/// Implemented by code that wants to be kept informed of changes in status of a realtime room as other players join, leave and update their state.
/// </summary>
public interface MPUpdateListener
{
    /// <summary>
    /// Called in response to another player moving.
    /// </summary>
    /// <param name="participantId">Player identifier.</param>
    /// <param name="messageNum">Message number.</param>
    /// <param name="posX">Position x parameter.</param>
    /// <param name="posY">Position y parameter.</param>
    /// <param name="posZ">Position z parameter.</param>
    /// <param name="rotY">Direction parameter.</param>
    void UpdateReceived(string participantId, int messageNum, float posX, float posY, float posZ, float rotY);

    /// <summary>
    /// Called to notify us another player has finished the game.
    /// </summary>
    /// <param name="senderId">Sender identifier.</param>
    void PlayerFinished(string senderId);

    /// <summary>
    /// Called to confirm our departure.
    /// </summary>
    /// <param name="state">State of the departure.</param>
    void LeftRoomConfirmed(string state);

    /// <summary>
    /// Called to notify us that another player has left the game.
    /// </summary>
    /// <param name="participantId">Participant identifier.</param>
    void PlayerLeftRoom(string participantId);
}

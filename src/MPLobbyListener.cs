/// <summary>
/// Implemented by code that wants to be updated about status of requests to show the
/// multiplayer waiting room.
/// </summary>
public interface MPLobbyListener
{
    /// <summary>
    /// Called in response to a change in the status of a waiting room request.
    /// This should be used to tell the user of the status of his request to enter a waiting room.
    /// </summary>
    /// <param name="message">Status text to show.</param>
    void SetLobbyStatusMessage(string message);

    /// <summary>
    /// Called when the lobby should activate the cancel button.
    /// </summary>
    void EnableCancel();

    /// <summary>
    /// Called when the lobby should deactivate the cancel button.
    /// </summary>
    void DisableCancel();
    
    /// <summary>
    /// Hide the waiting room.
    /// </summary>
    void HideLobby();
}

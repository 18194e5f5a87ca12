using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Multiplayer level: joins the realtime room at Start and shows its waiting room, races the
/// opponent's car by position updates, and leaves the room once either player has parked.
/// </summary>
public class MultiplayerGameManager : MonoBehaviour, MPLobbyListener, MPUpdateListener
{
    public GameObject lobbyPanel;
    public Text lobbyStatus;
    public Button cancelButton;
    public Transform opponentCar;
    public string menuScene = "CarSelection";

    CarControllerMobile car;
    InfoGenerator myInfo;
    string myId;
    int messageNum;
    int lastMessageNum = -1;
    bool racing;

    void Start ()
    {
        car = FindObjectOfType<CarControllerMobile>();
        myInfo = FindObjectOfType<InfoGenerator>();
        //  The car waits for the room to fill
        car.controllable = false;
        myId = RealtimeRoom.Join(this, this);
    }

    void Update ()
    {
        if (!racing)
            return;

        messageNum++;
        Vector3 pos = car.transform.position;
        RealtimeRoom.SendUpdate(myId, messageNum, pos.x, pos.y, pos.z, car.transform.eulerAngles.y);
    }

    //  The waiting room's cancel button
    public void Cancel ()
    {
        LeaveRoom();
    }

    void LeaveRoom ()
    {
        racing = false;
        RealtimeRoom.Leave(myId);
    }

    public void SetLobbyStatusMessage (string message)
    {
        lobbyStatus.text = message;
    }

    public void EnableCancel ()
    {
        cancelButton.interactable = true;
    }

    public void DisableCancel ()
    {
        cancelButton.interactable = false;
    }

    public void HideLobby ()
    {
        lobbyPanel.SetActive(false);
        car.controllable = true;
        racing = true;
    }

    public void UpdateReceived (string participantId, int messageNum, float posX, float posY, float posZ, float rotY)
    {
        //  Messages can arrive out of order; an older one is stale
        if (messageNum <= lastMessageNum)
            return;

        lastMessageNum = messageNum;
        opponentCar.position = new Vector3(posX, posY, posZ);
        opponentCar.rotation = Quaternion.Euler(0, rotY, 0);
    }

    /// <summary>
    /// Called by GameManager when this player's car parks.
    /// </summary>
    public void LevelFinished ()
    {
        RealtimeRoom.SendFinish(myId);
        myInfo.Generate("You parked first!");
        LeaveRoom();
    }

    public void PlayerFinished (string senderId)
    {
        myInfo.Generate("Your opponent parked first");
        car.ParkIt();
        LeaveRoom();
    }

    public void LeftRoomConfirmed (string state)
    {
        Initiate.Fade(menuScene, Color.black, 2f);
    }

    public void PlayerLeftRoom (string participantId)
    {
        opponentCar.gameObject.SetActive(false);
    }
}

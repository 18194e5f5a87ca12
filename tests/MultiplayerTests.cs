/*
 * Plays the multiplayer scene against a second participant that joins through RealtimeRoom and
 * records the callbacks it receives. Acting as that participant, the tests send position updates,
 * finish and leave events. They then check how MultiplayerGameManager hides the lobby, moves the
 * opponent car and ends the race. Every path ends in the CarSelection scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MultiplayerTests : GameTest
{
    // The other phone in the room: it hears what the service tells it.
    class Phone : MPLobbyListener, MPUpdateListener
    {
        public int lastMessageNum;
        public List<string> heard = new List<string>();
        public void SetLobbyStatusMessage (string message) { }
        public void EnableCancel () { }
        public void DisableCancel () { }
        public void HideLobby () { heard.Add("HideLobby"); }
        public void UpdateReceived (string participantId, int messageNum, float posX, float posY, float posZ, float rotY) { lastMessageNum = messageNum; }
        public void PlayerFinished (string senderId) { heard.Add("PlayerFinished"); }
        public void LeftRoomConfirmed (string state) { heard.Add("LeftRoomConfirmed"); }
        public void PlayerLeftRoom (string participantId) { heard.Add("PlayerLeftRoom"); }
    }

    [Fact]
    public void RaceAgainstAnotherPhone ()
    {
        Boot("MPLevel");
        MultiplayerGameManager game = Find<MultiplayerGameManager>();
        CarControllerMobile car = Find<CarControllerMobile>();
        Assert.True(game.cancelButton.interactable);
        Assert.StartsWith("Waiting", game.lobbyStatus.text);
        Input.SetAxis("Vertical", 1);
        Engine.Run(0.5f);
        // Before anyone joins, the local car is expected not to move even with throttle held.
        Assert.Equal(0, car.transform.position.z);

        Phone phone = new Phone();
        // Join returns the new participant's id, which is then used as the sender of later events.
        string other = RealtimeRoom.Join(phone, phone);
        Assert.False(game.lobbyPanel.activeSelf);
        Assert.False(game.cancelButton.interactable);
        Assert.Contains("HideLobby", phone.heard);
        RealtimeRoom.SendUpdate(other, 5, 3, 0.5f, 10, 90);
        // This update has message number 4, lower than the previous 5. The opponent is expected to
        // stay at the first update's position, so older updates are dropped.
        RealtimeRoom.SendUpdate(other, 4, 9, 0.5f, 9, 0);
        Assert.Equal(new Vector3(3, 0.5f, 10), game.opponentCar.position);
        Assert.Equal(90, game.opponentCar.eulerAngles.y, 2);

        Engine.Run(1);
        Assert.True(car.transform.position.z > 2);
        // Captures the last message number the phone received, so the later check shows updates
        // kept flowing through the crash and reset.
        int sent = phone.lastMessageNum;
        Input.SetAxis("Vertical", 0);
        car.gameObject.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Wall").GetComponent<BoxCollider>()));
        Engine.Run(3);
        Assert.True((car.currentCheckPoint.position - car.transform.position).magnitude < 0.1f);
        Assert.True(phone.lastMessageNum > sent);

        DriveIntoBay(Find<GameManager>());
        // Parking first is expected to notify the phone of the finish and then of leaving the
        // room. LeftRoomConfirmed is expected not to appear.
        Assert.Equal(new[] { "HideLobby", "PlayerFinished", "PlayerLeftRoom" }, phone.heard);
        Assert.Equal("You parked first!", Find<DestroyAfter>().transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
        Engine.Run(1);
        // One second after the race ends, the loaded scene is expected to be CarSelection.
        Assert.Equal("CarSelection", Application.loadedLevelName);
    }

    [Fact]
    public void OpponentParkingFirstEndsTheRace ()
    {
        Boot("MPLevel");
        Phone phone = new Phone();
        string other = RealtimeRoom.Join(phone, phone);
        // Finishing and leaving as the opponent is expected to disable the local car at once.
        RealtimeRoom.SendFinish(other);
        RealtimeRoom.Leave(other);
        Assert.False(Find<CarControllerMobile>().enabled);
        Assert.Equal("Your opponent parked first", Find<DestroyAfter>().transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
        Engine.Run(1);
        Assert.Equal("CarSelection", Application.loadedLevelName);
    }

    [Fact]
    public void CancellingTheWaitingRoomGoesBackToTheMenu ()
    {
        Boot("MPLevel");
        // Cancels while still waiting, with no participant joined.
        Find<MultiplayerGameManager>().Cancel();
        Engine.Run(1);
        Assert.Equal("CarSelection", Application.loadedLevelName);
    }
}

// Stand-in for the realtime multiplayer room service (Play Games' rooms), which can't be had here:
// one room of two players inside this process, telling each player's listeners what the service
// would. Another phone joins through it the same way.
using System.Collections.Generic;
using System.Linq;

public static class RealtimeRoom
{
    const int players = 2;

    class Participant
    {
        public string id;
        public MPLobbyListener lobby;
        public MPUpdateListener updates;
    }

    static readonly List<Participant> room = new List<Participant>();
    static int lastId;

    // Joins the room and returns the participant id; a full room makes way for a new one.
    public static string Join(MPLobbyListener lobby, MPUpdateListener updates)
    {
        if (room.Count == players)
            room.Clear();
        Participant me = new Participant { id = "p" + ++lastId, lobby = lobby, updates = updates };
        room.Add(me);
        foreach (Participant p in room.ToList())
        {
            if (room.Count < players)
            {
                p.lobby.SetLobbyStatusMessage("Waiting for players: " + room.Count + " of " + players);
                p.lobby.EnableCancel();
            }
            else
            {
                p.lobby.SetLobbyStatusMessage("Starting the race");
                p.lobby.DisableCancel();
                p.lobby.HideLobby();
            }
        }
        return me.id;
    }

    public static void SendUpdate(string senderId, int messageNum, float posX, float posY, float posZ, float rotY)
    {
        foreach (Participant p in Others(senderId))
            p.updates.UpdateReceived(senderId, messageNum, posX, posY, posZ, rotY);
    }

    public static void SendFinish(string senderId)
    {
        foreach (Participant p in Others(senderId))
            p.updates.PlayerFinished(senderId);
    }

    public static void Leave(string participantId)
    {
        Participant me = room.FirstOrDefault(p => p.id == participantId);
        if (me == null)
            return;
        room.Remove(me);
        me.updates.LeftRoomConfirmed("Left");
        foreach (Participant p in room.ToList())
            p.updates.PlayerLeftRoom(participantId);
    }

    static List<Participant> Others(string senderId)
    {
        return room.Where(p => p.id != senderId).ToList();
    }
}

// Stand-in for the Photon cloud server, in process: its rooms, other clients entering and leaving, and the RPCs
// bound for other clients. Host-facing (not PUN API).
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public static class PhotonServer
{
    public class SentRpc
    {
        public int ViewID;
        public string Method;
        public object Target;
        public object[] Args;
    }

    internal static readonly List<Room> rooms = new List<Room>();

    // When false no server answers: connecting never completes.
    public static bool Online = true;

    public static readonly List<SentRpc> Sent = new List<SentRpc>();

    // A room another client made: that client is in it and is its master.
    public static Room AddRoom(string name, RoomOptions options)
    {
        Room room = new Room(name, options);
        PhotonPlayer creator = new PhotonPlayer(false, room.nextActorNumber++, "Host");
        room.players.Add(creator);
        room.masterClientId = creator.ID;
        rooms.Add(room);
        return room;
    }

    // Another client enters the current room.
    public static PhotonPlayer Join(string nickName, Hashtable properties)
    {
        Room room = PhotonNetwork.room;
        PhotonPlayer other = new PhotonPlayer(false, room.nextActorNumber++, nickName);
        other.SetCustomProperties(properties);
        room.players.Add(other);
        PhotonNetwork.Queue("OnPhotonPlayerConnected", other);
        return other;
    }

    // A client leaves the current room; the lowest actor number left becomes master.
    public static void Leave(PhotonPlayer player)
    {
        Room room = PhotonNetwork.room;
        room.players.Remove(player);
        if (room.masterClientId == player.ID)
        {
            room.masterClientId = room.players.Min(p => p.ID);
        }
        PhotonNetwork.Queue("OnPhotonPlayerDisconnected", player);
    }
}

// Stand-in for Photon PUN classic: PhotonNetwork, the client API, over the in-process server stand-in (PhotonServer).
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork
{
    private static readonly List<KeyValuePair<int, KeyValuePair<string, object>>> callbacks = new List<KeyValuePair<int, KeyValuePair<string, object>>>();
    private static bool connected;
    private static int lastViewId;

    public static readonly PhotonPlayer player = new PhotonPlayer(true, -1, string.Empty);

    public static AuthenticationValues AuthValues { get; set; }

    public static Room room { get; private set; }

    public static bool isMasterClient
    {
        get { return room != null && room.masterClientId == player.ID; }
    }

    public static PhotonPlayer[] playerList
    {
        get { return room == null ? new[] { player } : room.players.OrderBy(p => p.ID).ToArray(); }
    }

    // With no server answering (PhotonServer.Online false) nothing arrives.
    public static bool ConnectUsingSettings(string gameVersion)
    {
        // gameVersion is ignored here; in PUN, clients with different game versions are kept
        // apart.
        if (PhotonServer.Online)
        {
            connected = true;
            Queue("OnConnectedToMaster", null);
        }
        return true;
    }

    // Joins an open, visible, not full room whose lobby properties match; expectedMaxPlayers 0 takes any.
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (!connected)
        {
            Debug.LogError("JoinRandomRoom failed: not connected.");
            return false;
        }
        Room found = PhotonServer.rooms.FirstOrDefault(r => r.IsOpen && r.IsVisible
            && (r.MaxPlayers == 0 || r.players.Count < r.MaxPlayers)
            && (expectedMaxPlayers == 0 || r.MaxPlayers == expectedMaxPlayers)
            && (expectedCustomRoomProperties == null || expectedCustomRoomProperties.All(p => r.lobbyKeys.Contains(p.Key) && Equals(r.CustomProperties[p.Key], p.Value))));
        if (found == null)
        {
            Queue("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
            return true;
        }
        Enter(found);
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!connected)
        {
            Debug.LogError("CreateRoom failed: not connected.");
            return false;
        }
        Room created = new Room(roomName, roomOptions);
        PhotonServer.rooms.Add(created);
        Enter(created);
        created.masterClientId = player.ID;
        Queue("OnCreatedRoom", null);
        return true;
    }

    private static void Enter(Room target)
    {
        player.ID = target.nextActorNumber++;
        target.players.Add(player);
        room = target;
        Queue("OnJoinedRoom", null);
    }

    public static void LoadLevel(string levelName)
    {
        // This loads the level only on this client, whereas PUN's LoadLevel also brings other
        // clients along when automaticallySyncScene is on.
        SceneManager.LoadScene(levelName);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null)
    {
        // group and data are dropped here and no other client sees the object; in PUN the data
        // reaches each copy's instantiationData and the object appears on every client in the
        // room.
        return Spawn(prefabName, position, rotation, player.ID);
    }

    // A scene object belongs to the room, not to a player; only the master may make one.
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (!isMasterClient)
        {
            Debug.LogError("InstantiateSceneObject failed: only the master client may call it.");
            return null;
        }
        return Spawn(prefabName, position, rotation, 0);
    }

    // Views get their id and owner before the copy wakes, so isMine holds in Awake.
    private static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int ownerId)
    {
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder.");
            return null;
        }
        PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>().ToArray();
        foreach (PhotonView view in views)
        {
            view.viewID = ++lastViewId;
            view.ownerId = ownerId;
        }
        GameObject copy = Object.Instantiate(prefab, position, rotation);
        foreach (PhotonView view in views)
        {
            view.viewID = 0;
            view.ownerId = 0;
        }
        return copy;
    }

    public static void Destroy(GameObject targetGo)
    {
        // Only the local copy is destroyed here, whereas PUN's Destroy also removes the object on
        // other clients.
        Object.Destroy(targetGo);
    }

    // Leaves the room and the server, and clears the server stand-in (for tests).
    public static void Disconnect()
    {
        // No OnDisconnectedFromPhoton callback follows, unlike PUN.
        connected = false;
        room = null;
        player.ID = -1;
        callbacks.Clear();
        PhotonServer.rooms.Clear();
        PhotonServer.Sent.Clear();
    }

    // Callbacks arrive on the next frame, never inside the call that caused them.
    internal static void Queue(string callback, object argument)
    {
        if (Object.FindObjectsOfType<PhotonHandler>().Length == 0)
        {
            GameObject handler = new GameObject("PhotonMono");
            handler.AddComponent<PhotonHandler>();
            Object.DontDestroyOnLoad(handler);
        }
        callbacks.Add(new KeyValuePair<int, KeyValuePair<string, object>>(Time.frameCount, new KeyValuePair<string, object>(callback, argument)));
    }

    internal static void Deliver()
    {
        foreach (var entry in callbacks.Where(c => c.Key < Time.frameCount).ToList())
        {
            callbacks.Remove(entry);
            foreach (GameObject go in Object.FindObjectsOfType<UnityEngine.MonoBehaviour>().Select(mb => mb.gameObject).Distinct().ToList())
            {
                go.SendMessage(entry.Value.Key, entry.Value.Value);
            }
        }
    }
}

// Stand-in for PUN's handler object: delivers the queued callbacks to every active MonoBehaviour.
internal class PhotonHandler : UnityEngine.MonoBehaviour
{
    private void Update()
    {
        PhotonNetwork.Deliver();
    }
}

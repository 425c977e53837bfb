// Stand-in for Photon PUN classic: players, rooms, options, targets, streams and the small helper types.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    // A missing key reads as null.
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { return TryGetValue(key, out object value) ? value : null; }
            set { base[key] = value; }
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return GetComponentInParent<PhotonView>(); }
        }
    }
}

public class PhotonPlayer
{
    internal PhotonPlayer(bool isLocal, int id, string nickName)
    {
        IsLocal = isLocal;
        ID = id;
        NickName = nickName;
    }

    public int ID { get; internal set; }

    public string NickName { get; set; }

    public bool IsLocal { get; }

    public Hashtable CustomProperties { get; } = new Hashtable();

    // Merges the given properties into the player's.
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (KeyValuePair<object, object> pair in propertiesToSet)
        {
            CustomProperties[pair.Key] = pair.Value;
        }
    }
}

public class Room
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal readonly string[] lobbyKeys;
    internal int masterClientId;
    internal int nextActorNumber = 1;

    internal Room(string name, RoomOptions options)
    {
        Name = name;
        IsOpen = options.IsOpen;
        IsVisible = options.IsVisible;
        MaxPlayers = options.MaxPlayers;
        CustomProperties = options.CustomRoomProperties ?? new Hashtable();
        lobbyKeys = options.CustomRoomPropertiesForLobby ?? new string[0];
    }

    public string Name { get; }

    public bool IsOpen { get; set; }

    public bool IsVisible { get; set; }

    public int MaxPlayers { get; }

    public Hashtable CustomProperties { get; }
}

public class RoomOptions
{
    public bool IsOpen = true;
    public bool IsVisible = true;
    public byte MaxPlayers;
    public bool PublishUserId;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
}

public class TypedLobby
{
}

public class AuthenticationValues
{
    public string UserId { get; set; }
}

/// <summary>
/// Only three targets exist here; PUN also has Others, OthersBuffered, AllViaServer and
/// AllBufferedViaServer.
/// </summary>
public enum PhotonTargets
{
    All,
    MasterClient,
    AllBuffered
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

/// <summary>
/// Empty here, whereas PUN's carries the sender, the timestamp and the view.
/// </summary>
public struct PhotonMessageInfo
{
}

// Written values in order; a reading stream is made from a writer's ToArray().
public class PhotonStream
{
    private readonly List<object> data;
    private int readIndex;

    public PhotonStream(bool write, object[] incomingData)
    {
        isWriting = write;
        data = incomingData == null ? new List<object>() : incomingData.ToList();
    }

    public bool isWriting { get; }

    public bool isReading
    {
        get { return !isWriting; }
    }

    public void SendNext(object obj)
    {
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        return readIndex < data.Count ? data[readIndex++] : null;
    }

    public object PeekNext()
    {
        return readIndex < data.Count ? data[readIndex] : null;
    }

    public object[] ToArray()
    {
        return data.ToArray();
    }

    public void Serialize(ref int value) { Serialize<int>(ref value); }
    public void Serialize(ref float value) { Serialize<float>(ref value); }
    public void Serialize(ref Vector3 value) { Serialize<Vector3>(ref value); }
    public void Serialize(ref Quaternion value) { Serialize<Quaternion>(ref value); }

    private void Serialize<T>(ref T value)
    {
        if (isWriting)
        {
            SendNext(value);
        }
        else if (readIndex < data.Count)
        {
            value = (T)ReceiveNext();
        }
    }
}

public static class GameObjectExtensions
{
    public static bool GetActive(this GameObject target)
    {
        return target.activeInHierarchy;
    }

    public static PhotonView GetPhotonView(this GameObject go)
    {
        return go.GetComponent<PhotonView>();
    }
}

// Stand-in for PUN's InputToEvent: a drag is the pointer held and moved since it was pressed, and a click
// (pressed and released over the same object) sends that object OnClick. The object under the pointer is the
// one whose active Collider2D box holds the pointer's position, read as a world point: this stand-in has no
// renderer to project the screen through the camera.
public class InputToEvent : UnityEngine.MonoBehaviour
{
    private Vector3 pressPosition;
    private bool pressed;
    private GameObject pressedOn;

    public bool Dragging { get; private set; }

    public Vector2 DragVector { get; private set; }

    private void Update()
    {
        if (!Input.GetMouseButton(0))
        {
            if (pressed && pressedOn != null && ObjectUnderPointer() == pressedOn)
            {
                pressedOn.SendMessage("OnClick");
            }
            pressed = false;
            Dragging = false;
            return;
        }
        if (!pressed)
        {
            pressed = true;
            pressPosition = Input.mousePosition;
            pressedOn = ObjectUnderPointer();
        }
        DragVector = Input.mousePosition - pressPosition;
        Dragging = Dragging || ((Vector3)DragVector).magnitude > 0;
    }

    private static GameObject ObjectUnderPointer()
    {
        RaycastHit2D hit = Physics2D.Raycast(Input.mousePosition, new Vector2(0, 0), 0, ~0);
        return hit ? hit.collider.gameObject : null;
    }
}

// Stand-in for Photon PUN classic: PhotonView, its RPCs and its observed components.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    public int ownerId;
    public List<Component> ObservedComponents = new List<Component>();

    // A scene object (owner 0) is run by the master client.
    public PhotonPlayer owner
    {
        get
        {
            Room room = PhotonNetwork.room;
            if (room == null)
            {
                return ownerId == PhotonNetwork.player.ID ? PhotonNetwork.player : null;
            }
            int id = ownerId == 0 ? room.masterClientId : ownerId;
            return room.players.FirstOrDefault(p => p.ID == id);
        }
    }

    public bool isMine
    {
        get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); }
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // AllBuffered acts as All here: the call is not kept for clients who join later, unlike
        // PUN, whose server keeps it.
        bool local = target != PhotonTargets.MasterClient || PhotonNetwork.isMasterClient;
        bool others = PhotonNetwork.room != null && PhotonNetwork.room.players.Count > 1 && (target != PhotonTargets.MasterClient || !PhotonNetwork.isMasterClient);
        Send(methodName, target, parameters, local, others);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        bool local = targetPlayer == PhotonNetwork.player;
        Send(methodName, targetPlayer, parameters, local, !local);
    }

    private void Send(string methodName, object target, object[] parameters, bool local, bool others)
    {
        if (others)
        {
            PhotonServer.Sent.Add(new PhotonServer.SentRpc { ViewID = viewID, Method = methodName, Target = target, Args = parameters });
        }
        if (!local)
        {
            return;
        }
        bool found = false;
        foreach (UnityEngine.MonoBehaviour mb in gameObject.GetComponentsInChildren<UnityEngine.MonoBehaviour>().Where(m => m.gameObject == gameObject).ToList())
        {
            MethodInfo method = Engine.FindMethod(mb.GetType(), methodName, parameters.Length);
            if (method != null && method.GetCustomAttribute<PunRPC>() != null)
            {
                found = true;
                Engine.Call(() => method.Invoke(mb, parameters));
            }
        }
        if (!found)
        {
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute that takes " + parameters.Length + " argument(s).");
        }
    }

    public void SerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        Observe(stream, info);
    }

    public void DeserializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        Observe(stream, info);
    }

    private void Observe(PhotonStream stream, PhotonMessageInfo info)
    {
        foreach (Component component in ObservedComponents)
        {
            MethodInfo method = Engine.FindMethod(component.GetType(), "OnPhotonSerializeView", 2);
            method?.Invoke(component, new object[] { stream, info });
        }
    }
}

/*
 * When this client joins a room as master client, it spawns six networked Physics Box scene
 * objects in two stacks at x = -4.5 and x = 4.5, at heights 3.5 to 5.5.
 */
using UnityEngine;


public class Demo2DJumpAndRun : MonoBehaviour
{
    void OnJoinedRoom()
    {
        if (!PhotonNetwork.isMasterClient)
            return; // only one client spawns the boxes
        
        // Scene objects belong to the room, not to this player.
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 5.5f, 0), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 4.5f, 0), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 3.5f, 0), Quaternion.identity, 0, null);

        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 5.5f, 0), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 4.5f, 0), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 3.5f, 0), Quaternion.identity, 0, null);
    }
}

/*
 * On a network object owned by another client, makes its rigidbody kinematic at Awake so local
 * physics leaves it alone; Rigidbody2D is tried only when no 3D Rigidbody exists.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class OnAwakePhysicsSettings : Photon.MonoBehaviour
{
    public void Awake()
    {
        if (!this.photonView.isMine)
        {
            Rigidbody body = this.GetComponent<Rigidbody>();
            if (body != null)
            {
                body.isKinematic = true;
            }
            else
            {
                Rigidbody2D body2 = this.GetComponent<Rigidbody2D>();
                if (body2 != null)
                {
                    body2.isKinematic = true;
                }
            }
        }
    }
}

using UnityEngine;

/// <summary>
/// Switches this object off on every client that does not own the parent PhotonView, so only the
/// owner sees it.
/// </summary>
public class OffPricel : Photon.MonoBehaviour
{
    PhotonView photonViews;
    // Use this for initialization
    void Start()
    {
        photonViews = GetComponentInParent<PhotonView>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!photonViews.isMine)
        {
            gameObject.SetActive(false);
        }
    }
}

using UnityEngine;

/// <summary>
/// When doubleclicked, this object will destroy itself on the network.
/// </summary>
public class OnDoubleclickDestroy : Photon.MonoBehaviour
{
    private float timeOfLastClick;
    private const float ClickDeltaForDoubleclick = 0.2f;
    
    void OnClick()
    {
        if (!photonView.isMine)
        {
            return;
        }
        
        // Counts as a double click if two clicks land within 0.2 s. Only the owner may destroy the
        // object.
        if (Time.time - timeOfLastClick < ClickDeltaForDoubleclick)
        {
            PhotonNetwork.Destroy(this.gameObject);
        }
        else
        {
            timeOfLastClick = Time.time;
        }
    }
}

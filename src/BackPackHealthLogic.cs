/*
 * A pickup that, on the master client only, gives the touching PlayerTarget one item through
 * BackpackHealth.TakesHeal and then destroys itself across the network.
 */
using UnityEngine;

/// <summary>
/// That boxes with health
/// </summary>
public class BackPackHealthLogic : Photon.MonoBehaviour {
    public bool isFirstKit;
    public bool isUsed = false;

    void OnTriggerEnter2D(Collider2D collision) {
        // Stops a second trigger from giving another item before the network destroy takes effect.
        if (isUsed)
            return;

        if(collision.gameObject.tag == "PlayerTarget" && PhotonNetwork.isMasterClient) {
            isUsed = true;
            // 1 means first-aid kit and 0 gauze, matching the check in RPCTakesHeal.
            int[] type = new int[1];
            PhotonPlayer player = collision.gameObject.GetPhotonView().owner;

            if (isFirstKit) {
                type[0] = 1;
                collision.gameObject.GetComponent<BackpackHealth>().TakesHeal(type, player);
            } else {
                type[0] = 0;
                collision.gameObject.GetComponent<BackpackHealth>().TakesHeal(type, player);
            }
            PhotonNetwork.Destroy(gameObject);
        }
    }
}

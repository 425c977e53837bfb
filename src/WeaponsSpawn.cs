/*
 * Networked weapon pickup: only the local player's own object reacts, taking the weapon into a
 * free backpack cell or, when full, arming the replace button. Removal is requested from the
 * master client, which runs PhotonNetwork.Destroy on the item for everyone.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponsSpawn : Photon.MonoBehaviour
{

    public int number;
    int[] data;
    bool isUsed = false;
    Button btn;

    void Start()
    {
        btn = GameObject.FindGameObjectWithTag("BtnUpdWeapon").GetComponent<Button>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (isUsed) return;

        // Because of the isMine check, each client handles only its own player, so one touch never
        // triggers the pickup on several clients.
        if (collision.gameObject != null && collision.gameObject.GetPhotonView() != null && collision.gameObject.tag != "Bot" && collision.gameObject.GetPhotonView().isMine)
        {
            if (!collision.gameObject.GetComponent<WeaponManager>().isNoteSlot)
            {
                isUsed = true;
                TakesWeapon(collision.gameObject);
                photonView.RPC("deleteTakes", PhotonTargets.MasterClient);
            }
            else
            {
                btn.interactable = true;
                btn.onClick.AddListener(() => {
                    Debug.Log("UPDATE:1");
                    updateWeapon(collision.gameObject);
                });
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving clears the replace offer: every listener is removed and the button disabled.
        if (collision.gameObject.tag == "PlayerTarget")
        {
            btn.onClick.RemoveAllListeners();
            btn.interactable = false;
        }
    }

    public void updateWeapon(GameObject gm)
    {
        isUsed = true;
        TakesWeapon(gm, true);
        Debug.Log("UPDATE:2");
        photonView.RPC("deleteTakes", PhotonTargets.MasterClient);
    }

    [PunRPC] void deleteTakes()
    {
        PhotonNetwork.Destroy(gameObject);
    }

    void TakesWeapon(GameObject player)
    {
        data = new int[2];
        // data[0] holds this client's ID, so only this client acts on the buffered RPCTakesWeapon
        // in WeaponManager.
        data[0] = PhotonNetwork.player.ID;
        data[1] = number;
        player.GetComponent<WeaponManager>().TakesWeapon(data, false);

    }

    void TakesWeapon(GameObject player, bool Update)
    {
        data = new int[2];
        data[0] = PhotonNetwork.player.ID;
        data[1] = number;
        player.GetComponent<WeaponManager>().TakesWeapon(data,Update);

    }
}

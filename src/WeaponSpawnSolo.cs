/*
 * Offline weapon pickup. A non-bot carrying WeaponManagerSolo takes the weapon at once if it has a
 * free slot, and the pickup is destroyed. Otherwise the replace button is enabled until a
 * PlayerTarget object leaves the trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSpawnSolo : MonoBehaviour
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
        // isUsed stops a second trigger from granting the weapon twice before Destroy takes effect
        // at the end of the frame.
        if (isUsed) return;

        if (collision.gameObject.tag != "Bot" && collision.gameObject.GetComponent<WeaponManagerSolo>() != null)
        {
            if (!collision.gameObject.GetComponent<WeaponManagerSolo>().isNoteSlot)
            {
                isUsed = true;
                TakesWeapon(collision.gameObject);
                deleteTakes();
            }
            else
            {
                btn.interactable = true;
                // Each entry while full adds another listener; they are all removed together on
                // exit.
                btn.onClick.AddListener(() => {
                    Debug.Log("UPDATE:1");
                    updateWeapon(collision.gameObject);
                });
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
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
        deleteTakes();
    }

    void deleteTakes()
    {
        Destroy(gameObject);
    }

    void TakesWeapon(GameObject player)
    {
        data = new int[2];
        // The payload layout {0, number} mirrors the networked pickup, with 0 in the player ID
        // slot.
        data[0] = 0;
        data[1] = number;
        player.GetComponent<WeaponManagerSolo>().TakesWeapon(data, false);

    }

    void TakesWeapon(GameObject player, bool update)
    {
        data = new int[2];
        data[0] = 0;
        data[1] = number;
        player.GetComponent<WeaponManagerSolo>().TakesWeapon(data, update);

    }
}

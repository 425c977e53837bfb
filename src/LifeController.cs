/*
 * Holds a networked player's health and armor and resolves damage, healing and death through
 * Photon RPCs. Damage takes armor before health. When a hit is lethal it broadcasts RPCDeath,
 * which credits the kill, spawns the death effect and a random weapon pickup, refreshes the
 * leaderboard and hides the player.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon;
public class LifeController : Photon.MonoBehaviour
{

    public bool isDead;
    public int health = 100;
    public int armor = 100;
    public int kill = 0;
    public int currentDamager = 0;
    [SerializeField]
    public GameObject deathEff;

    private void Awake()
    {
        GameController.instance.UpdateLeaderBoard();
    }

    private void Update()
    {
        if (health <= 0)
            CameraShare.instance.Retarget();

        //MAX HEALTH
        if (health > 100)
            health = 100;
    }

    #region RPC

    [PunRPC]
    void RPCDeath(int damager)
    {
        isDead = true;
        // Kill++ on the client of the player who dealt the killing damage, unless it was its own
        if (PhotonNetwork.player.ID == damager && damager != photonView.ownerId)
        {
            GameController.instance.AddKill();
        }

        Instantiate(deathEff, transform.position, Quaternion.identity);
        // Only the master spawns the pickup, so one appears across the network. Random.Range(1,
        // 10.99f) truncated gives prefab numbers 1 to 10; for example, 7.42 becomes
        // SpriteWeapon/7.
        if (PhotonNetwork.isMasterClient)
            PhotonNetwork.Instantiate("SpriteWeapon/"+ string.Format("{0}",(int)Random.Range(1,10.99f)), transform.position, Quaternion.identity,0);
        GameController.instance.UpdateLeaderBoard();
        gameObject.SetActive(false);
    }

    [PunRPC]
    public void Damage(int dmg, int ID)
    {
        // ID 0 means no attacker, as with lava, so the last recorded damager keeps credit for the
        // kill.
        if (ID != 0)
        {
            currentDamager = ID;
        }

        // Armor absorbs first and any overflow spills into health. For example, armor 30, health
        // 100 and dmg 50 give armor -20, then health 80 and armor 0. Damage at or above armor plus
        // health is lethal.
        if ((armor + health) > dmg)
        {
            if (armor <= 0)
            {
                health -= dmg;
                if (health <= 0)
                    photonView.RPC("RPCDeath", PhotonTargets.All, currentDamager);
            }
            else
            {
                armor -= dmg;
                if (armor < 0)
                {
                    health += armor;
                    armor = 0;
                }
            }
        }
        else
        {
            health = 0;
            armor = 0;
            photonView.RPC("RPCDeath", PhotonTargets.All, currentDamager);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Lava" && PhotonNetwork.isMasterClient)
            photonView.RPC("Damage", photonView.owner, 200, 0);
    }

    public void Heal(int heal, int id)
    {
        int[] data = new int[]
        {
            id,
            heal
        };
        photonView.RPC("RPCHeal", PhotonTargets.All, data);
    }

    public void AddArmor(int i)
    {
        if (armor+ i > 100)
        {
            armor = 100;
        }
        else
        {
            armor += i;
        }
    }

    [PunRPC]
    public void RPCHeal(int[] data)
    {
        // The RPC reaches every client, but only the one whose player ID matches applies it.
        // Update later clamps health back to 100.
        if (PhotonNetwork.player.ID == data[0])
        {
            health += data[1];
        }
    }
    #endregion
}

/*
 * Fires one bullet per Shoot call and drops the weapon once its ammunition is gone. Start records
 * the starting count. Shoot loads a bullet prefab from Resources and gives it an owner ID, damage
 * and owner object. It then pushes the bullet left or right along the weapon's axis. When the
 * count is zero, Shoot asks a parent WeaponManager or WeaponManagerSolo to delete the current
 * weapon and refills the count.
 */
using UnityEngine;



public class Automatic : MonoBehaviour, IWeapon
{
    public int bullets;
    public float shootingSpeed, recoil, bulletSpeed;

    public Vector3 offset;
    public Transform shootingPos;
    private float timerToShoot;
    [SerializeField]
    private Transform player;
    private Rigidbody2D parentRb;
    /// <summary>
    /// Starting ammunition, saved in Start and restored after the weapon is dropped.
    /// </summary>
    private int bulletsFix;

    public string pref=string.Empty;

    public int damage;
    public void Start()
    {
        bulletsFix = bullets;
    }
    public bool bot;
    private Bullet bul;
    public void Shoot()
    {




        if (bullets > 0)
        {
            // Bots fire without spending ammunition, so their count stays at its starting value.
            if (!bot)
                bullets--;
            GameObject rocket = Instantiate(Resources.Load("Weapons/Bullet"+pref), shootingPos.position, transform.rotation) as GameObject;
            bul=rocket.GetComponent<Bullet>();
            if (GetComponentInParent<PhotonView>() != null)
            {
                bul.ID = GetComponentInParent<PhotonView>().ownerId;
            }
            
            bul.Damage = damage;
            // Checked after the PhotonView assignment, so a bot's bullet ends with ID 0 even when
            // a parent view exists.
            if (player.tag == "Bot")
            {
                bul.ID = 0;
            }

            //добавление комбо
            if (player.tag == "PlayerTarget")
            {
                PlayerPrefs.SetInt("HitCount", PlayerPrefs.GetInt("HitCount") + 1);
            }
            bul.owner = player.gameObject;
           
            Rigidbody2D rocketRig = rocket.GetComponent<Rigidbody2D>();
            Physics2D.IgnoreCollision(rocketRig.GetComponent<Collider2D>(), GetComponent<Collider2D>());
            // Force goes along transform.right when the player's x scale and its third child's x
            // scale have the same sign, and the opposite way otherwise: scales -1 and -1 give
            // +right, while 1 and -1 give -right.
            if (player.localScale.x > 0)
                if (player.transform.GetChild(2).localScale.x > 0)
                {
                    rocketRig.AddForce(transform.right * bulletSpeed);
                }
                else
                {
                    rocketRig.AddForce(-transform.right * bulletSpeed);
                }
            else
            if (player.transform.GetChild(2).localScale.x > 0)
            {

                rocketRig.AddForce(-transform.right * bulletSpeed);
            }
            else
            {
                rocketRig.AddForce(transform.right * bulletSpeed);
            }
            Vector3 difference = rocket.transform.position - transform.right * bulletSpeed;
            float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
            rocket.transform.rotation = Quaternion.AngleAxis(rotationZ, Vector3.forward);
            timerToShoot = 0;
        }
        else
        {
            if (GetComponentInParent<WeaponManager>() != null)
            {
                GetComponentInParent<WeaponManager>().DeleteCurrentWeapon();
            }
            else
            if (GetComponentInParent<WeaponManagerSolo>() != null)
            {
                GetComponentInParent<WeaponManagerSolo>().DeleteCurrentWeapon();
            }
            // Refilled so the component starts with a full count if it is used again.
            bullets = bulletsFix;
        }
    }

    public void Reload()
    {
    
    }
}

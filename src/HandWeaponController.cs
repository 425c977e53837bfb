/*
 * Handles a hand weapon hitting another character. A hit counts when it lands on a ChartParts body
 * on layer 0 or 2 while the parent weapon manager's syncPunch is 1; the struck body then flashes
 * red and takes damage. Online mode uses the WeaponManager found in Start and sends damage over
 * Photon. Offline mode uses WeaponManagerSolo and calls LifeControllerSolo directly. Each
 * collision overwrites charts, and the flash coroutine reads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HandWeaponController : MonoBehaviour
{
    ChartParts charts;
    WeaponManager wm;
    WeaponManagerSolo wms;
    public int damage = 10;
    public bool offline = false;
    // Start is called before the first frame update
    void Start()
    {
        if (!offline)
        {
            wm = GetComponentInParent<WeaponManager>();
        }
        else
        {
            wms = GetComponentInParent<WeaponManagerSolo>();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!offline)
        {
            // charts is stored before the checks so the IDamage coroutine started by Damage tints
            // the body just hit.
            charts = collision.gameObject.GetComponentInParent<ChartParts>();

            if (charts != null && wm != null)
            {
                if (collision.gameObject.layer == 0 || collision.gameObject.layer == 2)
                {
                    if (wm.syncPunch == 1)
                    {
                        Damage();
                        if (PhotonNetwork.isMasterClient)
                        {
                            // Only the master client sends the RPC, so a hit is applied once; it
                            // goes to the owner of the struck root, with this weapon's owner ID as
                            // the damager.
                            PhotonView pw = collision.transform.root.GetComponent<PhotonView>();
                            pw.RPC("Damage",pw.owner,damage,wm.photonView.ownerId);
                        }
                    }
                }
            }
        }
        else
        {
            charts = collision.gameObject.GetComponentInParent<ChartParts>();

            if (charts != null && wms != null)
            {
                if (collision.gameObject.layer == 0 || collision.gameObject.layer == 2)
                {
                    if (wms.syncPunch == 1)
                    {
                        Damage();
                        collision.gameObject.GetComponentInParent<LifeControllerSolo>().Damage(damage);
                    }
                }
            }
        }
    }


    public void Damage()
    {
        // Stopping earlier runs keeps two flashes from fighting over the colours when hits come
        // quickly.
        StopAllCoroutines();
        StartCoroutine(IDamage());
    }

    IEnumerator IDamage()
    {
        SpriteRenderer sr = charts.head.GetComponent<SpriteRenderer>();
        // Each pass lerps from the head's current colour, so the tint eases in rather than moving
        // linearly. The spine also reads the head colour, so both parts end up matching.
        for (float i = 0; i < 1; i += 0.2f)
        {
            charts.head.GetComponent<SpriteRenderer>().color = Color.Lerp(sr.color, Color.red, i);
            charts.spine.GetComponent<SpriteRenderer>().color = Color.Lerp(sr.color, Color.red, i);
            yield return null;
        }
        for (float i = 0; i < 1; i += 0.2f)
        {
            charts.head.GetComponent<SpriteRenderer>().color = Color.Lerp(sr.color, Color.white, i);
            charts.spine.GetComponent<SpriteRenderer>().color = Color.Lerp(sr.color, Color.white, i);
            yield return null;
        }
    }

}

/*
 * Flashes a limb red and back when a Bullet hits it. On the master client it also reports the hit.
 * For a bot parent or grandparent it sets the AIController's lastFifSec so the bot retargets next
 * frame. For any character it sends a "Damage" RPC to the owner of the root PhotonView with this
 * part's damage and the bullet's ID.
 */
using System.Collections;
using UnityEngine;


	public class BodyPart : Photon.MonoBehaviour
	{
    Rigidbody2D rb;
    SpriteRenderer sr;

    Color32 defColor;

    public int damage = 5;

        // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        defColor = sr.color;
    }

    public void Damage()
    {
        // Restarts the flash from the current colour on repeated hits.
        StopAllCoroutines();
        // Coroutines cannot start on an inactive object, so an inactive part skips the flash.
        if (GameObjectExtensions.GetActive(gameObject))
        {
            StartCoroutine(IDamage());
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            Damage();

            if (PhotonNetwork.isMasterClient)
            {
                if (transform.parent != null)
                {
                    if (transform.parent.tag == "PlayerTarget")
                    {
                    }
                    else if (transform.parent.tag == "Bot")
                    {
                        // A hit sends the bot to its nearest target on its next Update.
                        transform.parent.GetComponent<AIController>().lastFifSec = true;
                    }
                    else if (transform.parent.parent.tag == "Bot")
                    {
                        transform.parent.parent.GetComponent<AIController>().lastFifSec = true;
                    }
                }

                else if (transform.parent.parent != null)
                {
                    if (transform.parent.parent.tag == "PlayerTarget")
                    {
                    }
                    else if (transform.parent.tag == "Bot")
                    {
                        transform.parent.GetComponent<AIController>().lastFifSec = true;
                    }
                    else if (transform.parent.parent.tag == "Bot")
                    {
                        transform.parent.parent.GetComponent<AIController>().lastFifSec = true;
                    }
                }

                // The root object must carry the PhotonView and the colliding object a Bullet
                // component.
                PhotonView photonView1 = transform.root.GetComponent<PhotonView>();
                photonView1.RPC("Damage", photonView1.owner, damage, collision.gameObject.GetComponent<Bullet>().ID);
            }
        }
    }

    /// <summary>
    /// Lerps from the current colour with t growing 0, 0.1, 0.2 and so on, one step a frame, so
    /// each half lasts about ten frames and the second half ends on white.
    /// </summary>
    IEnumerator IDamage()
    {
        //Damage color
        for (float i = 0f; i < 1f; i += 0.1f)
        {
            sr.color = Color.Lerp(sr.color, new Color(255f / 255f, 23f / 255f, 68f / 255f, 255f / 255f), i);
            yield return null;
        }
        for (float i = 0f; i < 1f; i += 0.1f)
        {
            sr.color = Color.Lerp(sr.color, Color.white, i);
            yield return null;
        }
    }
}

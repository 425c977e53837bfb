/*
 * Fades its sprite to half transparency while at least one player is inside its trigger and
 * restores full opacity once the last one leaves. Online, only the locally owned player counts, so
 * each client sees through it just for its own character; offline every PlayerTarget counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class BashC : Photon.MonoBehaviour {
    SpriteRenderer sp;
    /// <summary>
    /// Players now inside the trigger; the sprite turns opaque again only when this list empties.
    /// </summary>
    List<GameObject> currentPlayers;
    public bool offline;
    void Start()
    {
        sp = GetComponent<SpriteRenderer>();
        currentPlayers = new List<GameObject>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!offline)
        {
            if (collision.tag == "PlayerTarget" && collision.GetComponent<PhotonView>().isMine)
            {
                currentPlayers.Add(collision.gameObject);
                sp.color = new Color(1, 1, 1, 0.5f);
            }
        }
        else
        {
            if (collision.tag == "PlayerTarget")
            {
                currentPlayers.Add(collision.gameObject);
                sp.color = new Color(1, 1, 1, 0.5f);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!offline)
        {
            if (collision.tag == "PlayerTarget" && collision.GetComponent<PhotonView>().isMine)
            {
                currentPlayers.Remove(collision.gameObject);
                // Remove takes out one entry, so the fade lasts until every entered player has
                // left.
                if (currentPlayers.Count == 0)
                {
                    sp.color = new Color(1, 1, 1, 1);
                }
            }
        }
        else
        {
            if (collision.tag == "PlayerTarget")
            {
                currentPlayers.Remove(collision.gameObject);
                if (currentPlayers.Count == 0)
                {
                    sp.color = new Color(1, 1, 1, 1);
                }
            }
        }
    }
}

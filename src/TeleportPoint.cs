/*
 * Forwards each 2D trigger entry to the TeleportController found on this point or a parent.
 */
using UnityEngine;

public class TeleportPoint : MonoBehaviour
{

    private TeleportController tc;

    
    void Start()
    {
        tc = GetComponentInParent<TeleportController>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {

        tc.Teleport(collision.gameObject, transform);

    }

}

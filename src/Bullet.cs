/*
 * Projectile data: BodyPart sends ID with its Damage RPC, and the bullet destroys itself on its
 * first collision.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public GameObject owner;
    public int ID;
    public int Damage;

    void Start()
    {
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), GetComponentInParent<Collider2D>());
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Destroy(this.gameObject);
    }
}

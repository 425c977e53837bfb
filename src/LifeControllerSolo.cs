/*
 * Applies damage to a solo target: armour soaks it first and any excess spills into health. A hit
 * at least as large as armour plus health kills outright, and death marks the object dead and
 * deactivates it.
 */
using UnityEngine;

/// <summary>
/// Solo twin of LifeController: armour takes damage first, then health, with no network.
/// </summary>
public class LifeControllerSolo : MonoBehaviour
{
    public bool isDead;
    public int health = 100;
    public int armor = 100;

    public void Damage(int dmg)
    {
        // A hit equal to or above armour plus health kills at once, so armor 20 and health 30 die
        // to a 50 hit.
        if ((armor + health) > dmg)
        {
            if (armor <= 0)
            {
                health -= dmg;
                if (health <= 0)
                    Death();
            }
            else
            {
                // Excess spills into health: armor 30, health 100, dmg 50 leaves armor at -20, so
                // health becomes 80 and armor 0.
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
            Death();
        }
    }

    void Death()
    {
        isDead = true;
        gameObject.SetActive(false);
    }
}

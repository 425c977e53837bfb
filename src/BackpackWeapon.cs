/*
 * Hides the second child of every cell under this object, which clears the selection marker before
 * one cell shows its own.
 */
using UnityEngine;

public class BackpackWeapon : MonoBehaviour
{
    public void clear()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
        }
    }
}

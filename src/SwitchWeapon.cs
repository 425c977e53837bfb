/*
 * Holds a private shop button field; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;       

public class SwitchWeapon : MonoBehaviour
{
    private Button ShopBtn;
     void Start()
    {
         
    }

    void Update()
    {
       
        
    }
}

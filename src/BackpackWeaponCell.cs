/*
 * One backpack slot that shows which weapon it holds. ActivateImage shows only the image at
 * number, clears every slot's marker through the parent BackpackWeapon and marks this one through
 * its second child. It then records the slot as the weapon manager's selected cell. It also adds a
 * click listener that switches to weapon number + 1 and re-marks the slot, while DeactivateImage
 * hides the images and removes every listener. The two ActivateImage overloads do the same for
 * WeaponManager and WeaponManagerSolo.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackpackWeaponCell : MonoBehaviour
{
    //weapons sprites
    [SerializeField] GameObject[] weaponsImage;


    public bool isLocked;

    /// <summary>
    /// Вызывается при активации рюкзака
    /// </summary>
    /// <param name="number">номер изображения оружия под номером</param>
    /// <param name="wm">Weapon manager</param>
    public void ActivateImage(int number, WeaponManager wm)
    {
        for(int i=0; i<weaponsImage.Length; i++)
        {
            weaponsImage[i].SetActive(false);
        }

        this.GetComponentInParent<BackpackWeapon>().clear();
        // number indexes weaponsImage from 0, while UpdateWeapon receives number + 1: image 0
        // selects weapon 1.
        this.weaponsImage[number].SetActive(true);
        this.transform.GetChild(1).gameObject.SetActive(true);
        // The slot number comes from this GameObject's name, so cell names must parse as integers.
        wm.selectedCell = int.Parse(this.name);

        // Each call adds another listener; only DeactivateImage removes them.
        this.GetComponent<Button>().onClick.AddListener(() => {
            wm.UpdateWeapon(number + 1);
            wm.selectedCell = int.Parse(this.name);
            this.GetComponentInParent<BackpackWeapon>().clear();
            this.transform.GetChild(1).gameObject.SetActive(true);
        });
    }

    public void DeactivateImage()
    {
        for (int i = 0; i < weaponsImage.Length; i++)
        {
            weaponsImage[i].SetActive(false);
        }
        this.GetComponentInParent<BackpackWeapon>().clear();
        this.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    public void ActivateImage(int number, WeaponManagerSolo wm)
    {
        for (int i = 0; i < weaponsImage.Length; i++)
        {
            weaponsImage[i].SetActive(false);
        }

        this.GetComponentInParent<BackpackWeapon>().clear();
        this.weaponsImage[number].SetActive(true);
        this.transform.GetChild(1).gameObject.SetActive(true);
        wm.selectedCell = int.Parse(this.name);

        this.GetComponent<Button>().onClick.AddListener(() => {
            wm.UpdateWeapon(number + 1);
            wm.selectedCell = int.Parse(this.name);
            this.GetComponentInParent<BackpackWeapon>().clear();
            this.transform.GetChild(1).gameObject.SetActive(true);
        });
    }
}

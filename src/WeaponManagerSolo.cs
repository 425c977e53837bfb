/*
 * Handles shooting, punching and switching weapons, and keeps the on-screen backpack cells in
 * step. Update reads the aim stick (touch) or the Shoot axis (keyboard): with a weapon selected it
 * fires through Shoot, and with slot 0 selected it punches by raising animator layer 1 on
 * MoveControllerSolo's Animator. Fire rate comes from `timerToShoot`, which FixedUpdate
 * accumulates, compared against each weapon's `Automatic.shootingSpeed`. TakesWeapon locks a
 * BackpackWeaponCell and calls UpdateWeapon, which switches the active weapon object. Objects
 * tagged "Bot" skip input and switching, enable `weapons[0]` after 5 s, and fire only it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponManagerSolo : MonoBehaviour
{
    /// <summary>
    /// Indexed by `selectWeapon`. For a player, only the selected entry is kept active.
    /// </summary>
    [SerializeField] public GameObject[] weapons;

    public int selectWeapon = 0;
    [SerializeField] GameObject hand;
    Vector3 inputVectorShoot;
    [HideInInspector] public float btnShoot;
    /// <summary>
    /// Seconds since the last shot, counted in unscaled fixed steps. For example, with
    /// shootingSpeed 0.2 a shot is allowed once 0.2 s have accumulated, and the counter then resets
    /// to 0.
    /// </summary>
    public float timerToShoot;
    /// <summary>
    /// Reusable two-slot buffer for UpdateWeapon. Slot 0 holds the weapon index and slot 1 is
    /// always 0.
    /// </summary>
    int[] dataUpdate;

    MoveControllerSolo mc;

    /// <summary>
    /// Set when a pickup leaves no unlocked backpack cell, and cleared by DeleteCurrentWeapon.
    /// </summary>
    public bool isNoteSlot;
    GameObject backpackWeapon;

    private void Awake()
    {
        instance = this;
        dataUpdate = new int[2];
        if(gameObject.tag == "Bot")
        {
            StartCoroutine(ActivateWeapon());
        }
        mc = GetComponent<MoveControllerSolo>();
        backpackWeapon = GameObject.FindGameObjectWithTag("BackpackWeapon");
        // Unlocks and shows the first N cells, where N is the "BackpackCell" preference, so the
        // backpack object needs at least that many children.
        for (int i = 0; i < PlayerPrefs.GetInt("BackpackCell"); i++)
        {
            backpackWeapon.transform.GetChild(i).gameObject.SetActive(true);
            backpackWeapon.transform.GetChild(i).GetComponent<BackpackWeaponCell>().isLocked = false;
        }
    }
    private void FixedUpdate()
    {
        timerToShoot += Time.fixedUnscaledDeltaTime;
    }
    private void Update()
    {
        if (PlayerPrefs.GetInt("Joystick") == 1)     //Touch Controller
        {
            inputVectorShoot = new Vector3(CnControls.CnInputManager.GetAxis("HorizontalShoot"),
                                            CnControls.CnInputManager.GetAxis("VerticalShoot"));
            // Any deflection of the aim stick counts as firing, and its direction comes from the
            // hand rotation set in MoveControllerSolo.
            if (inputVectorShoot.x != 0 || inputVectorShoot.y != 0)
            {
                if(gameObject.tag != "Bot")
                {
                    if (selectWeapon != 0)
                    {
                        Shoot();
                    }
                    else
                    {
                        Punch();
                    }
                }

            }
            else
            {
                // A centered stick releases the punch layer every frame.
                if(gameObject.tag != "Bot")
                {
                    mc.animator.SetLayerWeight(1, 0);
                    NoPunch();
                }
               
            }
        }
        if (PlayerPrefs.GetInt("Joystick") == 0)     //keyboard
        {
            btnShoot = CnControls.CnInputManager.GetAxis("Shoot");
            if (btnShoot > 0 && gameObject.tag != "Bot")
            {
                if (selectWeapon != 0)                                                                     //Shoot & Punch
                {
                    Shoot();
                }
                else
                {
                    Punch(); //If no gun is selected
                }
            }
            else
            {
                if(gameObject.tag != "Bot")
                {
                    mc.animator.SetLayerWeight(1, 0);
                    NoPunch();
                }
               
            }
        }
    }
    
    /// <summary>
    /// Fires the selected weapon, as the online remote copies replay a shot. Solo has no remote
    /// copy, so Shoot fires once and does not call it.
    /// </summary>
    private void RPCShoot()
    {
        if (gameObject.tag != "Bot")
            weapons[selectWeapon].GetComponent<Automatic>().Shoot();
        else
            if(weapons[0].GetActive())
                weapons[0].GetComponent<Automatic>().Shoot();

    }

    /// <summary>
    /// `selectedCell` is 1-based here, so cell `selectedCell - 1` is freed and the hands, slot 0,
    /// are selected.
    /// </summary>
    public void DeleteCurrentWeapon()
    {
        
        isNoteSlot = false;
        DeactI(selectedCell - 1);
        
                
        UpdateWeapon(0);//0 - Hands
     
    }
    void DeactI(int i)
    {
        backpackWeapon.transform.GetChild(i).GetComponent<BackpackWeaponCell>().isLocked = false;
        backpackWeapon.transform.GetChild(i).GetComponent<BackpackWeaponCell>().DeactivateImage();
    }

    public void Shoot() //Shooting
    {
        if (gameObject.tag != "Bot")
        {
            // A shot fires only once the timer reaches the weapon's interval, and resetting it to
            // 0 starts the next wait.
            if (timerToShoot >= weapons[selectWeapon].GetComponent<Automatic>().shootingSpeed)
            {

                timerToShoot = 0;
                weapons[selectWeapon].GetComponent<Automatic>().Shoot();

            }
        }
        else
        {
            if (timerToShoot >= weapons[0].GetComponent<Automatic>().shootingSpeed)
            {
                // Bots fire `weapons[0]` only after ActivateWeapon has enabled it.
                if (weapons[0].GetActive())
                {
                    timerToShoot = 0;
                    weapons[0].GetComponent<Automatic>().Shoot();
                }
            }
        }
    }
    public void Punch()  //Punch
    {
        if(gameObject.tag != "Bot")
        {
            mc.animator.SetLayerWeight(1, 1);
            RPCPunch();
            // `syncPunch` mirrors the punch state: 1 here and 0 in NoPunch.
            syncPunch = 1;
        }
    }
    private void RPCPunch()
    {
        if (gameObject.tag != "Bot")
        {
            mc.animator.SetLayerWeight(1, 1);
        }
    }
    public void NoPunch()
    {
        if(gameObject.tag != "Bot")
        {
           
                mc.animator.SetLayerWeight(1, 0);
                   RPCNoPunch();
                syncPunch = 0;
            
           
        }
    }
    private void RPCNoPunch()
    {
        if (gameObject.tag != "Bot")
        {
            mc.animator.SetLayerWeight(1, 0);
        }
    }
    public int selectedCell;

    public static WeaponManagerSolo instance;

    /// <summary>
    /// `data[1]` is the weapon index. A new pickup (`update` false) fills the first unlocked cell,
    /// while `update` true replaces the weapon in the selected cell. For example, `data[1]` = 3
    /// activates `weapons[3]` and shows image 2 in the cell. If every cell is already locked, the
    /// first loop finds none and no weapon is taken.
    /// </summary>
    public void TakesWeapon(int[] data, bool update)
    {
        if (!update)
        {
            bool ok = false;
            int i;
            for (i = 0; i < backpackWeapon.transform.childCount; i++)
            {
                if (!backpackWeapon.transform.GetChild(i).GetComponent<BackpackWeaponCell>().isLocked)
                {
                    ActI(i, data, ok);
                    break;
                }
            }
            // Rescans after filling. For example, with three cells of which two were locked
            // before, the pickup locks the third, none remain unlocked, and `isNoteSlot` becomes
            // true.
            bool isNotNotothingInBackpack = true;
            for (int k = 0; k < backpackWeapon.transform.childCount; k++)
            {
                if (!backpackWeapon.transform.GetChild(k).GetComponent<BackpackWeaponCell>().isLocked)
                {
                    isNotNotothingInBackpack = false;
                }
            }
            if (isNotNotothingInBackpack)
            {
                isNoteSlot = true;
            }
        }
        else
        {
            bool ok = false;
            ActI(selectedCell - 1, data, ok);
        }

    }
    void ActI(int i, int[] data, bool ok)
    {
        // `ok` is passed by value, so the assignment below stays local, and every call made with
        // false runs the body.
        if (!ok)
        {
            ok = true;  
            RPCTakesWeapon(data);
            backpackWeapon.transform.GetChild(i).GetComponent<BackpackWeaponCell>().isLocked = true;
            // Cell images are 0-based while weapon indices start at 1 for real weapons, hence the
            // -1.
            backpackWeapon.transform.GetChild(i).GetComponent<BackpackWeaponCell>().ActivateImage(data[1] - 1, this);
        }
    }
    private void RPCTakesWeapon(int[] data)
    {
        UpdateWeapon(data[1]);
    }

    public void UpdateWeapon(int i)
    {
        dataUpdate[0] = i;
        dataUpdate[1] = 0;
        RPCUpdateWeapon(dataUpdate);
    }
    /// <summary>
    /// Hides the previous weapon before showing the new one, so a player has one weapon object
    /// active at a time. Bots keep their current weapon.
    /// </summary>
    public void RPCUpdateWeapon(int[] dataUpdate)
    {
        if (gameObject.tag != "Bot")
        {
            if (weapons[selectWeapon] != null)
                weapons[selectWeapon].SetActive(false);

            selectWeapon = dataUpdate[0];

            weapons[selectWeapon].SetActive(true);
        }
    }
    /// <summary>
    /// Waits 5 s of scaled time, then arms the bot with `weapons[0]`.
    /// </summary>
    IEnumerator ActivateWeapon()
    {
        yield return new WaitForSeconds(5);
        weapons[0].SetActive(true);
    }

    public float syncPunch = 1;

}

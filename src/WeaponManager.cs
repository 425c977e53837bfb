/*
 * Drives a fighter's weapons. Each frame it reads the aim stick or shoot button and fires the
 * selected weapon, or punches when slot 0 is selected; shots and the punch pose reach other
 * clients by RPC. A pickup fills the first unlocked backpack cell and sends a buffered RPC that
 * only the picking client acts on, switching its own weapon, while OnPhotonSerializeView streams
 * the selection to remote copies. Bots use only weapons[0].
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CnControls;

public class WeaponManager : Photon.MonoBehaviour
{

    [SerializeField] public GameObject[] weapons;
    /// <summary>
    /// Index into weapons; 0 makes input punch rather than shoot, and DeactI resets the selection
    /// to 0.
    /// </summary>
    public int selectWeapon = 0;       
    [SerializeField] GameObject hand;
             
    Vector3 inputVectorShoot;

    /// <summary>
    /// Seconds since the last shot, advanced in FixedUpdate and compared with the weapon's
    /// shootingSpeed.
    /// </summary>
    public float timerToShoot;
    int[] dataUpdate;
    /// <summary>
    /// This is the local client's player ID, taken in Awake on every copy of this object, owner or
    /// not.
    /// </summary>
    int ID;
    
    public float syncPunch;

    private MovingController MC;
    
    /// <summary>
    /// True once every backpack cell is locked; a further pickup then replaces the selected cell
    /// instead.
    /// </summary>
    public bool isNoteSlot;
    private GameObject backpackWeapon;
    
    [HideInInspector]public float btnShoot;
    /// <summary>
    /// One-based cell number; the code uses selectedCell - 1 as the child index, e.g. 2 means the
    /// second child.
    /// </summary>
    public int selectedCell;
    

    private void Awake()
    {

        ID = PhotonNetwork.player.ID;
       
        dataUpdate = new int[2];

        MC = GetComponent<MovingController>();
        if(gameObject.tag == "Bot")
        {

            StartCoroutine(ActivateWeapon());
            
        }

        backpackWeapon = GameObject.FindGameObjectWithTag("BackpackWeapon");

        // Unlocks as many leading cells as the saved BackpackCell count, e.g. 3 opens children 0
        // to 2.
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
        

        // Joystick setting 1: fire while the aim stick is off center.
        if (PlayerPrefs.GetInt("Joystick") == 1)
        {
   

            inputVectorShoot = new Vector3(CnInputManager.GetAxis("HorizontalShoot"), CnInputManager.GetAxis("VerticalShoot"));

            if (inputVectorShoot.x != 0 || inputVectorShoot.y != 0)
            {
                

                if (photonView.isMine && gameObject.tag != "Bot")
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
        
                if (photonView.isMine && gameObject.tag != "Bot")
                {
                    // Releasing input clears the punch layer and broadcasts NoPunch, which happens
                    // on each such frame.
                    MC.animator.SetLayerWeight(1, 0);

                    NoPunch();
                }
                
            }

        }


        // Joystick setting 0: fire while the Shoot axis is above zero.
        if (PlayerPrefs.GetInt("Joystick") == 0)
        {
            inputVectorShoot = new Vector3(CnInputManager.GetAxis("HorizontalShoot"), CnInputManager.GetAxis("VerticalShoot"));

            btnShoot = CnInputManager.GetAxis("Shoot");
           

            if (btnShoot > 0 && photonView.isMine && gameObject.tag != "Bot")
            {
                
                if (selectWeapon != 0)
                {
                    
                    Shoot();             
                    
                }else
                {
                    
                    Punch();
                
                }
           
            }
            else
            {
                if (photonView.isMine && gameObject.tag != "Bot")
                {
                    MC.animator.SetLayerWeight(1, 0);

                    NoPunch();
                }
            }


        }


    }

    [PunRPC]
    void RPCShoot()
    {

        // The owner already fired locally in Shoot, so only remote copies replay the shot; bots
        // fire weapons[0] and only while it is active.
        if (!photonView.isMine)
        {
            if (gameObject.tag != "Bot")
            {

                weapons[selectWeapon].GetComponent<Automatic>().Shoot();

            } else if(weapons[0].GetActive())
            {

                weapons[0].GetComponent<Automatic>().Shoot();                               
            }

        }

    }

    public void Shoot()
    {

        if (gameObject.tag != "Bot")
        {
            // shootingSpeed is the minimum gap between shots: with 0.2, a shot fires once 0.2 s
            // have built up, and then the timer restarts.
            if (timerToShoot >= weapons[selectWeapon].GetComponent<Automatic>().shootingSpeed)
            {

                timerToShoot = 0;

                weapons[selectWeapon].GetComponent<Automatic>().Shoot();
                photonView.RPC("RPCShoot", PhotonTargets.All);

            }

        }
        else
        {

            if (timerToShoot >= weapons[0].GetComponent<Automatic>().shootingSpeed && weapons[0].GetActive())
            {

                timerToShoot = 0;

                weapons[0].GetComponent<Automatic>().Shoot();
                photonView.RPC("RPCShoot", PhotonTargets.All);
            }
        }
    }

    public void Punch()
    {

        if (gameObject.tag != "Bot")
        {
            // Raising animator layer 1 to full weight shows the punch; remote copies do the same
            // through RPCPunch, and syncPunch also goes out in the stream.
            MC.animator.SetLayerWeight(1, 1);
            photonView.RPC("RPCPunch", PhotonTargets.All);
            syncPunch = 1;

        }

    }

    [PunRPC]
    void RPCPunch()
    {
        // The sender already set its own layer weight, so only remote non-bot copies copy it.
        if (!photonView.isMine)
        {
            if (gameObject.tag != "Bot")
            {

                MC.animator.SetLayerWeight(1, 1);

            }

        }


    }

    public void NoPunch()
    {
        if (gameObject.tag != "Bot")
        {
            MC.animator.SetLayerWeight(1, 0);
            photonView.RPC("RPCNoPunch", PhotonTargets.All);
            syncPunch = 0;
        }

    }

    [PunRPC]
    void RPCNoPunch()
    {

        if (!photonView.isMine)
        {
            if (gameObject.tag != "Bot")
            {
                MC.animator.SetLayerWeight(1, 0);

            }

        }

    }

    public void DeleteCurrentWeapon()
    {

         // Frees the selected cell and sends weapon 0, so the owner falls back to the fist;
         // clearing isNoteSlot lets the next pickup fill a free cell.
         if(photonView.isMine)
         {
            

            isNoteSlot = false;
                DeactI(selectedCell - 1);

           
         }
        

    }

    public void TakesWeapon(int[] data, bool update)
    {
        if (photonView.isMine)
        {

            if (!update)
            {
                // ActI is always passed false here, so it runs; the loop stops at the first
                // unlocked cell, and nothing is taken if none is unlocked.
                bool i = false;
                for (int j = 0; j < backpackWeapon.transform.childCount; j++)
                {
                    if (!backpackWeapon.transform.GetChild(j).GetComponent<BackpackWeaponCell>().isLocked)
                    {

                        ActI(j, data, i);
                        break;
                    }


                }

                // Recount after taking: if no cell is left unlocked, later pickups must replace
                // the selected cell.
                bool isFull = true;
                for (int j = 0; j < backpackWeapon.transform.childCount; j++)
                {
                    if (!backpackWeapon.transform.GetChild(j).GetComponent<BackpackWeaponCell>().isLocked)
                    {
                        isFull = false;
                    }
                }

                if (isFull)
                {
                    isNoteSlot = true;
                }

            }
            else
            {

                if (isNoteSlot)
                {
                    bool i = false;
                    ActI(selectedCell - 1, data, i);

                }

            }
        }
        
    }

    void ActI(int i, int[] data, bool ok)
    {
        if (!ok)
        {
            ok = true;
            // AllBuffered also delivers this to clients who join later; each receiver compares
            // data[0] with its own player ID.
            photonView.RPC("RPCTakesWeapon", PhotonTargets.AllBuffered, data);
            backpackWeapon.transform.GetChild(i).GetComponent<BackpackWeaponCell>().isLocked = true;
            backpackWeapon.transform.GetChild(i).GetComponent<BackpackWeaponCell>().ActivateImage(data[1] - 1, this);
           
        }

    }

    void DeactI(int i)
    {


        // The payload is {local ID, 0}, and index 0 selects the fist.
        int[] data = new int[2];
        data[1] = 0;
        data[0] = ID;

        photonView.RPC("RPCTakesWeapon", PhotonTargets.AllBuffered, data);

        backpackWeapon.transform.GetChild(i).GetComponent<BackpackWeaponCell>().isLocked = false;
        backpackWeapon.transform.GetChild(i).GetComponent<BackpackWeaponCell>().DeactivateImage();

    }

    [PunRPC]
    void RPCTakesWeapon(int[] data)
    {

        // Only the client whose player ID is in data[0] switches weapons; others ignore the
        // buffered call.
        if (data != null && data.Length >= 2 && data[0] == PhotonNetwork.player.ID)
        {


            UpdateWeapon(data[1]);

           
            }
        

    }

    public void UpdateWeapon(int i)
    {
        dataUpdate[0] = i;
        dataUpdate[1] = ID;
        photonView.RPC("RPCUpdateWeapon", PhotonTargets.All, dataUpdate);
    }

    [PunRPC]
    public void RPCUpdateWeapon(int[] dataUpdate)
    {
        // Only the owning non-bot copy whose stored ID matches applies the switch; remote copies
        // follow through OnPhotonSerializeView.
        if (photonView.isMine && gameObject.tag != "Bot")
        {
            if (dataUpdate != null && dataUpdate.Length >= 2 && ID == dataUpdate[1] && IsWeaponIndex(dataUpdate[0]))
            {
                if (weapons[selectWeapon] != null)
                {
                    weapons[selectWeapon].SetActive(false);
                }
                selectWeapon = dataUpdate[0];
                weapons[selectWeapon].SetActive(true);
            }
        }
        
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Remembered so a received selection can disable the old weapon or be rolled back.
        int lastSelectWeapon = selectWeapon;

        // Writes and reads must keep this field order on both sides.
        stream.Serialize(ref syncPunch);
        stream.Serialize(ref selectWeapon);

        if (stream.isReading)
        {
            // An out-of-range received index is discarded and the previous selection kept.
            if (!IsWeaponIndex(selectWeapon))
            {
                selectWeapon = lastSelectWeapon;
                return;
            }
            if (weapons[lastSelectWeapon] != null)
            {
                weapons[lastSelectWeapon].SetActive(false);
            }
            weapons[selectWeapon].SetActive(true);
        }
    }

    private bool IsWeaponIndex(int index)
    {
        return weapons != null && index >= 0 && index < weapons.Length;
    }

    IEnumerator ActivateWeapon()
    {
        yield return new WaitForSeconds(5f);
        weapons[0].SetActive(true);
    }


}

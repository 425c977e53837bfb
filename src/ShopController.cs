/*
 * Drives the shop window: previewing, buying and equipping character skins, upgrading backpack
 * capacity and opening cases, all paid from the Money key in PlayerPrefs. The single btnShop is
 * rebound for each view. Skin views bind equip or buy, ChangeBackpack binds UpdateBackpack and
 * ChangeCase binds OpenCase. Each rebinding first removes old listeners, so one click runs one
 * action. UpdateSkin fills priceCurrent, which BuyItem then charges. Opening and closing fade the
 * window through its CanvasGroup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopController : MonoBehaviour
{
    [SerializeField]
    private GameObject shopWindow;
    [SerializeField]
    public Image headSprite;
    [SerializeField]
    public Image bodySprite;
    [SerializeField]
    public Image lefthandupperSprite;
    [SerializeField]
    public Image righthandlowerSprite;
    [SerializeField]
    public Image righthandupperSprite;
    [SerializeField]
    public Image lefthandlowerSprite;
    [SerializeField]
    public Image leftleglowerSprite;
    [SerializeField]
    public Image leftlegupperSprite;
    [SerializeField]
    public Image rightleglowerSprite;
    [SerializeField]
    public Image rightlegupperSprite;
    [SerializeField]
    private Image quilStat;
    [SerializeField]
    private Image damageStat;
    [SerializeField]
    private Image weightStat;
    [SerializeField]
    private Image deffendsStat;
    [SerializeField]
    private Sprite[] sprites;
    [SerializeField]
    private Button btnShop;
    [SerializeField]
    private Text moneyT;

    /// <summary>
    /// These hold the price and 0-1 stats of the skin last shown by UpdateSkin.
    /// </summary>
    private int priceCurrent;
    private float quilCurrent;
    private float weightCurrent;
    private float damageCurrent;
    private float deffendsCurrent;
    [SerializeField]
    private GameObject backpackUpgrade;

    [SerializeField]
    private GameObject skins;
    [SerializeField]
    private GameObject cases;
    [SerializeField]
    private GameObject lentaCase;

    // Start is called before the first frame update
    void Start()
    {
        // Previews the equipped skin, which also binds btnShop for it.
        UpdateSkin(PlayerPrefs.GetInt("CurrentSkin"));
        // Ownership is stored per skin as OpenSkin followed by the index; skin 0 is flagged on
        // each start.
        PlayerPrefs.SetInt("OpenSkin" + 0, 1);
        moneyT.text = PlayerPrefs.GetInt("Money").ToString();

    }
    
    /// <summary>
    /// Rebuilds the button for the equipped skin, since the other views rebind it.
    /// </summary>
    public void ChangeSkin()
    {
        backpackUpgrade.SetActive(false);
        skins.SetActive(true);
        cases.SetActive(false);
        UpdateSkin(PlayerPrefs.GetInt("CurrentSkin"));
    }

    public void ChangeBackpack()
    {
        btnShop.onClick.RemoveAllListeners();
        backpackUpgrade.SetActive(true);
        skins.SetActive(false);
        cases.SetActive(false);
        // BackpackCell reads 0 if never set. The price is cells times 500, so 2 cells show 1000.
        backpackUpgrade.transform.GetChild(1).GetComponent<Text>().text = PlayerPrefs.GetInt("BackpackCell", 0).ToString();
        btnShop.transform.GetChild(0).GetComponent<Text>().text = "UPGRADE\nBACKPACK";
        backpackUpgrade.transform.GetChild(2).GetComponent<Text>().text = (PlayerPrefs.GetInt("BackpackCell", 0) * 500).ToString();
        btnShop.onClick.AddListener(UpdateBackpack);
    }

    public void ChangeCase()
    {
        btnShop.onClick.RemoveAllListeners();
        cases.SetActive(true);
        skins.SetActive(false);
        backpackUpgrade.SetActive(false);
        cases.transform.GetChild(1).GetComponent<Text>().text = string.Empty;
        btnShop.transform.GetChild(0).GetComponent<Text>().text = "OPEN\nCASE";
        // This label matches the fixed 1000 that OpenCase charges.
        cases.transform.GetChild(2).GetComponent<Text>().text = "1000";
        btnShop.onClick.AddListener(OpenCase);
    }

    public void UpdateSkin(int i)
    {
        // Removing listeners first keeps a click from also firing an older buy, equip or upgrade
        // action.
        btnShop.onClick.RemoveAllListeners();
        //UPDATE UI
        Debug.Log("UPDATE:" + i);
        Debug.Log("SPRITES:" + headSprite.sprite);
        // sprites holds six entries per skin, in the order head, body, lower arm, upper arm, lower
        // leg and upper leg; left and right limbs share a sprite. For example, skin 3 uses indexes
        // 18 to 23.
        int step = 6;
        headSprite.sprite =         sprites[i*step];
        bodySprite.sprite =         sprites[i * step+1];
        lefthandlowerSprite.sprite =sprites[i * step + 2];
        righthandlowerSprite.sprite=sprites[i * step + 2];
        lefthandupperSprite.sprite =sprites[i * step + 3];
        righthandupperSprite.sprite=sprites[i * step + 3];
        leftleglowerSprite.sprite = sprites[i * step + 4];
        rightleglowerSprite.sprite =sprites[i * step + 4];
        leftlegupperSprite.sprite =sprites[i * step + 5];
        rightlegupperSprite.sprite=sprites[i * step + 5];

        // The stats are 0-1 fill amounts for the bars. An index with no case keeps the previous
        // skin's price and stats.
        switch (i)
        {
            case 0:
                priceCurrent = 0;
                quilCurrent = 0.5f;
                weightCurrent = 0.5f;
                damageCurrent = 0.5f;
                deffendsCurrent = 0.5f;
                break;
            case 1:
                priceCurrent = 300;
                quilCurrent = 0.6f;
                weightCurrent = 0.4f;
                damageCurrent = 0.6f;
                deffendsCurrent = 0.6f;
                break;
            case 2:
                priceCurrent = 500;
                quilCurrent = 0.75f;
                weightCurrent = 0.25f;
                damageCurrent = 0.5f;
                deffendsCurrent = 0.25f;
                break;
            case 3:
                priceCurrent = 1000;
                quilCurrent = 0.75f;
                weightCurrent = 0.75f;
                damageCurrent = 0.75f;
                deffendsCurrent = 0.75f;
                break;
            case 4:
                priceCurrent = 1300;
                quilCurrent = 1f;
                weightCurrent = 0.25f;
                damageCurrent = 0.75f;
                deffendsCurrent = 0.5f;
                break;
            case 5:
                priceCurrent = 1500;
                quilCurrent = 0.75f;
                weightCurrent = 0.25f;
                damageCurrent = 0.5f;
                deffendsCurrent = 0.75f;
                break;
            case 6:
                priceCurrent = 2000;
                quilCurrent = 0.75f;
                weightCurrent = 0.75f;
                damageCurrent = 1f;
                deffendsCurrent = 1f;
                break;
            case 7:
                priceCurrent = 2000;
                quilCurrent = 1f;
                weightCurrent = 0.25f;
                damageCurrent = 0.75f;
                deffendsCurrent = 0.75f;
                break;
            case 8:
                priceCurrent = 2500;
                quilCurrent = 0.75f;
                weightCurrent = 0;
                damageCurrent = 1f;
                deffendsCurrent = 0.75f;
                break;
            case 9:
                priceCurrent = 3000;
                quilCurrent = 1f;
                weightCurrent = 0;
                damageCurrent = 1f;
                deffendsCurrent = 1f;
                break;
        }


        quilStat.fillAmount = quilCurrent;
        weightStat.fillAmount = weightCurrent;
        damageStat.fillAmount = damageCurrent;
        deffendsStat.fillAmount = deffendsCurrent;

        // Owned skins bind equip, and others bind buy at the shown price. The lambda captures i,
        // so the click acts on the skin displayed when it was bound.
        if (PlayerPrefs.GetInt("OpenSkin"+i) > 0)
        {
            btnShop.transform.GetChild(0).GetComponent<Text>().text = "EQUIP";
            btnShop.onClick.AddListener(() =>
            {
                SaveSkin(i);
            });
        }
        else
        {
            btnShop.transform.GetChild(0).GetComponent<Text>().text = "BUY "+ priceCurrent;
            btnShop.onClick.AddListener(() =>
            {
                BuyItem(i);
            });
        }
    }
    /// <summary>
    /// Saves the chosen skin and its stats to PlayerPrefs. The values repeat the UpdateSkin table,
    /// so the two tables stay in step only if they are edited together.
    /// </summary>
    private void SaveSkin(int i)
    {
        PlayerPrefs.SetInt("CurrentSkin",i);

        switch (i)
        {
            case 0:
                PlayerPrefs.SetFloat("CurrentQuil", 0.5f);
                PlayerPrefs.SetFloat("CurrentWeight", 0.5f);
                PlayerPrefs.SetFloat("CurrentDamage", 0.5f);
                PlayerPrefs.SetFloat("CurrentDeffends", 0.5f);
                break;
            case 1:
                PlayerPrefs.SetFloat("CurrentQuil", 0.6f);
                PlayerPrefs.SetFloat("CurrentWeight", 0.4f);
                PlayerPrefs.SetFloat("CurrentDamage", 0.6f);
                PlayerPrefs.SetFloat("CurrentDeffends", 0.6f);
                break;
            case 2:
                PlayerPrefs.SetFloat("CurrentQuil", 0.75f);
                PlayerPrefs.SetFloat("CurrentWeight", 0.25f);
                PlayerPrefs.SetFloat("CurrentDamage", 0.5f);
                PlayerPrefs.SetFloat("CurrentDeffends", 0.25f);
                break;
            case 3:
                PlayerPrefs.SetFloat("CurrentQuil", 0.75f);
                PlayerPrefs.SetFloat("CurrentWeight", 0.75f);
                PlayerPrefs.SetFloat("CurrentDamage", 0.75f);
                PlayerPrefs.SetFloat("CurrentDeffends", 0.75f);
                break;
            case 4:
                PlayerPrefs.SetFloat("CurrentQuil", 1f);
                PlayerPrefs.SetFloat("CurrentWeight", 0.25f);
                PlayerPrefs.SetFloat("CurrentDamage", 0.75f);
                PlayerPrefs.SetFloat("CurrentDeffends", 0.5f);
                break;
            case 5:
                PlayerPrefs.SetFloat("CurrentQuil", 0.75f);
                PlayerPrefs.SetFloat("CurrentWeight", 0.25f);
                PlayerPrefs.SetFloat("CurrentDamage", 0.5f);
                PlayerPrefs.SetFloat("CurrentDeffends", 0.75f);
                break;
            case 6:
                PlayerPrefs.SetFloat("CurrentQuil", 0.75f);
                PlayerPrefs.SetFloat("CurrentWeight", 0.75f);
                PlayerPrefs.SetFloat("CurrentDamage", 1f);
                PlayerPrefs.SetFloat("CurrentDeffends", 1f);
                break;
            case 7:
                PlayerPrefs.SetFloat("CurrentQuil", 1f);
                PlayerPrefs.SetFloat("CurrentWeight", 0.25f);
                PlayerPrefs.SetFloat("CurrentDamage", 0.75f);
                PlayerPrefs.SetFloat("CurrentDeffends", 0.75f);
                break;
            case 8:
                PlayerPrefs.SetFloat("CurrentQuil", 0.75f);
                PlayerPrefs.SetFloat("CurrentWeight", 0);
                PlayerPrefs.SetFloat("CurrentDamage", 1f);
                PlayerPrefs.SetFloat("CurrentDeffends", 0.75f);
                break;
            case 9:
                PlayerPrefs.SetFloat("CurrentQuil", 1f);
                PlayerPrefs.SetFloat("CurrentWeight", 0);
                PlayerPrefs.SetFloat("CurrentDamage", 1f);
                PlayerPrefs.SetFloat("CurrentDeffends", 1f);
                break;

        }
        Debug.Log("SET_SKIN:" + i);
    }


    /// <summary>
    /// Charges priceCurrent, which was set by the UpdateSkin call that bound this click. It then
    /// marks the skin owned and equips it at once. The closing UpdateSkin rebuilds the button,
    /// which now reads EQUIP.
    /// </summary>
    private void BuyItem(int i)
    {
        // When money is short, nothing changes except a log line.
        if (PlayerPrefs.GetInt("Money") >= priceCurrent)
        {
            

            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money")-priceCurrent);

            PlayerPrefs.SetInt("OpenSkin" + i,1);

            SaveSkin(i);
            moneyT.text = PlayerPrefs.GetInt("Money").ToString();
            UpdateSkin(PlayerPrefs.GetInt("CurrentSkin"));
        }
        else
        {
            Debug.Log("NO MONEY");
        }
    }


    private void UpdateBackpack()
    {
        Debug.Log("UPDATE_BACKPACK");
        
        // Cost grows with capacity: at 3 cells it is 1500. Buying raises cells to 4, and UpdateGUI
        // then shows the next price, 2000.
        int prc = PlayerPrefs.GetInt("BackpackCell",0) * 500;

        if (prc<=PlayerPrefs.GetInt("Money"))
        {
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - prc);

            PlayerPrefs.SetInt("BackpackCell", PlayerPrefs.GetInt("BackpackCell") + 1);
            UpdateGUI();
        }
        else
        {
            Debug.Log("NO_MONEY");
        }
    }

    private void OpenCase()
    {
        Debug.Log("UPDATE_BACKPACK");

        // Money is taken before the opening starts. The case strip is shown, and the OpenCase
        // component on its second child begins opening.
        int prc = 1000;

        if (prc <= PlayerPrefs.GetInt("Money"))
        {
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money")-prc);
            lentaCase.SetActive(true);
            lentaCase.transform.GetChild(1).GetComponent<OpenCase>().StartOpening();
            

        }
        else
        {
            Debug.Log("NO_MONEY");
        }
    }

    #region SHOP_WINDOW
    public void ShopOpen()
    {
        // The fade coroutine runs on this component rather than on the window, so it can start
        // before the window is activated.
        StartCoroutine(AlphaOut());
        shopWindow.SetActive(true);
    }

    
    private void Update()
    {
        if (Input.GetKey(KeyCode.Escape) && shopWindow.GetActive())
        {
            ShopClose();
        }
        // Refreshing every frame makes any change to the Money key show in the label within a
        // frame.
        moneyT.text =PlayerPrefs.GetInt("Money").ToString();
    }
    public void ShopClose()
    {
        StartCoroutine(AlphaIn());
    }

    IEnumerator AlphaOut()
    {
       
            // Alpha steps by 0.05 per frame, taking about 20 frames. Float drift can stop the loop
            // short of 1, so alpha is set to 1 afterwards.
            for (float i = 0; i <= 1; i += 0.05f)
            {
                shopWindow.GetComponent<CanvasGroup>().alpha = i;
                
                yield return null;
            }
        shopWindow.GetComponent<CanvasGroup>().alpha = 1;

    }
    IEnumerator AlphaIn()
    {

        // Mirrors AlphaOut. The window is deactivated only after alpha reaches 0, so it stays
        // visible during the fade.
        for (float i = 1; i >= 0; i -= 0.05f)
        {
            shopWindow.GetComponent<CanvasGroup>().alpha = i;

            yield return null;
        }

        shopWindow.GetComponent<CanvasGroup>().alpha = 0;

        shopWindow.SetActive(false);
    }
    #endregion


    /// <summary>
    /// Refreshes the backpack labels after an upgrade with the new cell count and the next price.
    /// </summary>
    private void UpdateGUI()
    {
            backpackUpgrade.transform.GetChild(1).GetComponent<Text>().text = PlayerPrefs.GetInt("BackpackCell", 0).ToString();
            btnShop.transform.GetChild(0).GetComponent<Text>().text = "UPGRADE\nBACKPACK";
            backpackUpgrade.transform.GetChild(2).GetComponent<Text>().text = (PlayerPrefs.GetInt("BackpackCell", 0) * 500).ToString();

        
    }
}

/*
 * Tests of the shop. The constructor builds a ShopController and its panels inactive, gives it 60
 * skin sprites and an OpenCase strip with 11 win sprites, and wires each field by name; Open then
 * sets Money and activates the shop. Each test selects a skin, the backpack upgrade or a case,
 * presses the shared buy button, and checks PlayerPrefs and the texts. Draw replays the case draw
 * from a seed, so tests can search for a seed that yields a given reward and then open the case
 * with that seed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : TestScene
{
    private readonly Sprite[] sprites = new Sprite[60];
    private readonly Sprite[] winItems = new Sprite[11];
    private readonly ShopController shop;
    private readonly Button btnShop;
    private readonly Text btnText, money;
    private readonly Image head, weight;
    private readonly GameObject shopWindow, backpackUpgrade, cases, lenta, winCanvas;
    private readonly Image winItem;

    /// <summary>
    /// xUnit creates a new instance for each test, so every test starts with a freshly built shop.
    /// </summary>
    public ShopTests()
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i] = new Sprite { name = "Skin" + i };
        }
        for (int i = 0; i < winItems.Length; i++)
        {
            winItems[i] = new Sprite { name = "Win" + i };
        }
        GameObject go = Inactive("Shop");
        shop = go.AddComponent<ShopController>();
        // Creates the ten body-part images and four stat bars and assigns each by field name.
        foreach (string part in new[] { "headSprite", "bodySprite", "lefthandupperSprite", "righthandlowerSprite", "righthandupperSprite",
            "lefthandlowerSprite", "leftleglowerSprite", "leftlegupperSprite", "rightleglowerSprite", "rightlegupperSprite",
            "quilStat", "damageStat", "weightStat", "deffendsStat" })
        {
            Engine.Set(shop, part, Add<Image>(part));
        }
        head = shop.headSprite;
        // weightStat is a non-public field, so it is read through Field.
        weight = Field<Image>("weightStat");
        shopWindow = Node("ShopWindow");
        shopWindow.AddComponent<CanvasGroup>();
        shopWindow.SetActive(false);
        btnShop = Add<Button>("BtnShop");
        btnText = Add<Text>("Label", btnShop.gameObject);
        money = Add<Text>("Money");
        backpackUpgrade = WithTexts("Backpack");
        cases = WithTexts("Cases");
        lenta = Node("Lenta");
        Node("Frame", lenta);
        // The strip is lenta's second child, after Frame, which the case test reads with
        // GetChild(1).
        GameObject strip = Inactive("Strip", lenta);
        OpenCase open = strip.AddComponent<OpenCase>();
        winItem = Add<Image>("WinItem");
        winCanvas = Node("WinCanvas");
        winCanvas.SetActive(false);
        Engine.Set(open, "winItem", winItem);
        Engine.Set(open, "winItems", winItems);
        Engine.Set(open, "winCanvas", winCanvas);
        strip.SetActive(true);
        // The strip is activated while lenta is active; lenta then stays hidden until a case is
        // opened.
        lenta.SetActive(false);
        Engine.Set(shop, "shopWindow", shopWindow);
        Engine.Set(shop, "sprites", sprites);
        Engine.Set(shop, "btnShop", btnShop);
        Engine.Set(shop, "moneyT", money);
        Engine.Set(shop, "backpackUpgrade", backpackUpgrade);
        Engine.Set(shop, "skins", Node("Skins"));
        Engine.Set(shop, "cases", cases);
        Engine.Set(shop, "lentaCase", lenta);
    }

    private T Field<T>(string name)
    {
        // Reads a non-public instance field of the shop by name; a wrong name returns no field and
        // fails with a null reference.
        return (T)typeof(ShopController).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(shop);
    }

    /// <summary>
    /// Count becomes child 1 and Price child 2, which the backpack test reads.
    /// </summary>
    private static GameObject WithTexts(string name)
    {
        GameObject go = Node(name);
        Node("Icon", go);
        Add<Text>("Count", go);
        Add<Text>("Price", go);
        return go;
    }

    private void Open(int money)
    {
        PlayerPrefs.SetInt("Money", money);
        shop.gameObject.SetActive(true);
        Engine.Run(1);
    }

    /// <summary>
    /// The object is named after the skin number; skin 2 then shows sprite 12 as its head.
    /// </summary>
    private Button SkinButton(int skin)
    {
        GameObject go = Inactive(skin.ToString());
        Button button = go.AddComponent<Button>();
        Engine.Set(go.AddComponent<ItemShopBtn>(), "shopC", shop);
        go.SetActive(true);
        Engine.Run(1);
        return button;
    }

    [Fact]
    public void SkinButtonShowsSkinAndBuyingTakesUnlocksAndEquips()
    {
        Open(600);
        Button skin2 = SkinButton(2);

        skin2.onClick.Invoke();
        Assert.Same(sprites[12], head.sprite);
        // Skin 2 has a weight of 0.25 and costs 500.
        Assert.Equal(0.25f, weight.fillAmount);
        Assert.Equal("BUY 500", btnText.text);

        btnShop.onClick.Invoke();
        // 600 - 500 leaves 100, and the skin is unlocked, equipped, and its weight saved.
        Assert.Equal(100, PlayerPrefs.GetInt("Money"));
        Assert.Equal(1, PlayerPrefs.GetInt("OpenSkin2"));
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentSkin"));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("CurrentWeight"));
        Assert.Equal("EQUIP", btnText.text);
        Assert.Equal("100", money.text);
    }

    [Fact]
    public void WithoutEnoughMoneySkinBackpackAndCaseChangeNothing()
    {
        Open(400);
        SkinButton(3).onClick.Invoke();
        btnShop.onClick.Invoke();
        Assert.Equal(0, PlayerPrefs.GetInt("OpenSkin3"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentSkin"));

        // Upgrading from 2 cells costs 1000, more than the 400 available.
        PlayerPrefs.SetInt("BackpackCell", 2);
        shop.ChangeBackpack();
        btnShop.onClick.Invoke();
        Assert.Equal(2, PlayerPrefs.GetInt("BackpackCell"));

        shop.ChangeCase();
        btnShop.onClick.Invoke();
        // A case costs 1000, so nothing opens and Money stays at 400.
        Assert.False(lenta.activeSelf);
        Assert.Equal(400, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void ShopFadesInAndEscapeClosesIt()
    {
        Open(0);
        shop.ShopOpen();
        // 25 frames, or 0.5 s, are enough for the fade to reach an alpha of 1.
        Engine.Run(25);
        Assert.True(shopWindow.activeSelf);
        Assert.Equal(1f, shopWindow.GetComponent<CanvasGroup>().alpha);

        Engine.SetKey(KeyCode.Escape, true);
        Engine.Run(1);
        Engine.SetKey(KeyCode.Escape, false);
        Engine.Run(25);
        Assert.False(shopWindow.activeSelf);
        Assert.Equal(0f, shopWindow.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void BackpackUpgradeCostsCellsTimes500AndAddsACell()
    {
        // The price is cells × 500: 2 cells cost 1000, leaving 500 of 1500, and the next price is
        // 3 × 500 = 1500.
        PlayerPrefs.SetInt("BackpackCell", 2);
        Open(1500);
        shop.ChangeBackpack();
        Assert.Equal("1000", backpackUpgrade.transform.GetChild(2).GetComponent<Text>().text);

        btnShop.onClick.Invoke();
        Assert.Equal(3, PlayerPrefs.GetInt("BackpackCell"));
        Assert.Equal(500, PlayerPrefs.GetInt("Money"));
        Assert.Equal("3", backpackUpgrade.transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("1500", backpackUpgrade.transform.GetChild(2).GetComponent<Text>().text);
    }

    // The reward drawn by StartOpening, from the same seed.
    private static int Draw(int seed)
    {
        Random.InitState(seed);
        // The range 18..54.99 plus 4.5, truncated, gives 22..59. Values over 40 lose 40 and values
        // over 20 lose 20, so the result is 1..20; for example, 45 gives 5 and 41 gives 1.
        int number = (int)(Random.Range(18f, 54.99f) + 4.5f);
        return number > 40 ? number - 40 : number > 20 ? number - 20 : number;
    }

    private void OpenCaseWith(int seed)
    {
        shop.ChangeCase();
        // Seeding just before the click makes the shop draw the same number that Draw computes.
        Random.InitState(seed);
        btnShop.onClick.Invoke();
    }

    [Fact]
    public void CaseCostsThousandPaysTheDrawScrollsThenShowsWin()
    {
        int seed = 0;
        // Tries seeds from 0 upward until Draw gives 1.
        while (Draw(seed) != 1)
        {
            seed++;
        }
        Open(1500);
        OpenCaseWith(seed);
        Assert.Equal(1000, PlayerPrefs.GetInt("Money"));
        // Draw 1 pays 500 and shows win item 0: 1500 - 1000 + 500 = 1000.
        Assert.Same(winItems[0], winItem.sprite);

        Transform strip = lenta.transform.GetChild(1);
        Engine.Run(20);
        // After 20 frames the strip has scrolled past x -200 and the win panel is still hidden;
        // after 800 more frames the strip panel closes and the win panel shows.
        Assert.True(strip.localPosition.x < -200);
        Assert.False(winCanvas.activeSelf);
        Engine.Run(800);
        Assert.False(lenta.activeSelf);
        Assert.True(winCanvas.activeSelf);
    }

    [Fact]
    public void CaseRewardTableGivesCellsAndSkins()
    {
        // Finds a seed for each of the draws 2, 3, 6 and 9 using the same search.
        int[] wanted = { 2, 3, 6, 9 };
        int[] seeds = new int[wanted.Length];
        for (int i = 0; i < wanted.Length; i++)
        {
            while (Draw(seeds[i]) != wanted[i])
            {
                seeds[i]++;
            }
        }
        PlayerPrefs.SetInt("BackpackCell", 2);
        Open(3000);

        OpenCaseWith(seeds[0]);
        // Draw 2 adds a backpack cell, from 2 to 3, and shows win item 1.
        Assert.Equal(3, PlayerPrefs.GetInt("BackpackCell"));
        Assert.Same(winItems[1], winItem.sprite);

        OpenCaseWith(seeds[1]);
        // Draw 3 unlocks skin 8 and shows win item 2.
        Assert.Equal(1, PlayerPrefs.GetInt("OpenSkin8"));
        Assert.Same(winItems[2], winItem.sprite);

        OpenCaseWith(seeds[2]);
        // Draw 6 unlocks skin 1 and shows win item 10.
        Assert.Equal(1, PlayerPrefs.GetInt("OpenSkin1"));
        Assert.Same(winItems[10], winItem.sprite);
        // Three cases spend all 3000, and these three rewards pay no money.
        Assert.Equal(0, PlayerPrefs.GetInt("Money"));

        PlayerPrefs.SetInt("Money", 1000);
        OpenCaseWith(seeds[3]);
        // Draw 9 pays 500, like draw 1: 1000 - 1000 + 500.
        Assert.Equal(500, PlayerPrefs.GetInt("Money"));
        Assert.Same(winItems[0], winItem.sprite);
    }
}

/*
 * Tests the main menu scene. BuildMenu makes an inactive Menu with a MenuController and fills its
 * private references through Engine.Set with UI objects kept in the test's fields. It then
 * activates the Menu and runs one frame, so preferences set beforehand are what the controller
 * starts from. Tests compare those fields' texts, sprites and scales with the stored preferences,
 * and the last test rebuilds its objects after a scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : TestScene
{
    private Button play;
    private Text kills, expText, rankText;
    private Image expLine, rankImg, btnSwitch;
    /// <summary>
    /// switchImg[0] goes with Joystick 0 and switchImg[1] with Joystick 1. ranks[0] to ranks[9] run
    /// from CADET to GENERAL.
    /// </summary>
    private Sprite[] switchImg = { new Sprite(), new Sprite() };
    private Sprite[] ranks = new Sprite[10];

    private MenuController BuildMenu()
    {
        GameObject menu = Inactive("Menu");
        MenuController controller = menu.AddComponent<MenuController>();
        play = Add<Button>("Play");
        kills = Add<Text>("Kills");
        expText = Add<Text>("Exp");
        rankText = Add<Text>("Rank");
        expLine = Add<Image>("ExpLine");
        // Made with a RectTransform, the kind of Transform a UI image has; its localScale is
        // checked below.
        rankImg = new GameObject("RankImg", typeof(RectTransform)).AddComponent<Image>();
        btnSwitch = Add<Image>("Switch");
        for (int i = 0; i < ranks.Length; i++)
        {
            ranks[i] = new Sprite();
        }
        Engine.Set(controller, "btnPlay", play);
        Engine.Set(controller, "expLine", expLine);
        Engine.Set(controller, "expText", expText);
        Engine.Set(controller, "ranksText", rankText);
        Engine.Set(controller, "rankImg", rankImg);
        Engine.Set(controller, "transition", Add<Animator>("Transition"));
        Engine.Set(controller, "killerCount", kills);
        Engine.Set(controller, "hitCount", Add<Text>("Hits"));
        Engine.Set(controller, "deathCount", Add<Text>("Deaths"));
        Engine.Set(controller, "switchImg", switchImg);
        Engine.Set(controller, "btnSwitch", btnSwitch);
        Engine.Set(controller, "RanksImg", ranks);
        menu.SetActive(true);
        Engine.Run(1);
        return controller;
    }

    [Fact]
    public void MainMenuStoresDefaultsShowsStatsAndRankThenPlayLoadsSearch()
    {
        PlayerPrefs.SetInt("KillCount", 7);
        PlayerPrefs.SetFloat("currentExp", 0.42f);

        BuildMenu();

        // With no First pref set, the defaults expM 1 and BackpackCell 2 are written.
        Assert.Equal(1f, PlayerPrefs.GetFloat("expM"));
        Assert.Equal(2, PlayerPrefs.GetInt("BackpackCell"));
        Assert.Equal("7", kills.text);
        Assert.Equal("42%", expText.text);
        Assert.Equal(0.42f, expLine.fillAmount);
        Assert.Equal("CADET", rankText.text);
        Assert.Same(ranks[0], rankImg.sprite);

        play.onClick.Invoke();
        // The transition takes a while: 26 frames after the click, the MainMenuSearch scene is
        // active.
        Engine.Run(26);
        Assert.Equal("MainMenuSearch", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RankComesFromExpMultiplierAndStopsAtGeneral()
    {
        // First = 1 skips those defaults, so expM 0.5 survives. It gives LIEUTENANT, with the rank
        // image scaled to 0.5 on x.
        PlayerPrefs.SetInt("First", 1);
        PlayerPrefs.SetFloat("expM", 0.5f);
        BuildMenu();
        Assert.Equal("LIEUTENANT", rankText.text);
        Assert.Equal(new Vector3(0.5f, 1), rankImg.transform.localScale);

        // A smaller multiplier means a higher rank. 0.05 reaches the last one, GENERAL, with the
        // last sprite.
        PlayerPrefs.SetFloat("expM", 0.05f);
        BuildMenu();
        Assert.Equal("GENERAL", rankText.text);
        Assert.Same(ranks[9], rankImg.sprite);
    }

    [Fact]
    public void ControlModeSwitchesJoystickAndIcon()
    {
        MenuController menu = BuildMenu();
        GameObject switcher = Inactive("SwitchController");
        Image icon = Add<Image>("Icon", switcher);
        Sprite joystick = new Sprite(), gamepad = new Sprite();
        SwitchController controller = switcher.AddComponent<SwitchController>();
        Engine.Set(controller, "joystick", joystick);
        Engine.Set(controller, "gamepad", gamepad);
        switcher.SetActive(true);
        Engine.Run(1);
        // An unset Joystick pref reads as 0, which shows the gamepad icon.
        Assert.Same(gamepad, icon.sprite);

        menu.SwitchControllerMode();
        // The switcher's icon follows the Joystick pref only when UpdateChangedImg is called.
        controller.UpdateChangedImg();
        Assert.Equal(1, PlayerPrefs.GetInt("Joystick"));
        Assert.Same(switchImg[1], btnSwitch.sprite);
        Assert.Same(joystick, icon.sprite);

        menu.SwitchControllerMode();
        Assert.Equal(0, PlayerPrefs.GetInt("Joystick"));
        Assert.Same(switchImg[0], btnSwitch.sprite);
    }

    [Fact]
    public void NicknameIsStoredShownAndGivenToPhoton()
    {
        GameObject menu = Inactive("Nickname");
        PhotonControllerMenu controller = menu.AddComponent<PhotonControllerMenu>();
        Text shown = Add<Text>("Shown");
        Engine.Set(controller, "nickname", shown);
        menu.SetActive(true);

        controller.UpdateNickname("Neo");
        Assert.Equal("Neo", PhotonNetwork.player.NickName);

        // The scene load removes the old objects, so a new nickname Text, InputField and
        // InputFieldRemember are built. Both show Neo.
        SceneManager.LoadScene("Menu");
        Engine.Run(1);
        menu = Inactive("Nickname");
        Engine.Set(menu.AddComponent<PhotonControllerMenu>(), "nickname", shown = Add<Text>("Shown"));
        menu.AddComponent<InputField>();
        menu.AddComponent<InputFieldRemember>();
        menu.SetActive(true);
        Engine.Run(1);
        Assert.Equal("Neo", shown.text);
        Assert.Equal("Neo", menu.GetComponent<InputField>().text);
    }
}

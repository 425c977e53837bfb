/*
 * Tests of the reward screens. Monitiz builds a MonitizController with a hidden daily-bonus panel,
 * whose Reward text reads 150, and a case-win panel. The first test checks that the bonus is paid
 * once per day and that a return notification is scheduled. X2Button builds a GameUIController end
 * screen for a given rank plus an X2 button holding three sprites. The remaining tests check which
 * sprite the ShowX count selects and how many coins a click pays.
 */
using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RewardTests : TestScene
{
    private GameObject dailyBonus, caseWin;

    /// <summary>
    /// The three Part children make Reward the fourth child of dailyBonus, and the panel starts
    /// hidden.
    /// </summary>
    private MonitizController Monitiz()
    {
        GameObject go = Inactive("Monitiz");
        MonitizController controller = go.AddComponent<MonitizController>();
        dailyBonus = Node("DailyBonus");
        for (int i = 0; i < 3; i++)
        {
            Node("Part" + i, dailyBonus);
        }
        Add<Text>("Amount", Node("Reward", dailyBonus)).text = "150";
        dailyBonus.SetActive(false);
        caseWin = Node("CaseWin");
        Engine.Set(controller, "dailyBonus", dailyBonus);
        Engine.Set(controller, "caseWin", caseWin);
        go.SetActive(true);
        Engine.Run(1);
        return controller;
    }

    [Fact]
    public void NewDayPaysBonusOnceAndSchedulesReturnNotification()
    {
        NotificationManager.Scheduled.Clear();
        PlayerPrefs.SetInt("Money", 10);

        MonitizController monitiz = Monitiz();
        // 10 plus the 150 in the Reward text gives 160.
        Assert.Equal(160, PlayerPrefs.GetInt("Money"));
        Assert.True(dailyBonus.activeSelf);
        Assert.Equal(TimeSpan.FromHours(1), NotificationManager.Scheduled[0].Delay);
        Assert.Equal("Get back in the fight!", NotificationManager.Scheduled[0].Title);

        monitiz.OffDailyBonus();
        monitiz.OffCaseWin();
        Assert.False(dailyBonus.activeSelf);
        Assert.False(caseWin.activeSelf);

        // A second build on the same day pays nothing and leaves the panel hidden.
        Monitiz();
        Assert.Equal(160, PlayerPrefs.GetInt("Money"));
        Assert.False(dailyBonus.activeSelf);
    }

    private Text reward;
    /// <summary>
    /// Three distinct sprites let Assert.Same tell which one the button shows.
    /// </summary>
    private readonly Sprite x2 = new Sprite(), x3 = new Sprite(), x4 = new Sprite();

    private Button X2Button(int rank)
    {
        GameObject ui = Inactive("GameUI");
        GameUIController controller = ui.AddComponent<GameUIController>();
        controller.currentRank = rank;
        controller.EndScreen = Node("EndScreen");
        for (int i = 0; i < 4; i++)
        {
            Node("Part" + i, controller.EndScreen);
        }
        reward = Add<Text>("Reward", Node("Coins", controller.EndScreen));
        ui.SetActive(true);

        GameObject go = Inactive("X2");
        Button button = go.AddComponent<Button>();
        go.AddComponent<Image>();
        X2 x = go.AddComponent<X2>();
        x.x2 = x2;
        x.x3 = x3;
        x.x4 = x4;
        go.SetActive(true);
        Engine.Run(1);
        return button;
    }

    [Fact]
    public void WatchedAdPaysExtraCoinsByPlaceAndHides()
    {
        PlayerPrefs.SetInt("Money", 0);
        Button button = X2Button(2);
        Assert.Same(x2, button.GetComponent<Image>().sprite);
        Assert.True(button.interactable);

        button.onClick.Invoke();
        // Rank 2 pays 50 into Money, and the end-screen reward text reads 100.
        Assert.Equal(50, PlayerPrefs.GetInt("Money"));
        Assert.Equal("100", reward.text);
        Assert.False(button.gameObject.activeSelf);
    }

    [Fact]
    public void ShowCountPicksX3X4AndWrapsToX2()
    {
        // ShowX 1 selects x3: at rank 1 the click pays 200 and the text reads 300.
        PlayerPrefs.SetInt("ShowX", 1);
        Button button = X2Button(1);
        Assert.Same(x3, button.GetComponent<Image>().sprite);
        button.onClick.Invoke();
        Assert.Equal(200, PlayerPrefs.GetInt("Money"));
        Assert.Equal("300", reward.text);

        // ShowX 3 selects x4: the click adds 300, taking Money from 200 to 500, the text reads
        // 400, and ShowX resets to 0.
        PlayerPrefs.SetInt("ShowX", 3);
        button = X2Button(1);
        Assert.Same(x4, button.GetComponent<Image>().sprite);
        button.onClick.Invoke();
        Assert.Equal(500, PlayerPrefs.GetInt("Money"));
        Assert.Equal("400", reward.text);
        Assert.Equal(0, PlayerPrefs.GetInt("ShowX"));

        // A value past the x4 case, such as 10, wraps to x2 and resets ShowX to 0.
        PlayerPrefs.SetInt("ShowX", 10);
        button = X2Button(1);
        Assert.Same(x2, button.GetComponent<Image>().sprite);
        Assert.Equal(0, PlayerPrefs.GetInt("ShowX"));
    }
}

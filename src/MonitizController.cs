/*
 * On start it cancels pending notifications and schedules the reminder one hour ahead. It also
 * grants the daily bonus once per calendar day, storing the day as days since DateTime.MinValue.
 * The bonus amount is parsed from a Text under dailyBonus, so that label must hold a plain
 * integer.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Assets.SimpleAndroidNotifications;

public class MonitizController : MonoBehaviour
{
    [SerializeField]
    private GameObject dailyBonus;
    [SerializeField]
    private GameObject caseWin;

    // Start is called before the first frame update
    void Start()
    {
        NotificationManager.CancelAll();
        NotificationManager.Send(TimeSpan.FromSeconds(3600), "Get back in the fight!", "Become the 1st", new Color(1, 0.3f, 0.15f), NotificationIcon.Bell);
        if (PlayerPrefs.GetInt("Day") != (DateTime.Today - DateTime.MinValue).Days)
        {
            PlayerPrefs.SetInt("Day", (DateTime.Today - DateTime.MinValue).Days);
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + int.Parse(dailyBonus.transform.GetChild(3).GetChild(0).GetComponent<Text>().text));
            dailyBonus.SetActive(true);

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OffDailyBonus()
    {
        dailyBonus.SetActive(false);
    }

    public void OffCaseWin()
    {
        caseWin.SetActive(false);
    }

}

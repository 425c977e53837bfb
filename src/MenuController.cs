/*
 * Runs the main menu. On start it plays the fade-out transition, writes first-run defaults to
 * PlayerPrefs, and shows the stored kill, hit and death counts, the experience progress and a rank
 * derived from expM. The play button starts the fade-in plus a coroutine that loads the search
 * scene after half a second. SwitchControllerMode toggles the stored Joystick flag and the button
 * icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MenuController : MonoBehaviour
{
    [SerializeField]
    private Button btnPlay;
    [SerializeField]
    private Image expLine;
    [SerializeField]
    private Text expText;
    [SerializeField]
    private Text ranksText;
    [SerializeField]
    private Image rankImg;
    [SerializeField]
    private Animator transition;

    [SerializeField]
    private Text killerCount;
    [SerializeField]
    private Text hitCount;
    [SerializeField]
    private Text deathCount;

    [SerializeField]
    private Sprite[] switchImg;
    [SerializeField]
    private Image btnSwitch;


    [SerializeField]
    private Sprite[] RanksImg;
    string[] Ranks = new string[10]
    { 
        "CADET",
        "SOLDIER",
        "CORPORAL",
        "SERGEANT",
        "OFFICER",
        "LIEUTENANT",
        "CAPTAIN",
        "MAJOR",
        "COLONEL",
        "GENERAL" };
    // Start is called before the first frame update
    void Start()
    {
        transition.Play("TransationOut");
        //DEFINITION START
        if (PlayerPrefs.GetInt("First", 0) == 0)
        {
            PlayerPrefs.SetInt("First", 1);
            PlayerPrefs.SetFloat("expM", 1);
            PlayerPrefs.SetInt("BackpackCell", 2);
            PlayerPrefs.SetInt("Joystick",0);
        }

        //STAT
        killerCount.text = PlayerPrefs.GetInt("KillCount").ToString();
        hitCount.text = PlayerPrefs.GetInt("HitCount").ToString();
        deathCount.text = PlayerPrefs.GetInt("DeathCount").ToString();


        btnPlay.onClick.AddListener(() =>
        {
            transition.Play("TransitionIn");
            StartCoroutine(IChangeScreen());
        });
        expLine.fillAmount = PlayerPrefs.GetFloat("currentExp");
        expText.text = ((int)(PlayerPrefs.GetFloat("currentExp")*100)).ToString()+"%";


        

        // Rank is |(int)((expM + 0.01) * 10) - 10|, so a lower expM gives a higher rank. expM 1
        // gives 10.1, then 10, then rank 0 (CADET); expM 0.5 gives rank 5 (OFFICER). The 0.01
        // keeps a stored 0.7 read as 0.6999 from truncating to 6.
        int rank = Mathf.Abs((int)((PlayerPrefs.GetFloat("expM") + 0.01)*10) - Ranks.Length);

        // An expM below about 0.09 yields 10, past the last index, so it is held at GENERAL.
        if (rank >= 10)
        {
            rank = 9;
        }

        Debug.Log("RANK:" + rank.ToString());

        ranksText.text = Ranks[rank];
        rankImg.sprite = RanksImg[rank];

        // Scales the badge by rank group: ranks 0-1 use (0.8, 1), 2-5 use (0.5, 1), 6-7 use (1,
        // 0.8) and 8-9 use (1, 1).
        if (rank > 1)
        {
            if (rank > 5)
            {
                if (rank > 7)
                {
                    rankImg.GetComponent<RectTransform>().localScale = new Vector3(1, 1);
                }
                else
                {
                    rankImg.GetComponent<RectTransform>().localScale = new Vector3(1, 0.8f);
                }
            }
            else
            {
                rankImg.GetComponent<RectTransform>().localScale = new Vector3(0.5f, 1);
            }
        }
        else
        {
            rankImg.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 1);

        }

    }

    IEnumerator IChangeScreen()
    {
        yield return new WaitForSeconds(0.5f);
        // The scene loads only if the animator is still in TransitionIn after the wait.
        if (transition.GetCurrentAnimatorStateInfo(0).IsName("TransitionIn"))
        SceneManager.LoadScene("MainMenuSearch");
    }


    public void SwitchControllerMode()
    {
        Debug.Log("SWITCH");
        if (PlayerPrefs.GetInt("Joystick") == 0)
        {
            PlayerPrefs.SetInt("Joystick", 1);
            btnSwitch.sprite = switchImg[1];
        }
        else
        {
            PlayerPrefs.SetInt("Joystick", 0);
            btnSwitch.sprite = switchImg[0];

        }
    }
}

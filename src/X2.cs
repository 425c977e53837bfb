/*
 * Reward-ad multiplier button on the end screen. A saved ShowX counter, advanced each time the
 * button appears, picks an x2, x3 or x4 offer. A successful ad adds the extra coins for the rank,
 * shows the multiplied total and then hides the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class X2 : MonoBehaviour
{

   [SerializeField]private int i;

    public Sprite x2;
    public Sprite x3;
    public Sprite x4;
    Button btn;
    int score;

    public bool offline;

    void Awake()
    {

        btn = GetComponent<Button>();


        PlayerPrefs.SetInt("ShowX", PlayerPrefs.GetInt("ShowX") + 1);

        score = PlayerPrefs.GetInt("ShowX");

        btn.onClick.AddListener(ShowAdToX2);

        // Counter cycle: 1, 3, 5, 7 and 9 give x2; 2, 6, 8 and 10 give x3; 4 gives x4. Any other
        // value, e.g. 11, resets the counter to 0 and shows x2.
        if (score == 1 || score == 3 || score == 5 || score == 7 || score == 9)
        {
            GetComponent<Image>().sprite = x2;
        }else if (score == 2 || score == 6 || score == 8 || score == 10)
        {
            GetComponent<Image>().sprite = x3;
        }else if(score == 4)
        {
            GetComponent<Image>().sprite = x4;
        }else
        { 

            PlayerPrefs.SetInt("ShowX", 0);
            GetComponent<Image>().sprite = x2;
        }

    }

    private void Update()
    {
        // The button is clickable only while AdsMaster reports a reward ready.
        if (garlavio.ad.AdsMaster.HasReward())
        {
            btn.interactable = true;
        }
        else
        {
            btn.interactable = false;
        }

    }

    public void ShowAdToX2()
    {

        garlavio.ad.AdsMaster.ShowReward((bool success) =>
        {
            


            if (success)
            {

                if (score == 1 || score == 3 || score == 5 || score == 7 || score == 9 )
                {
                    // Success advances the counter again, on top of the Awake increment.
                    PlayerPrefs.SetInt("ShowX", PlayerPrefs.GetInt("ShowX") + 1);

                    // Base coins are 100 divided by the rank with integer division, e.g. rank 3
                    // gives 33; currentRank must not be zero.
                    int i = 100 / GameUIController.instance.currentRank;


                    // x2 adds one base and shows double, e.g. 33 added and 66 shown.
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + i);
                    GameUIController.instance.EndScreen.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = (i * 2).ToString();
                }
                else if (score == 4)
                {
                    // x4 resets the counter, adds three bases and shows four, e.g. 99 added and
                    // 132 shown.
                    PlayerPrefs.SetInt("ShowX", 0);

                    int i = 100 / GameUIController.instance.currentRank;


                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + i * 3);
                    GameUIController.instance.EndScreen.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = (i * 4).ToString();
                }
                else if(score == 2 || score == 6 || score == 8 || score == 10)
                {
                    PlayerPrefs.SetInt("ShowX", PlayerPrefs.GetInt("ShowX") + 1);

                    int i = 100 / GameUIController.instance.currentRank;


                    // x3 adds two bases and shows three.
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + i*2);
                    GameUIController.instance.EndScreen.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = (i * 3).ToString();
                }
                else
                {
                   
                    // Any other counter value pays like x2.
                    PlayerPrefs.SetInt("ShowX", PlayerPrefs.GetInt("ShowX") + 1);

                    int i = 100 / GameUIController.instance.currentRank;


                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + i);
                    GameUIController.instance.EndScreen.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = (i * 2).ToString();
                }
                gameObject.SetActive(false);
            }

        });
    }

}

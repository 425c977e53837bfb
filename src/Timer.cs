/*
 * Counts a round down on a UI Text. When time runs out, the master client advances the stored
 * level number and tells every client to load that level.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : Photon.MonoBehaviour
{
   
    private Text timer;
    public   float timeRound = 60;

    void Start()
    {
        timer = GetComponent<Text>();
    }

    
    void Update()
    {

        // Minutes and seconds, the seconds padded to two digits, e.g. 65.4 shows "1:05".
        timer.text = ((int)(timeRound / 60)).ToString() + ":" + ((int)(timeRound%60)).ToString("00");

        if (timeRound > 0)
        {
            timeRound -= Time.deltaTime;
        }

        if (PhotonNetwork.isMasterClient && timeRound <= 0)
        {

            // Levels cycle from 1 to 6: a stored value below 6 goes up by one, and anything else
            // wraps to 1, e.g. 6 becomes 1.
            if (PlayerPrefs.GetInt("numberLevel") < 6)
            {
                PlayerPrefs.SetInt("numberLevel", PlayerPrefs.GetInt("numberLevel") + 1);
            }
            else
            {
                PlayerPrefs.SetInt("numberLevel", 1);
            }

            // This RPC is sent on each master frame while the time is at or below zero.
            photonView.RPC("EndRound", PhotonTargets.All, PlayerPrefs.GetInt("numberLevel"));
        }
        
    }

    [PunRPC]
    void EndRound(int numberLevel)
    {
        // Every client stores and loads the master's level, e.g. 3 gives MP_Level3.
        PlayerPrefs.SetInt("numberLevel", numberLevel);
        PhotonNetwork.LoadLevel("MP_Level" + PlayerPrefs.GetInt("numberLevel"));
    }

}

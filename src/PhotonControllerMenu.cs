/*
 * Shows the saved nickname in the menu; UpdateNickname sets it on the Photon player and saves it
 * to PlayerPrefs.
 */
using UnityEngine;
using Photon;
using UnityEngine.UI;

public class PhotonControllerMenu : Photon.MonoBehaviour
{
    [SerializeField]
    private Text nickname;
    // Start is called before the first frame update
    void Start()
    {
        nickname.text = PlayerPrefs.GetString("Nickname", "NICKNAME") ;

    }

    public void UpdateNickname(string name)
    {
        PhotonNetwork.player.NickName = name;
        PlayerPrefs.SetString("Nickname", name);
        Debug.Log("UPDATE_NICKNAME:" + name);
    }
}

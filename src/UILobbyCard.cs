/*
 * Shows one player's entry in the lobby: nickname, skin image and a ready marker colored green
 * when ready and red otherwise. The player allowed to change readiness gets a clickable ready
 * button, others a static image; clicks are forwarded to the lobby singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILobbyCard : MonoBehaviour {

    [Header("UI")]
    [SerializeField] private Text nickName;
    [SerializeField] private Image skinImage;
    [SerializeField] private GameObject readyButton;
    [SerializeField] private GameObject readyImage;

    public void SetData(string nickName,bool ready, int skin, bool allowMakeReady, bool activedPlayer) {
        // The skin image is hidden when activedPlayer is false.
        skinImage.gameObject.SetActive(activedPlayer);
        if(allowMakeReady) {
            readyButton.SetActive(true);
            readyImage.SetActive(false);

            if(ready) {
                readyButton.GetComponent<Image>().color=Color.green;
            }
            else {
                readyButton.GetComponent<Image>().color=Color.red;
            }
        }
        else {
            readyButton.SetActive(false);
            readyImage.SetActive(true);

            if(ready) {
                readyImage.GetComponent<Image>().color=Color.green;
            }
            else {
                readyImage.GetComponent<Image>().color=Color.red;
            }
        }

        this.nickName.text=nickName;
    }

    public void SetReadyState() {
        MPLobby.instance.SetReadyState();
    }
}

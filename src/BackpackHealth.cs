/*
 * Keeps counts of gauze and first-aid kits for the local player and ties them to two UI buttons
 * found by tag. Pickups reach it through TakesHeal, which sends an RPC to the owning player so
 * only that client's counts rise. Pressing a button spends one item, heals 25 or 75 through
 * LifeController and locks that button for 10 s. The owner redraws both counts into the buttons'
 * labels every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackpackHealth : Photon.MonoBehaviour {
    /// <summary>
    /// Plain fields, not synchronized; each client keeps its own counts.
    /// </summary>
    int countGauze = 0;
    int countFirstKit = 0;

    //Connection to the backpack button
    bool cooldownGauze;
    bool cooldownFirstKit;
    /// <summary>
    /// Found by tag in Awake so Start can read their children; both tagged objects must exist in
    /// the scene.
    /// </summary>
    GameObject GauzeGO;
    GameObject FirstKitGO;
    Text GauzeTextField;
    Text FirstKitTextField;
    Button GauzeBtn;
    Button FirstKitBtn;

    //Give the gauze to the player
    GameObject currentPlayer;

    void Awake() {
        GauzeGO = GameObject.FindGameObjectWithTag("Gauze");
        FirstKitGO = GameObject.FindGameObjectWithTag("FirstKit");
    }

    void Start() {
        // The count label is taken from the fourth child of each button object.
        GauzeTextField = GauzeGO.transform.GetChild(3).GetComponent<Text>();
        FirstKitTextField = FirstKitGO.transform.GetChild(3).GetComponent<Text>();
        GauzeBtn = GauzeGO.GetComponent<Button>();
        FirstKitBtn = FirstKitGO.GetComponent<Button>();
        GauzeTextField.text = countGauze.ToString();
        FirstKitTextField.text = countFirstKit.ToString();

        // Only a non-bot object becomes currentPlayer, the object the button handlers heal.
        if (PhotonNetwork.player.IsLocal) {
            if (gameObject.tag != "Bot")
                currentPlayer = gameObject;
        }
        // Every instance subscribes to the same shared buttons, so one click reaches them all; the
        // isMine checks in the handlers let only the owner act.
        GauzeBtn.onClick.AddListener(useGauze);
        FirstKitBtn.onClick.AddListener(useFirstKit);
    }

    private void Update() {
        if (photonView.isMine) {
            GauzeTextField.text = countGauze.ToString();
            FirstKitTextField.text = countFirstKit.ToString();
        }
    }

    void useGauze() {
        if (!cooldownGauze && countGauze > 0 && photonView.isMine) {
            GauzeGO.GetComponent<Animator>().Play("Cooldown");
            countGauze--;
            StartCoroutine(IcooldownGauze());
            // Heals 25 and credits the local player's ID.
            currentPlayer.GetComponent<LifeController>().Heal(25, PhotonNetwork.player.ID);
            GauzeTextField.text = countGauze.ToString();
            FirstKitTextField.text = countFirstKit.ToString();
        }
    }

    System.Collections.IEnumerator IcooldownGauze() {
        cooldownGauze = true;
        // Locks the gauze button for 10 s, independently of how long the "Cooldown" animation
        // plays.
        yield return new WaitForSeconds(10);
        cooldownGauze = false;
        yield return null;
    }

    System.Collections.IEnumerator IcooldownFirstKit() {
        cooldownFirstKit = true;
        yield return new WaitForSeconds(10);
        cooldownFirstKit = false;
        yield return null;
    }

    void useFirstKit() {
        if (!cooldownFirstKit && countFirstKit > 0 && photonView.isMine) {
            FirstKitGO.GetComponent<Animator>().Play("Cooldown");
            countFirstKit--;
            StartCoroutine(IcooldownFirstKit());
            currentPlayer.GetComponent<LifeController>().Heal(75, PhotonNetwork.player.ID);
            GauzeTextField.text = countGauze.ToString();
            FirstKitTextField.text = countFirstKit.ToString();
        }
    }

    /// <summary>
    /// Adds directly on this client, unlike TakesHeal.
    /// </summary>
    public void AddGauze() {
        countGauze += 1;
        GauzeTextField.text = countGauze.ToString();
        FirstKitTextField.text = countFirstKit.ToString();
    }

    public void AddFirstKit() {
        countFirstKit += 1;
        GauzeTextField.text = countGauze.ToString();
        FirstKitTextField.text = countFirstKit.ToString();
    }

    public void TakesHeal(int[] data, PhotonPlayer player) {
        // Sent only to the given player, so only that client's counts rise.
        photonView.RPC("RPCTakesHeal", player, data);
    }

    [PunRPC]
    private void RPCTakesHeal(int[] data) {
        Debug.Log("HULE NE RABOTAET!");
        // Any value other than 1 counts as gauze.
        if (data[0] == 1) {
            countFirstKit += 1;
        } else {
            countGauze += 1;
        }
            Debug.Log("HULE NE RABOTAET X2!");
    }
}

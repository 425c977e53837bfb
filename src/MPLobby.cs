/*
 * Runs the multiplayer lobby. Each player's ready flag travels as a Photon custom property, and an
 * RPC makes every client redraw four lobby cards from the room's player list. The master client
 * redraws on its own Awake and on each join or leave. It starts the game once four players are
 * ready or on an explicit StartGame call. Starting plays a transition, then a buffered RPC loads
 * the first multiplayer level on all clients.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MPLobby : Photon.MonoBehaviour
{
    public UILobbyCard[] card;
    public static MPLobby instance;
    [SerializeField] Animator transition;

    /// <summary>
    /// Local copy of this player's Ready property, flipped by SetReadyState.
    /// </summary>
    bool ready;
    void Awake()
    {
        instance = this;
        PhotonNetwork.player.NickName = PlayerPrefs.GetString("Nickname", "nickname");
        if (PhotonNetwork.isMasterClient)
            RPCUpdateCard();
    }

    public void SetReadyState()
    {
         ready=!ready;
         ExitGames.Client.Photon.Hashtable h1 = new ExitGames.Client.Photon.Hashtable();
         h1["Ready"] = ready;
         PhotonNetwork.player.SetCustomProperties(h1);
         photonView.RPC("RPCUpdateCard",PhotonTargets.All);
    }
    
    [PunRPC]
    public void RPCUpdateCard()
    {
        Debug.Log("UpdateCards");
        // All four cards are reset to placeholders first, so cards of players who left are
        // cleared.
        for (int i = 0; i < 4; i++)
        {
            card[i].SetData("Nickname", false, 0, false, false);
        }

        int playerReady = 0;
        int i1 = 0;
        foreach (var player in PhotonNetwork.playerList)
        {
            if (player == PhotonNetwork.player)
            {
                 // The cast expects every player to have Ready set; MainMenu.Start sets it to
                 // false.
                 card[i1].SetData(player.NickName,(bool)player.CustomProperties["Ready"],0,true,true);
            }
            else
            {
                 card[i1].SetData(player.NickName,(bool)player.CustomProperties["Ready"],0,false,true);
            }

            if ((bool) player.CustomProperties["Ready"])
            {
                playerReady++;
            }
            i1++;
        }

        if (PhotonNetwork.isMasterClient)
        {
            if (playerReady>=4)
            {
                StartCoroutine(IStartGame());
            }
        }
    }

    public void StartGame()
    {
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.room.IsOpen = false;
            PhotonNetwork.room.IsVisible = false;
            StartCoroutine(IStartGame());
        }
    }

    [PunRPC]
    public void RPCStartGame()
    {
        PlayerPrefs.SetInt("numberLevel", 1);
        // With numberLevel set to 1, this loads MP_Level1.
        PhotonNetwork.LoadLevel("MP_Level" + PlayerPrefs.GetInt("numberLevel"));
    }
    public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        if (PhotonNetwork.isMasterClient)
        {
            photonView.RPC("RPCUpdateCard",PhotonTargets.AllBuffered);
        }
    }
    public void OnPhotonPlayerDisconnected(PhotonPlayer newPlayer)
    {
        if (PhotonNetwork.isMasterClient)
        {
            photonView.RPC("RPCUpdateCard",PhotonTargets.AllBuffered);
        }
    }
    IEnumerator IStartGame()
    {
        transition.Play("TransitionIn");
        yield return new WaitForSeconds(.5f);
        // Loads only if the animator is still in TransitionIn half a second later.
        if (transition.GetCurrentAnimatorStateInfo(0).IsName("TransitionIn"))
        {
            photonView.RPC("RPCStartGame",PhotonTargets.AllBuffered);
        }
    }
}

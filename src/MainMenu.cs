/*
 * Drives the start menu. It connects to Photon, and on reaching the master server it gives the
 * player a random user id and tries to join a random room tagged with this game. A failed join
 * creates a new four-player room with the same tag, and a successful join loads the MPLobby scene
 * for everyone. Separately, three seconds after Start a single-player level is loaded, unless the
 * room-creation path has already stopped all coroutines. Each scene change plays the TransitionIn
 * animation and waits half a second before acting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine.UI;
using garlavio.ad;

public class MainMenu : Photon.MonoBehaviour
{
    [SerializeField]
    Animator transition;

    // Start is called before the first frame update
    void Start()
    {
        AdsMaster.ShowBanner();
        //Connection
        ExitGames.Client.Photon.Hashtable h1 = new ExitGames.Client.Photon.Hashtable();
        // Ready starts false so the lobby's bool cast of this property has a value.
        h1["Ready"] = false;
        PhotonNetwork.player.SetCustomProperties(h1);
        PhotonNetwork.ConnectUsingSettings("0.1");
        StartCoroutine(ISinglePlay());
    }

    

    private void OnJoinedLobby()
    {
    }
    
    public void QuickMatch()
    {
        StartCoroutine(IQuickMatch());
    }

    IEnumerator IQuickMatch()
    {
        Hashtable customRoomProperties = new Hashtable() {{"game", "counter_stickman"}};
        // Matches only rooms whose game property equals counter_stickman; 0 accepts any player
        // limit.
        PhotonNetwork.JoinRandomRoom(customRoomProperties, 0);
        yield return null;
    }

    public void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        transition.Play("TransitionIn");
        StartCoroutine(IChangeScreenR());
    }
    private void OnJoinedRoom()
    {
        transition.Play("TransitionIn");
        StartCoroutine(IChangeScreenM());
    }
    
    private void OnConnectedToMaster()
    {
        PhotonNetwork.AuthValues=new AuthenticationValues();
        // Random.Range with ints excludes the upper bound, giving 0 to 9999.
        PhotonNetwork.AuthValues.UserId=Random.Range(0, 10000)+string.Empty;
        QuickMatch();
    }

    IEnumerator ISinglePlay()
    {
        yield return new WaitForSeconds(3);
        transition.Play("TransitionIn");
        StartCoroutine(IChangeScreenS());
    }

    IEnumerator IChangeScreenS()
    {
        yield return new WaitForSeconds(.5f);
        if (transition.GetCurrentAnimatorStateInfo(0).IsName("TransitionIn"))
        {
            // A range of 1 to 10.99, truncated, gives Level1 to Level10; for example 7.6 becomes
            // Level7.
            SceneManager.LoadScene("Level" + (int) Random.Range(1f, 10.99f));
        }
    }

    IEnumerator IChangeScreenM()
    {
        yield return new WaitForSeconds(.5f);
        if (transition.GetCurrentAnimatorStateInfo(0).IsName("TransitionIn"))
        {
            PhotonNetwork.LoadLevel("MPLobby");
        }
    }
    
    IEnumerator IChangeScreenR()
    {
        yield return new WaitForSeconds(.5f);
        if (transition.GetCurrentAnimatorStateInfo(0).IsName("TransitionIn"))
        {
            RoomOptions roomOptions = new RoomOptions()
            {
                IsOpen = true,
                IsVisible = true,
                MaxPlayers = 4,
                PublishUserId=true,
                CustomRoomPropertiesForLobby = new[] { "game"}
            };
            roomOptions.CustomRoomProperties = new Hashtable() {{"game", "counter_stickman"}};
            TypedLobby typedLobby = new TypedLobby();
            transition.Play("TransitionIn");
            PhotonNetwork.CreateRoom("Room"+Random.Range(0,100000), roomOptions, typedLobby);
            // Stops the pending single-player load from ISinglePlay.
            StopAllCoroutines();
        }
    }
    
}

/*
 * Tests of the online menu flow, run by building menu objects in the test scene, stepping the
 * engine a number of frames and then reading the active scene and the Photon room. The quick-match
 * tests cover three cases: creating a four-player room tagged with the game name, joining only a
 * matching open room with space, and falling back to a solo level when the server is offline. The
 * lobby tests build four UILobbyCard objects and an MPLobby through Lobby. They then drive joins,
 * leaves, ready toggles and StartGame, and check the card texts, the colours and the loaded scene.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OnlineMenuTests : TestScene
{
    /// <summary>
    /// Builds the MainMenu inactive and wires its transition Animator first, so the field is
    /// already set when Awake or OnEnable runs on activation.
    /// </summary>
    private static void Search()
    {
        GameObject go = Inactive("MainMenu");
        Engine.Set(go.AddComponent<MainMenu>(), "transition", Add<Animator>("Transition"));
        go.SetActive(true);
    }

    [Fact]
    public void QuickMatchCreatesGameRoomForFourAndLoadsLobby()
    {
        Search();
        // The test server has no rooms here, so the search is expected to end by creating a room
        // and moving to the lobby within 60 frames.
        Engine.Run(60);

        Assert.Equal("MPLobby", SceneManager.GetActiveScene().name);
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.Equal(4, PhotonNetwork.room.MaxPlayers);
        // The game name is stored as a custom room property, and the join test filters rooms on
        // that same key.
        Assert.Equal("counter_stickman", PhotonNetwork.room.CustomProperties["game"]);
        Assert.Equal(false, PhotonNetwork.player.CustomProperties["Ready"]);
        Assert.NotNull(PhotonNetwork.AuthValues.UserId);
    }

    [Fact]
    public void QuickMatchJoinsOnlyAnOpenNotFullRoomOfThisGame()
    {
        // Makes room options tagged with a game name and lists that tag for the lobby, the same
        // way the created room is tagged.
        RoomOptions Options(string game, byte max)
        {
            return new RoomOptions { MaxPlayers = max, CustomRoomProperties = new Hashtable { { "game", game } }, CustomRoomPropertiesForLobby = new[] { "game" } };
        }
        // Each of the first three rooms fails one rule: wrong game, a cap of one player, or
        // closed. Only Match passes all of them.
        PhotonServer.AddRoom("Other", Options("other_game", 4));
        PhotonServer.AddRoom("Full", Options("counter_stickman", 1));
        PhotonServer.AddRoom("Closed", Options("counter_stickman", 4)).IsOpen = false;
        PhotonServer.AddRoom("Match", Options("counter_stickman", 4));

        Search();
        Engine.Run(40);

        Assert.Equal("Match", PhotonNetwork.room.Name);
        Assert.False(PhotonNetwork.isMasterClient);
        // Player ID 2 shows that this client joined an existing room; a client that creates a room
        // is ID 1 and the master.
        Assert.Equal(2, PhotonNetwork.player.ID);
        Assert.Equal("MPLobby", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WithNoServerAnsweringARandomSoloLevelLoadsAfterThreeSeconds()
    {
        PhotonServer.Online = false;
        Search();
        // At the 0.02 s step implied by Click in SceneryTests, 140 frames is 2.8 s, so the test
        // scene is still active. The next 40 frames bring the total to 3.6 s, past the wait.
        Engine.Run(140);
        Assert.Equal("Test", SceneManager.GetActiveScene().name);

        Engine.Run(40);
        string level = SceneManager.GetActiveScene().name;
        Assert.StartsWith("Level", level);
        // Substring(5) drops the five letters of "Level", so "Level7" gives 7, which must lie in
        // 1..10.
        Assert.InRange(int.Parse(level.Substring(5)), 1, 10);
        Assert.Null(PhotonNetwork.room);
    }

    /// <summary>
    /// Per-slot UI handles, indexed 0..3, which Lobby fills and the tests read after the lobby
    /// redraws.
    /// </summary>
    private UILobbyCard[] cards;
    private Text[] names;
    private GameObject[] readyButtons;
    private GameObject[] readyImages;

    /// <summary>
    /// Builds a four-card lobby with the local player marked not ready and nicknamed Me. Every
    /// field is wired while the objects are inactive, and the lobby gets a PhotonView before
    /// MPLobby is added.
    /// </summary>
    private MPLobby Lobby()
    {
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "Ready", false } });
        PlayerPrefs.SetString("Nickname", "Me");
        cards = new UILobbyCard[4];
        names = new Text[4];
        readyButtons = new GameObject[4];
        readyImages = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject card = Inactive("Card" + i);
            cards[i] = card.AddComponent<UILobbyCard>();
            // Each assignment also stores the component in its array, so the test can inspect it
            // later.
            Engine.Set(cards[i], "nickName", names[i] = Add<Text>("Name"));
            Engine.Set(cards[i], "skinImage", Add<Image>("Skin"));
            Engine.Set(cards[i], "readyButton", readyButtons[i] = new GameObject("ReadyButton", typeof(Image)));
            Engine.Set(cards[i], "readyImage", readyImages[i] = new GameObject("ReadyImage", typeof(Image)));
            card.SetActive(true);
        }
        GameObject go = Inactive("Lobby");
        go.AddComponent<PhotonView>();
        MPLobby lobby = go.AddComponent<MPLobby>();
        lobby.card = cards;
        Engine.Set(lobby, "transition", Add<Animator>("Transition"));
        go.SetActive(true);
        return lobby;
    }

    [Fact]
    public void LobbyShowsPlayersAndFourReadyPlayersStartTheGame()
    {
        JoinRoom();
        Lobby();
        Assert.Equal("Me", names[0].text);
        Assert.True(readyButtons[0].activeSelf);
        // On the own card, red marks not ready; green marks ready.
        Assert.Equal(Color.red, readyButtons[0].GetComponent<Image>().color);

        for (int i = 1; i < 4; i++)
        {
            // Three remote players join already ready and fill slots 1 to 3.
            PhotonServer.Join("Bob" + i, new Hashtable { { "Ready", true } });
        }
        Engine.Run(2);
        Assert.Equal("Bob3", names[3].text);
        Assert.True(readyImages[3].activeSelf);
        Assert.Equal(Color.green, readyImages[3].GetComponent<Image>().color);

        // Toggling the local card makes all four players ready, which is expected to load
        // MP_Level1 and set numberLevel to 1.
        cards[0].SetReadyState();
        Assert.Equal(Color.green, readyButtons[0].GetComponent<Image>().color);
        Engine.Run(30);
        Assert.Equal("MP_Level1", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("numberLevel"));
    }

    [Fact]
    public void LobbyRedrawsWhenAPlayerLeavesAndWaitsForFourReady()
    {
        JoinRoom();
        Lobby();
        PhotonPlayer bob = PhotonServer.Join("Bob", new Hashtable { { "Ready", true } });
        Engine.Run(2);
        Assert.Equal("Bob", names[1].text);
        // A join is expected to trigger an RPCUpdateCard call.
        Assert.Contains(PhotonServer.Sent, rpc => rpc.Method == "RPCUpdateCard");

        cards[0].SetReadyState();
        Engine.Run(30);
        // Only two of four players are ready, so the scene stays unchanged.
        Assert.Equal("Test", SceneManager.GetActiveScene().name);

        PhotonServer.Leave(bob);
        Engine.Run(2);
        // After Bob leaves, slot 1 falls back to the placeholder text Nickname and a red not-ready
        // image.
        Assert.Equal("Nickname", names[1].text);
        Assert.Equal(Color.red, readyImages[1].GetComponent<Image>().color);
    }

    [Fact]
    public void MasterStartGameClosesRoomAndLoadsFirstLevel()
    {
        JoinRoom();
        MPLobby lobby = Lobby();

        // StartGame closes and hides the room immediately, before the scene load completes.
        lobby.StartGame();
        Assert.False(PhotonNetwork.room.IsOpen);
        Assert.False(PhotonNetwork.room.IsVisible);
        Engine.Run(30);
        Assert.Equal("MP_Level1", SceneManager.GetActiveScene().name);
    }
}

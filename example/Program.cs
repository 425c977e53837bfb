// The start: plays the host's part. It builds the main menu, clicks Play, builds each scene as it loads
// (MainMenuSearch, then MPLobby) and prints what each screen shows.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// BuildLobby fills this when MPLobby loads, and the end of Main reads it. It stays null if
    /// that scene never loads within the run.
    /// </summary>
    private static UILobbyCard[] cards;
    /// <summary>
    /// cardNames[i] is the Text given to cards[i] as its nickName, so the two arrays share indices.
    /// </summary>
    private static Text[] cardNames;

    public static void Main()
    {
        // The handler is registered before anything loads, so each later scene gets its objects
        // built as soon as it arrives.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("== Scene: " + scene.name);
            // Any other scene name is only printed.
            if (scene.name == "MainMenuSearch")
            {
                // Only the transition Animator is supplied to MainMenu here.
                GameObject search = Inactive("MainMenu");
                Engine.Set(search.AddComponent<MainMenu>(), "transition", new GameObject("Transition").AddComponent<Animator>());
                search.SetActive(true);
            }
            else if (scene.name == "MPLobby")
            {
                BuildLobby();
            }
        };

        // The first scene is built by hand rather than loaded through SceneManager, so the handler
        // never sees it and its name is printed here.
        Console.WriteLine("== Scene: MainMenu");
        // BuildMenu returns the Play button and gives back the five Texts the controller writes
        // to, so they can be read once Engine.Run has let it work.
        Button play = BuildMenu(out Text kills, out Text hits, out Text deaths, out Text exp, out Text rank);
        Engine.Run(2);
        Console.WriteLine("Kills " + kills.text + ", hits " + hits.text + ", deaths " + deaths.text);
        Console.WriteLine("Exp " + exp.text + ", rank " + rank.text);

        // This invokes the onClick listeners directly, as a tap would, with no pointer input
        // involved.
        play.onClick.Invoke();
        Engine.Run(150);

        // cards is still null if MPLobby did not load during Engine.Run(150); in that case no card
        // lines are printed.
        if (cards != null)
        {
            for (int i = 0; i < cards.Length; i++)
            {
                // Output numbers the cards from 1, so cards[0] prints as Lobby card 1.
                Console.WriteLine("Lobby card " + (i + 1) + ": " + cardNames[i].text);
            }
        }
    }

    /// <summary>
    /// Builds the main menu by hand: a MenuController on an inactive Menu object, handed every UI
    /// reference it takes, and then a separate nickname object.
    /// </summary>
    private static Button BuildMenu(out Text kills, out Text hits, out Text deaths, out Text exp, out Text rank)
    {
        GameObject menu = Inactive("Menu");
        MenuController controller = menu.AddComponent<MenuController>();
        Button play = new GameObject("Play").AddComponent<Button>();
        kills = new GameObject("Kills").AddComponent<Text>();
        hits = new GameObject("Hits").AddComponent<Text>();
        deaths = new GameObject("Deaths").AddComponent<Text>();
        exp = new GameObject("ExpText").AddComponent<Text>();
        rank = new GameObject("Rank").AddComponent<Text>();
        Engine.Set(controller, "btnPlay", play);
        Engine.Set(controller, "expLine", new GameObject("ExpLine").AddComponent<Image>());
        Engine.Set(controller, "expText", exp);
        Engine.Set(controller, "ranksText", rank);
        // RankImg is created with a RectTransform, unlike the other UI objects here.
        Engine.Set(controller, "rankImg", new GameObject("RankImg", typeof(RectTransform)).AddComponent<Image>());
        Engine.Set(controller, "transition", new GameObject("Transition").AddComponent<Animator>());
        Engine.Set(controller, "killerCount", kills);
        Engine.Set(controller, "hitCount", hits);
        Engine.Set(controller, "deathCount", deaths);
        Engine.Set(controller, "switchImg", new[] { new Sprite(), new Sprite() });
        Engine.Set(controller, "btnSwitch", new GameObject("Switch").AddComponent<Image>());
        // The ten sprites are named Rank0 to Rank9, so a sprite's name shows which index of
        // RanksImg was chosen.
        Sprite[] ranks = new Sprite[10];
        for (int i = 0; i < ranks.Length; i++)
        {
            ranks[i] = new Sprite { name = "Rank" + i };
        }
        Engine.Set(controller, "RanksImg", ranks);

        GameObject nickname = Inactive("Nickname");
        Engine.Set(nickname.AddComponent<PhotonControllerMenu>(), "nickname", nickname.AddComponent<Text>());
        // Both objects wake only now, after all their references are set, with Menu first and
        // Nickname second.
        menu.SetActive(true);
        nickname.SetActive(true);
        // This is called after activation, so the PhotonControllerMenu has already woken.
        nickname.GetComponent<PhotonControllerMenu>().UpdateNickname("Stickman");
        return play;
    }

    /// <summary>
    /// Builds MPLobby: four cards, each given its references and activated, and then the Lobby
    /// object that receives them.
    /// </summary>
    private static void BuildLobby()
    {
        // The static arrays are replaced each time MPLobby loads.
        cards = new UILobbyCard[4];
        cardNames = new Text[4];
        for (int i = 0; i < cards.Length; i++)
        {
            GameObject card = Inactive("Card" + i);
            cards[i] = card.AddComponent<UILobbyCard>();
            cardNames[i] = new GameObject("NickName").AddComponent<Text>();
            Engine.Set(cards[i], "nickName", cardNames[i]);
            Engine.Set(cards[i], "skinImage", new GameObject("Skin").AddComponent<Image>());
            // readyButton and readyImage are GameObjects carrying an Image, not Image components
            // like skinImage.
            Engine.Set(cards[i], "readyButton", new GameObject("ReadyButton", typeof(Image)));
            Engine.Set(cards[i], "readyImage", new GameObject("ReadyImage", typeof(Image)));
            card.SetActive(true);
        }
        // The cards are already active by the time the lobby wakes.
        GameObject lobby = Inactive("Lobby");
        // The view keeps viewID and ownerId at 0, so it counts as a scene object and isMine holds
        // only while this client is master.
        lobby.AddComponent<PhotonView>();
        MPLobby controller = lobby.AddComponent<MPLobby>();
        // card is a public field and is set directly; the other references go through Engine.Set.
        controller.card = cards;
        Engine.Set(controller, "transition", new GameObject("Transition").AddComponent<Animator>());
        lobby.SetActive(true);
    }

    // Built inactive, so serialized fields are filled before Awake, as a scene file does.
    private static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}

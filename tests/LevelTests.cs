/*
 * Covers the room-wide game loop: the master's item spawner, the round timer and level rotation,
 * the bot AI's targeting, movement and shooting, and a remote copy applying a bot's streamed
 * state. Master tests call JoinRoom. The others first join a room made with PhotonServer.AddRoom,
 * so this client is not master. Components' private fields are filled through Engine.Set, and time
 * moves only by Engine.Run frames.
 */
using ExitGames.Client.Photon;
using Pathfinding;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : TestScene
{
    private static Transform[] SpawnPoints()
    {
        // Makes five spawn points at x = 0, 10, 20, 30 and 40. Each is a RectTransform 8 wide and
        // 1 high, so its rect is (-4, -0.5, 8, 1) around the point.
        Transform[] points = new Transform[5];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new GameObject("Point" + i, typeof(RectTransform)).transform;
            points[i].position = new Vector3(i * 10, 0, 0);
            Engine.Set(points[i], "m_SizeDelta", new Vector2(8, 1));
        }
        return points;
    }

    private static void Items(string suffix, params string[] paths)
    {
        foreach (string path in paths)
        {
            GameObject item = Level.Node("Item", null, "Item");
            item.AddComponent<PhotonView>();
            Engine.AddResource(path + suffix, item);
        }
    }

    private static string[] ItemPaths(int first)
    {
        string[] paths = new string[12];
        for (int i = 0; i < 10; i++)
        {
            paths[i] = "SpriteWeapon/" + (first + i);
        }
        paths[10] = "BackpackHealth/1";
        paths[11] = "BackpackHealth/2";
        return paths;
    }

    [Fact]
    public void MasterSpawnsAnItemNearASpawnPointEveryTenSeconds()
    {
        Items("", ItemPaths(1));
        // Joining someone else's room leaves this client a non-master, and two frames spawn
        // nothing.
        PhotonServer.AddRoom("Theirs", new RoomOptions { MaxPlayers = 4 });
        PhotonNetwork.ConnectUsingSettings("0.1");
        Engine.Run(1);
        PhotonNetwork.JoinRandomRoom(null, 0);
        Engine.Run(1);
        GameObject spawner = Inactive("Spawner");
        Engine.Set(spawner.AddComponent<SpawnerItem>(), "pointToSpawn", SpawnPoints());
        spawner.SetActive(true);
        Engine.Run(2);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Item"));

        PhotonNetwork.Disconnect();
        JoinRoom();
        Engine.Run(1);
        GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
        Assert.Single(items);
        float x = items[0].transform.position.x;
        // The item lies within 2 of a spawn point's x. For x = 21.5, Round(2.15) = 2 picks the
        // point at 20, and the gap is 1.5.
        Assert.InRange(Mathf.Abs(x - 10 * (float)System.Math.Round(x / 10)), 0f, 2f);
        // There is one item for the next 499 frames and a second after two more, which matches the
        // ten-second spawn interval at 0.02 s a frame.
        Engine.Run(499);
        Assert.Single(GameObject.FindGameObjectsWithTag("Item"));
        Engine.Run(2);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Item").Length);
    }

    private static Timer Timer(float time)
    {
        GameObject go = Level.Node("Timer");
        go.AddComponent<PhotonView>();
        go.AddComponent<Text>();
        Timer timer = go.AddComponent<Timer>();
        timer.timeRound = time;
        Engine.Run(1);
        return timer;
    }

    [Fact]
    public void RoundTimerCountsDownAndAtZeroMasterLoadsNextLevel()
    {
        JoinRoom();
        PhotonServer.Join("Other", new Hashtable());
        PlayerPrefs.SetInt("numberLevel", 2);
        Timer timer = Timer(65.4f);
        Engine.Run(1);
        // 65.4 s less two frames is still 65 whole seconds, shown as minutes and two-digit
        // seconds: 1:05.
        Assert.Equal("1:05", timer.GetComponent<Text>().text);

        // 0.01 s runs out within the next two frames. The master then raises numberLevel 2 → 3,
        // loads MP_Level3 and sends EndRound with 3.
        timer.timeRound = 0.01f;
        Engine.Run(2);
        Assert.Equal("MP_Level3", SceneManager.GetActiveScene().name);
        Assert.Equal(3, PlayerPrefs.GetInt("numberLevel"));
        Assert.Contains(PhotonServer.Sent, rpc => rpc.Method == "EndRound" && (int)rpc.Args[0] == 3);
    }

    [Fact]
    public void AfterTheSixthLevelTheRoundGoesBackToTheFirst()
    {
        JoinRoom();
        // Level 6 wraps round, so the next scene is MP_Level1.
        PlayerPrefs.SetInt("numberLevel", 6);
        Timer(0);
        Engine.Run(1);
        Assert.Equal("MP_Level1", SceneManager.GetActiveScene().name);
    }

    private static GameObject Bot(Vector3 position)
    {
        // The bot's only weapon is an inactive gun with 5 bullets, firing every 0.5 s and marked
        // as a bot weapon. AIController is the observed component, so SerializeView writes its
        // state.
        GameObject bot = Level.Node("Bot", null, "Bot");
        bot.SetActive(false);
        bot.transform.position = position;
        PhotonView view = bot.AddComponent<PhotonView>();
        bot.AddComponent<Rigidbody2D>();
        bot.AddComponent<Animator>();
        bot.AddComponent<Seeker>();
        bot.AddComponent<AIDestinationSetter>();
        GameObject gun = Level.Node("Gun", bot);
        gun.AddComponent<Collider2D>();
        Automatic automatic = gun.AddComponent<Automatic>();
        automatic.bullets = 5;
        automatic.bot = true;
        automatic.shootingSpeed = 0.5f;
        automatic.shootingPos = gun.transform;
        Engine.Set(automatic, "player", bot.transform);
        gun.SetActive(false);
        Level.Node("Body", bot);
        Level.Node("LegR", bot);
        bot.AddComponent<WeaponManager>().weapons = new[] { gun };
        AIController ai = bot.AddComponent<AIController>();
        ai.leftHand = Level.Node("LeftHand", bot);
        ai.rightHand = Level.Node("RightHand", bot);
        view.ObservedComponents.Add(ai);
        bot.SetActive(true);
        return bot;
    }

    [Fact]
    public void BotPicksATargetChasesItAlongThePathAndShootsInRange()
    {
        JoinRoom();
        Level.Build(0);
        GameObject player = Level.Player();
        player.transform.position = new Vector3(-20, 0, 0);
        GameObject near = Level.Node("Near", null, "PlayerTarget");
        near.transform.position = new Vector3(0, 200, 0);
        GameObject bot = Bot(Vector3.zero);
        AIController ai = bot.GetComponent<AIController>();
        // A fixed seed makes the random first choice of target the same on every run. The chosen
        // target is also handed to AIDestinationSetter.
        Random.InitState(1);
        Engine.Run(1);
        Assert.NotNull(ai.currentTarget);
        Assert.Same(ai.currentTarget, bot.GetComponent<AIDestinationSetter>().target);

        ai.currentTarget = player.transform;
        bot.GetComponent<AIDestinationSetter>().target = player.transform;
        Engine.Run(1);
        // The target lies at x = -20, left of the bot at the origin, so the bot faces left (scale
        // x -1) and moves with a negative x velocity.
        Assert.Equal(-1f, bot.transform.localScale.x);
        Assert.True(bot.GetComponent<Rigidbody2D>().velocity.x < 0);
        PhotonStream stream = new PhotonStream(true, null);
        bot.GetComponent<PhotonView>().SerializeView(stream, new PhotonMessageInfo());
        // In AIController's stream, the int after position and rotation is 2 here. The remote test
        // below writes 4 in the same slot.
        Assert.Equal(2, stream.ToArray()[2]);

        player.transform.position = new Vector3(-5, 3, 0);
        ai.currentTarget = player.transform;
        Engine.Run(1);
        // Seen from near the origin, the player at (-5, 3) is about atan(3/5) ≈ 31° above the
        // horizontal, inside the 20–40° window the left hand is checked against.
        Assert.InRange(ai.leftHand.transform.localEulerAngles.z, 20f, 40f);
        Engine.Run(1);
        Assert.Equal(0f, bot.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(bot.transform.position.y > 0);
        Engine.Run(260);
        // Over 260 frames the gun fires. Bot bullets carry ID 0 rather than a player's ID.
        Assert.True(Level.Bullets() > 0);
        Assert.Equal(0, Object.FindObjectsOfType<Bullet>()[0].ID);

        near.transform.position = bot.transform.position + new Vector3(1, 0, 0);
        // With lastFifSec set, the next frame picks the target again and takes near, now one unit
        // away, over the player.
        ai.lastFifSec = true;
        Engine.Run(1);
        Assert.Same(near.transform, ai.currentTarget);
        Assert.Same(near.transform, bot.GetComponent<AIDestinationSetter>().target);
    }

    [Fact]
    public void RemoteBotCopyTakesTheStreamedState()
    {
        PhotonServer.AddRoom("Theirs", new RoomOptions { MaxPlayers = 4 });
        PhotonNetwork.ConnectUsingSettings("0.1");
        Engine.Run(1);
        PhotonNetwork.JoinRandomRoom(null, 0);
        Engine.Run(1);
        GameObject bot = Bot(Vector3.zero);
        PhotonStream stream = new PhotonStream(true, null);
        // The stream order is position, rotation, the int state, scale x, then the left and right
        // hand euler angles.
        foreach (object value in new object[] { new Vector3(2, 1, 0), Quaternion.identity, 4, -1f, new Vector3(0, 0, 30), new Vector3(0, 0, 40) })
        {
            stream.SendNext(value);
        }
        bot.GetComponent<PhotonView>().DeserializeView(new PhotonStream(false, stream.ToArray()), new PhotonMessageInfo());
        Engine.Run(10);
        Assert.Equal(2f, bot.transform.position.x, 3);
        Assert.Equal(-1f, bot.transform.localScale.x);
        Assert.Equal(40f, bot.GetComponent<AIController>().rightHand.transform.localEulerAngles.z, 3);
    }
}

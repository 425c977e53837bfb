/*
 * Checks melee and bullet damage, deaths, kill counting and healing items. Each test joins a room
 * as master through JoinRoom, builds objects with Level and the helpers below, and steps frames
 * with Engine.Run. The engine detects no contacts, so Hit and the pickup test send
 * OnCollisionEnter2D or OnTriggerEnter2D straight to the receiving object after at least one frame
 * has run. Results are read from LifeController fields, PlayerPrefs, the Level UI texts,
 * GameUIController.instance and the RPCs recorded in PhotonServer.Sent.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : TestScene
{
    // A bot run by the master: a scene object with a life and a body part.
    private static GameObject Bot()
    {
        // The bot stays inactive until its life, death effect and chart parts are attached, so its
        // components wake with all of them in place. The spine carries its only Collider2D, so the
        // spine is the part the punches hit.
        GameObject bot = Level.Node("Bot", null, "Bot");
        bot.SetActive(false);
        bot.AddComponent<PhotonView>();
        bot.AddComponent<LifeController>().deathEff = Level.Node("DeathEffect");
        ChartParts chart = bot.AddComponent<ChartParts>();
        chart.head = Level.Node("Head", bot);
        chart.head.AddComponent<SpriteRenderer>();
        chart.spine = Level.Node("Spine", bot);
        chart.spine.AddComponent<SpriteRenderer>();
        chart.spine.AddComponent<Collider2D>();
        bot.SetActive(true);
        return bot;
    }

    private static void Hit(GameObject target, GameObject other)
    {
        // Wraps other's Collider2D in a Collision2D and delivers it to target as a collision. If
        // other has no Collider2D, the Collision2D holds null.
        target.SendMessage("OnCollisionEnter2D", new Collision2D(other.GetComponent<Collider2D>()));
    }

    private static void Drops()
    {
        // Registers the resources SpriteWeapon/1 to SpriteWeapon/10, each a Drop-tagged object
        // with a PhotonView. The death test expects exactly one Drop to be found afterwards.
        for (int i = 1; i <= 10; i++)
        {
            GameObject drop = Level.Node("Drop", null, "Drop");
            drop.AddComponent<PhotonView>();
            Engine.AddResource("SpriteWeapon/" + i, drop);
        }
    }

    [Fact]
    public void BareHandedFirePunchesAndThePunchDamagesTheOwner()
    {
        JoinRoom();
        Level.Build();
        GameObject player = Level.Player();
        GameObject bot = Bot();
        Engine.Run(1);

        Engine.SetAxis("Shoot", 1);
        Engine.Run(1);
        Assert.Equal(1f, player.GetComponent<Animator>().GetLayerWeight(1));
        Assert.Equal(1f, player.GetComponent<WeaponManager>().syncPunch);

        Hit(player.GetComponent<WeaponManager>().weapons[0], bot.GetComponent<ChartParts>().spine);
        LifeController life = bot.GetComponent<LifeController>();
        // The punch comes off armour first, leaving the bot at 90 armour, and records the local
        // player as the damager.
        Assert.Equal(90, life.armor);
        Assert.Equal(PhotonNetwork.player.ID, life.currentDamager);
        Engine.Run(3);
        Assert.NotEqual(Color.white, bot.GetComponent<ChartParts>().head.GetComponent<SpriteRenderer>().color);

        GameObject wall = Level.Node("Wall");
        wall.AddComponent<Collider2D>();
        Assert.DoesNotContain("Exception", Logged(() => Hit(player.GetComponent<WeaponManager>().weapons[0], wall)));
    }

    [Fact]
    public void BulletHitsTakeArmourFirstThenHealthAndDeathHidesDropsAndRanks()
    {
        JoinRoom();
        Level.Build();
        Drops();
        GameObject player = Level.Player();
        // Child 1 is Body, because Level.Player adds Hand, Body, LegR and LegL in that order. The
        // collider and BodyPart make Body the part the bullet hits.
        GameObject part = player.transform.GetChild(1).gameObject;
        part.AddComponent<Collider2D>();
        part.AddComponent<BodyPart>();
        GameObject bullet = Level.Node("Bullet", null, "Bullet");
        bullet.AddComponent<Collider2D>();
        bullet.AddComponent<Bullet>().ID = 2;
        Engine.Run(1);
        LifeController life = player.GetComponent<LifeController>();
        life.armor = 3;

        // A 5-damage hit against 3 armour: the armour absorbs 3 and drops to 0, and the other 2 go
        // to health, 100 → 98. The second hit meets no armour and takes the full 5, 98 → 93.
        Hit(part, bullet);
        Assert.Equal(0, life.armor);
        Assert.Equal(98, life.health);
        Assert.Equal(2, life.currentDamager);
        Hit(part, bullet);
        Assert.Equal(93, life.health);

        // The rival, owned by a second player, holds 2 kills and the local player has none, so
        // after the death the local player ranks 2.
        PhotonPlayer other = PhotonServer.Join("Other", new Hashtable());
        GameObject rival = Level.Player(ownerId: other.ID);
        rival.GetComponent<LifeController>().kill = 2;
        life.health = 5;
        life.armor = 0;
        // The killing bullet carries the victim's own ID, so the death adds nothing to KillCount.
        bullet.GetComponent<Bullet>().ID = PhotonNetwork.player.ID;
        Hit(part, bullet);
        Assert.True(life.isDead);
        Assert.Equal(0, PlayerPrefs.GetInt("KillCount"));
        Assert.False(player.activeSelf);
        Assert.Equal(2, GameUIController.instance.currentRank);
        Assert.Single(GameObject.FindGameObjectsWithTag("Drop"));
        Assert.Contains(PhotonServer.Sent, rpc => rpc.Method == "RPCDeath");
    }

    [Fact]
    public void LavaKillsAndOnlyThePlayersKillOfABotCounts()
    {
        JoinRoom();
        Level.Build();
        Drops();
        GameObject player = Level.Player();
        GameObject bot = Bot();
        GameObject lava = Level.Node("Lava", null, "Lava");
        lava.AddComponent<Collider2D>();
        Engine.Run(1);

        // Lava kills the bot whatever its health. A death the player did not cause leaves
        // KillCount at 0.
        Hit(bot, lava);
        Assert.True(bot.GetComponent<LifeController>().isDead);
        Assert.False(bot.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("KillCount"));

        // A second bot with no armour and 5 health dies to one punch. This kill by the player
        // raises KillCount and the player's kill to 1, which puts the player first.
        GameObject prey = Bot();
        prey.GetComponent<LifeController>().armor = 0;
        prey.GetComponent<LifeController>().health = 5;
        Engine.SetAxis("Shoot", 1);
        Engine.Run(1);
        Hit(player.GetComponent<WeaponManager>().weapons[0], prey.GetComponent<ChartParts>().spine);
        Assert.False(prey.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("KillCount"));
        Assert.Equal(1, player.GetComponent<LifeController>().kill);
        Assert.Equal(1, GameUIController.instance.currentRank);
    }

    private static GameObject HealthPack(bool firstKit)
    {
        GameObject pack = Level.Node("Pack");
        pack.AddComponent<PhotonView>();
        pack.AddComponent<BackPackHealthLogic>().isFirstKit = firstKit;
        return pack;
    }

    [Fact]
    public void PickedUpFirstAidKitIsCountedAndHeals75()
    {
        JoinRoom();
        Level.Build();
        GameObject player = Level.Player();
        GameObject pack = HealthPack(true);
        Engine.Run(1);

        // The pack gets the player's collider as a trigger contact. A frame later the pack is
        // destroyed, which Unity's == null reports as null, and the kit count reads 1.
        pack.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Engine.Run(1);
        Assert.True(pack == null);
        Assert.Equal("1", Level.FirstKitCount.text);

        LifeController life = player.GetComponent<LifeController>();
        life.health = 20;
        GameObject.FindGameObjectWithTag("FirstKit").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(95, life.health);
        Assert.Equal("0", Level.FirstKitCount.text);
    }

    [Fact]
    public void GauzeHeals25OncePerTenSecondCooldown()
    {
        JoinRoom();
        Level.Build();
        GameObject player = Level.Player();
        Engine.Run(1);
        player.GetComponent<BackpackHealth>().AddGauze();
        player.GetComponent<BackpackHealth>().AddGauze();
        LifeController life = player.GetComponent<LifeController>();
        life.health = 20;
        Button gauze = GameObject.FindGameObjectWithTag("Gauze").GetComponent<Button>();

        // Two gauzes: the first click heals 25, 20 → 45. The second click falls inside the
        // cooldown and changes nothing, so the count stays 1.
        gauze.onClick.Invoke();
        gauze.onClick.Invoke();
        Assert.Equal(45, life.health);
        Assert.Equal("1", Level.GauzeCount.text);

        // The cooldown is still running after 499 more frames and is over after 501, which fits
        // ten seconds at 0.02 s a frame. The last gauze then heals 45 → 70.
        Engine.Run(499);
        gauze.onClick.Invoke();
        Assert.Equal(45, life.health);
        Engine.Run(2);
        gauze.onClick.Invoke();
        Assert.Equal(70, life.health);
        Assert.Equal("0", Level.GauzeCount.text);
    }
}

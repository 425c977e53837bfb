/*
 * Drives single-player play frame by frame with Engine.Run and simulated axes, then checks
 * movement, animator states, weapon slots, damage, spawns, teleports and sprite frames. Each test
 * builds its objects through Level helpers. Private fields are filled with Engine.Set on inactive
 * objects, which are then activated. Trigger and collision events are sent straight with
 * SendMessage rather than through physics contact. The Pickup and Touch helpers each run one
 * frame, so a new or picked-up object has settled before the next assertion reads it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoloTests : TestScene
{
    [Fact]
    public void SoloPlayerMovesFacesAimsAndJumps()
    {
        // Ten frames at Horizontal -1 must carry the player past x -0.3 and mirror it by setting
        // scale x to -1.
        Level.Build();
        GameObject player = Level.Player(false);
        MoveControllerSolo moving = player.GetComponent<MoveControllerSolo>();
        Engine.SetAxis("Horizontal", -1);
        Engine.Run(10);
        Assert.True(player.transform.position.x < -0.3f);
        Assert.Equal(-1f, player.transform.localScale.x);

        Engine.SetAxis("Horizontal", 0);
        Engine.SetAxis("Jump", 1);
        // Two frames of Jump must give an upward velocity.
        Engine.Run(2);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y > 0);

        Engine.SetAxis("Jump", 0);
        // Weapon 1 is picked up and sixty frames run before the sit checks.
        Touch(Pickup(1), player);
        Engine.Run(60);
        Animator animator = player.GetComponent<Animator>();
        // Sit toggles: the first press must reach SitIdle, and the second must leave it, ending in
        // Idle.
        for (int press = 0; press < 2; press++)
        {
            Engine.SetAxis("Sit", 1);
            Engine.Run(1);
            Engine.SetAxis("Sit", 0);
            Engine.Run(30);
            Assert.Equal(press == 0, animator.GetCurrentAnimatorStateInfo(0).IsName("SitIdle"));
        }
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        Engine.SetAxis("Horizontal", -1);
        Engine.Run(1);
        // One frame of left input, with a weapon held, must give velocity x of -2 to three
        // decimals.
        Assert.Equal(-2f, player.GetComponent<Rigidbody2D>().velocity.x, 3);
        Engine.SetAxis("Horizontal", 0);

        // With the Joystick pref at 1 and shoot axes (1, 0.5) while facing left, the left hand
        // must sit at z -22.5 and the third child must be mirrored to scale x -1.
        PlayerPrefs.SetInt("Joystick", 1);
        Engine.SetAxis("HorizontalShoot", 1);
        Engine.SetAxis("VerticalShoot", 0.5f);
        Engine.Run(1);
        Assert.Equal(-22.5f, moving.leftHand.transform.localEulerAngles.z, 3);
        Assert.Equal(-1f, player.transform.GetChild(2).localScale.x);
    }

    /// <summary>
    /// Names the node after the number and gives WeaponSpawnSolo that number. The one-frame run
    /// lets its start-up code execute before the pickup is used.
    /// </summary>
    private static GameObject Pickup(int number)
    {
        GameObject pickup = Level.Node("Pickup" + number);
        pickup.AddComponent<WeaponSpawnSolo>().number = number;
        Engine.Run(1);
        return pickup;
    }

    /// <summary>
    /// Hands the player's collider to the pickup's trigger handler. The frame afterwards lets
    /// deferred destruction finish, so callers can test the pickup against null.
    /// </summary>
    private static void Touch(GameObject pickup, GameObject player)
    {
        pickup.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Engine.Run(1);
    }

    [Fact]
    public void SoloPickupArmsACellEachShotFiresOnceAndEmptyMagazineDrops()
    {
        Level.Build();
        // The magazine holds two bullets and the shooting speed is 0.09.
        GameObject player = Level.Player(false, bullets: 2, shootingSpeed: 0.09f);
        WeaponManagerSolo manager = player.GetComponent<WeaponManagerSolo>();
        GameObject pickup = Pickup(1);
        Touch(pickup, player);
        // Unity's == reports a destroyed object as null, so this proves the pickup was consumed.
        Assert.True(pickup == null);
        Assert.Equal(1, manager.selectWeapon);
        Assert.True(Level.Cell(1).isLocked);

        Touch(Pickup(2), player);
        // Clicking cell 1 after a second pickup must keep weapon 1 selected.
        Level.Cell(1).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, manager.selectWeapon);

        // The first Shoot frame fires one bullet and sets HitCount to 1. Ten more frames fire the
        // second, emptying the magazine, so selection drops to slot 0 and cell 1 unlocks.
        Engine.SetAxis("Shoot", 1);
        Engine.Run(1);
        Assert.Equal(1, Level.Bullets());
        Assert.Equal(1, PlayerPrefs.GetInt("HitCount"));
        Engine.Run(10);
        Assert.Equal(2, Level.Bullets());
        Assert.Equal(0, manager.selectWeapon);
        Assert.False(Level.Cell(1).isLocked);
    }

    [Fact]
    public void SoloFullBackpackReplacesTheSelectedCell()
    {
        // A one-cell backpack is full after the first pickup, which isNoteSlot must report.
        Level.Build(1);
        GameObject player = Level.Player(false);
        WeaponManagerSolo manager = player.GetComponent<WeaponManagerSolo>();
        Touch(Pickup(1), player);
        Assert.True(manager.isNoteSlot);

        // A second pickup with a full backpack must leave weapon 1 selected. Leaving its trigger
        // must disable the Replace button.
        GameObject second = Pickup(2);
        Touch(second, player);
        Assert.Equal(1, manager.selectWeapon);
        second.SendMessage("OnTriggerExit2D", player.GetComponent<Collider2D>());
        Assert.False(Level.Replace.interactable);

        // Re-entering the trigger and clicking Replace must swap the selected cell to weapon 2 and
        // destroy the pickup.
        Touch(second, player);
        Level.Replace.onClick.Invoke();
        Engine.Run(1);
        Assert.Equal(2, manager.selectWeapon);
        Assert.True(second == null);
    }

    [Fact]
    public void SoloPunchDamagesArmourThenHealthAndKills()
    {
        Level.Build();
        GameObject player = Level.Player(false);
        GameObject enemy = Level.Player(false, "Bot");
        ChartParts chart = enemy.AddComponent<ChartParts>();
        // Head and spine point to the same child, so whichever part is looked up, the hit lands on
        // that child.
        chart.head = enemy.transform.GetChild(1).gameObject;
        chart.spine = chart.head;
        GameObject part = enemy.transform.GetChild(1).gameObject;
        part.AddComponent<Collider2D>();
        LifeControllerSolo life = enemy.GetComponent<LifeControllerSolo>();
        // The first punch must use up the 5 armour and leave health at 95. The second, with no
        // armour, must take health from 95 to 85.
        life.armor = 5;
        Engine.SetAxis("Shoot", 1);
        Engine.Run(1);
        // The Shoot frame comes first, and the fist is read from weapons[0] only after it.
        GameObject fist = player.GetComponent<WeaponManagerSolo>().weapons[0];

        fist.SendMessage("OnCollisionEnter2D", new Collision2D(part.GetComponent<Collider2D>()));
        Assert.Equal(0, life.armor);
        Assert.Equal(95, life.health);
        fist.SendMessage("OnCollisionEnter2D", new Collision2D(part.GetComponent<Collider2D>()));
        Assert.Equal(85, life.health);
        GameObject wall = Level.Node("Wall");
        wall.AddComponent<Collider2D>();
        // A collider without a life component must be hit without logging an exception.
        Assert.DoesNotContain("Exception", Logged(() => fist.SendMessage("OnCollisionEnter2D", new Collision2D(wall.GetComponent<Collider2D>()))));

        // With health at 10, one punch must kill the enemy and deactivate it.
        life.health = 10;
        fist.SendMessage("OnCollisionEnter2D", new Collision2D(part.GetComponent<Collider2D>()));
        Assert.True(life.isDead);
        Assert.False(enemy.activeSelf);
    }

    [Fact]
    public void SoloSpawnerDropsAnItemEveryTenSeconds()
    {
        // Resources are registered under the item paths with tag Item, so spawned copies can be
        // counted by tag.
        for (int i = 11; i <= 20; i++)
        {
            Engine.AddResource("SpriteWeapon/S/" + i, Level.Node("Item", null, "Item"));
        }
        Engine.AddResource("BackpackHealth/1S", Level.Node("Item", null, "Item"));
        Engine.AddResource("BackpackHealth/2S", Level.Node("Item", null, "Item"));
        // Created inactive so pointToSpawn is set before Awake.
        GameObject spawner = Inactive("Spawner");
        Transform[] points = new Transform[5];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new GameObject("Point", typeof(RectTransform)).transform;
        }
        Engine.Set(spawner.AddComponent<SpawnerItemSolo>(), "pointToSpawn", points);
        spawner.SetActive(true);

        // One item must exist after the first frame, and exactly two after 501 more.
        Engine.Run(1);
        Assert.Single(GameObject.FindGameObjectsWithTag("Item"));
        Engine.Run(501);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Item").Length);
    }

    [Fact]
    public void TeleportMovesToTheOtherPointThenCoolsDownFourSeconds()
    {
        GameObject teleport = Inactive("Teleport");
        TeleportController controller = teleport.AddComponent<TeleportController>();
        GameObject a = Level.Node("A", teleport), b = Level.Node("B", teleport);
        a.AddComponent<TeleportPoint>();
        b.AddComponent<TeleportPoint>();
        b.transform.position = new Vector3(10, 5, 0);
        Engine.Set(controller, "pointT", new[] { a.transform, b.transform });
        teleport.SetActive(true);
        GameObject traveller = Level.Node("Traveller");
        traveller.AddComponent<Collider2D>();
        Engine.Run(1);

        // Entering A must move the traveller to B's position. Entering B straight away must leave
        // it there.
        a.SendMessage("OnTriggerEnter2D", traveller.GetComponent<Collider2D>());
        Assert.Equal(new Vector3(10, 5, 0), traveller.transform.position);
        b.SendMessage("OnTriggerEnter2D", traveller.GetComponent<Collider2D>());
        Assert.Equal(new Vector3(10, 5, 0), traveller.transform.position);

        // After 201 frames, entering B must send the traveller back to A at the origin.
        Engine.Run(201);
        b.SendMessage("OnTriggerEnter2D", traveller.GetComponent<Collider2D>());
        Assert.Equal(Vector3.zero, traveller.transform.position);
    }

    [Fact]
    public void SpriteAnimationsCycleFramesAndAimTheHands()
    {
        Sprite[] frames = new Sprite[28];
        for (int i = 0; i < frames.Length; i++)
        {
            frames[i] = new Sprite();
        }
        GameObject rotation = Inactive("Rotation");
        SpriteRenderer rotating = rotation.AddComponent<SpriteRenderer>();
        Engine.Set(rotation.AddComponent<AnimationRotation>(), "frames", frames);
        GameObject flash = Inactive("Flash");
        SpriteRenderer flashing = flash.AddComponent<SpriteRenderer>();
        Engine.Set(flash.AddComponent<Lightining>(), "sprites", new[] { frames[0], frames[1], frames[2] });
        AutomatRotater rotater = Add<AutomatRotater>("Rotater");
        rotater.leftHand = Level.Node("Left");
        rotater.rightHand = Level.Node("Right");
        rotation.SetActive(true);
        flash.SetActive(true);
        Engine.SetAxis("Vertical", 1);

        // After one frame, rotation must show frame 1, the flash frame 0, and Vertical 1 must aim
        // the hands at 45 and 75. Two more frames bring both to frame 2. One more wraps the
        // three-sprite flash to 0, and 51 more return rotation to frame 0.
        Engine.Run(1);
        Assert.Same(frames[1], rotating.sprite);
        Assert.Same(frames[0], flashing.sprite);
        Assert.Equal(45f, rotater.leftHand.transform.localEulerAngles.z);
        Assert.Equal(75f, rotater.rightHand.transform.localEulerAngles.z);
        Engine.Run(2);
        Assert.Same(frames[2], rotating.sprite);
        Assert.Same(frames[2], flashing.sprite);
        Engine.Run(1);
        Assert.Same(frames[0], flashing.sprite);
        Engine.Run(51);
        Assert.Same(frames[0], rotating.sprite);
    }
}

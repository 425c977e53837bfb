/*
 * Assembles the scenes the tests run in, from plain GameObjects and the game's own components.
 * Build makes the controllers, a three-cell backpack, the replace and health buttons and the
 * Weapons/Bullet resource. It keeps the objects tests inspect in static fields, so a test calls
 * Build before using Cell or those fields. Player builds a player while inactive, attaches its
 * parts, its weapons and either the online or the solo components, then activates it so they all
 * wake with every reference set.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a level's common objects: the backpack UI, the health buttons and the player (online or solo).
/// </summary>
public static class Level
{
    public static GameObject Backpack;
    public static Button Replace;
    public static Text GauzeCount, FirstKitCount;

    /// <summary>
    /// The parent is set after the object is created, and the parent setter keeps the world
    /// position, so a new child sits at the world origin. Under a parent at (5,0,0), its
    /// localPosition becomes (-5,0,0).
    /// </summary>
    public static GameObject Node(string name, GameObject parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        return go;
    }

    public static void Build(int cells = 2)
    {
        // The cell count goes into PlayerPrefs under BackpackCell for the backpack components to
        // read. LevelTests builds with 0.
        PlayerPrefs.SetInt("BackpackCell", cells);
        Node("GameController").AddComponent<GameController>();
        Node("GameUI").AddComponent<GameUIController>();
        Backpack = Node("Backpack", null, "BackpackWeapon");
        Backpack.AddComponent<BackpackWeapon>();
        // All three cells are built whatever cells says. Each is locked and inactive, with a
        // hidden Selected marker and two hidden weapon images handed to BackpackWeaponCell's
        // weaponsImage field.
        for (int i = 1; i <= 3; i++)
        {
            GameObject cell = Node(i.ToString(), Backpack);
            cell.AddComponent<Button>();
            GameObject images = Node("Images", cell);
            Node("Selected", cell).SetActive(false);
            GameObject[] weaponImages = { Node("Weapon1", images), Node("Weapon2", images) };
            weaponImages[0].SetActive(false);
            weaponImages[1].SetActive(false);
            BackpackWeaponCell backpackCell = cell.AddComponent<BackpackWeaponCell>();
            backpackCell.isLocked = true;
            Engine.Set(backpackCell, "weaponsImage", weaponImages);
            cell.SetActive(false);
        }
        // The replace button carries the BtnUpdWeapon tag and starts non-interactable.
        Replace = Node("Replace", null, "BtnUpdWeapon").AddComponent<Button>();
        Replace.interactable = false;
        GauzeCount = HealthButton("Gauze");
        FirstKitCount = HealthButton("FirstKit");
        GameObject bullet = Node("Bullet", null, "Bullet");
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<Collider2D>();
        bullet.AddComponent<Bullet>();
        // The bullet, with its body and collider, is registered as the resource Weapons/Bullet.
        Engine.AddResource("Weapons/Bullet", bullet);
    }

    private static Text HealthButton(string tag)
    {
        // Each health button is tagged with its own name and has three Part children ahead of
        // Count. The Count Text is returned so tests can read the item count.
        GameObject button = Node(tag, null, tag);
        button.AddComponent<Button>();
        button.AddComponent<Animator>();
        for (int i = 0; i < 3; i++)
        {
            Node("Part" + i, button);
        }
        return Node("Count", button).AddComponent<Text>();
    }

    public static BackpackWeaponCell Cell(int number)
    {
        // number is 1-based: Cell(1) is child 0. Cell(0), or any number above 3, throws from the
        // children list.
        return Backpack.transform.GetChild(number - 1).GetComponent<BackpackWeaponCell>();
    }

    public static int Bullets()
    {
        return Object.FindObjectsOfType<Bullet>().Length;
    }

    // Online: PhotonView (owned by ownerId), MovingController, WeaponManager, LifeController, BackpackHealth.
    // Solo: MoveControllerSolo, WeaponManagerSolo, LifeControllerSolo. Weapons: 0 the fist, 1 and 2 guns.
    public static GameObject Player(bool online = true, string tag = "PlayerTarget", int? ownerId = null, int bullets = 30, float shootingSpeed = 0.1f)
    {
        GameObject player = Node("Player", null, tag);
        player.SetActive(false);
        if (online)
        {
            // ownerId defaults to the local player's ID, which makes this the local player. Any
            // other ID gives a copy owned by someone else.
            player.AddComponent<PhotonView>().ownerId = ownerId ?? PhotonNetwork.player.ID;
        }
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        Engine.SetController(player.AddComponent<Animator>(), "State", "Idle", "Walking", "Run", "Jump", "SitIdle", "SitRun", "NoWeaponRun", "NoWeaponIdle");
        GameObject hand = Node("Hand", player);
        // Hand, Body, LegR and LegL become children 0 to 3, and CombatTests takes child 1 as Body.
        Node("Body", player).AddComponent<SpriteRenderer>();
        Node("LegR", player);
        Node("LegL", player);
        GameObject left = Node("LeftHand", hand);
        GameObject right = Node("RightHand", hand);
        GameObject fist = Node("Fist", right);
        fist.AddComponent<Collider2D>();
        fist.AddComponent<HandWeaponController>().offline = !online;
        GameObject[] weapons = { fist, Gun(player, right, 1, bullets, shootingSpeed), Gun(player, right, 2, bullets, shootingSpeed) };
        if (online)
        {
            MovingController moving = player.AddComponent<MovingController>();
            moving.leftHand = left;
            moving.rightHand = right;
            WeaponManager manager = player.AddComponent<WeaponManager>();
            manager.weapons = weapons;
            Engine.Set(manager, "hand", hand);
            player.AddComponent<LifeController>().deathEff = Node("DeathEffect");
            player.AddComponent<BackpackHealth>();
            player.AddComponent<OnAwakePhysicsSettings>();
            Node("Sight", player).AddComponent<OffPricel>();
            // moving and manager are observed in that order, which sets the order of their data in
            // the view's stream.
            player.GetComponent<PhotonView>().ObservedComponents.AddRange(new Component[] { moving, manager });
        }
        else
        {
            MoveControllerSolo moving = player.AddComponent<MoveControllerSolo>();
            moving.leftHand = left;
            moving.rightHand = right;
            WeaponManagerSolo manager = player.AddComponent<WeaponManagerSolo>();
            manager.weapons = weapons;
            Engine.Set(manager, "hand", hand);
            player.AddComponent<LifeControllerSolo>();
        }
        player.SetActive(true);
        return player;
    }

    private static GameObject Gun(GameObject player, GameObject hand, int number, int bullets, float shootingSpeed)
    {
        // Every gun deals 5 damage with bullets at speed 500, fires from its Muzzle child, holds
        // the owning player's transform, and starts inactive.
        GameObject gun = Node("Gun" + number, hand);
        gun.AddComponent<Collider2D>();
        Automatic automatic = gun.AddComponent<Automatic>();
        automatic.bullets = bullets;
        automatic.shootingSpeed = shootingSpeed;
        automatic.bulletSpeed = 500;
        automatic.damage = 5;
        automatic.shootingPos = Node("Muzzle", gun).transform;
        Engine.Set(automatic, "player", player.transform);
        gun.SetActive(false);
        return gun;
    }
}

/*
 * Tests of the online player, built with Level and checked through transforms, the rigidbody and
 * the values the player's PhotonView writes. Streamed serializes a player into a write stream, and
 * the tests compare element 2 of the result against numeric state codes. A remote copy is fed
 * streams taken from the owned player to check that it eases, turns and snaps toward them. Pickup
 * and Touch drive the weapon manager through trigger messages, and the Level cell helpers read and
 * click the backpack cells.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlinePlayerTests : TestScene
{
    /// <summary>
    /// Serializes through the PhotonView the same way a send would, so the array holds the values
    /// in the order the player writes them.
    /// </summary>
    private static object[] Streamed(GameObject player)
    {
        PhotonStream stream = new PhotonStream(true, null);
        player.GetComponent<PhotonView>().SerializeView(stream, new PhotonMessageInfo());
        return stream.ToArray();
    }

    [Fact]
    public void BothControlModesMoveFaceAimCrouchJumpAndSetState()
    {
        JoinRoom();
        Level.Build();
        GameObject player = Level.Player();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();

        Engine.SetAxis("Horizontal", -1);
        Engine.Run(10);
        Assert.True(player.transform.position.x < -0.3f);
        Assert.Equal(-1f, player.transform.localScale.x);
        // Running left is expected to write state code 6.
        Assert.Equal(6, Streamed(player)[2]);

        Engine.SetAxis("Horizontal", 0);
        Engine.SetAxis("Jump", 1);
        Engine.Run(1);
        Engine.SetAxis("Jump", 0);
        Engine.Run(1);
        // One frame of Jump gives an upward speed of 2 and state code 3.
        Assert.Equal(2f, body.velocity.y, 3);
        Assert.Equal(3, Streamed(player)[2]);

        // Sixty frames let the player land before the crouch checks.
        Engine.Run(60);
        // Each Sit press, followed by 30 frames to settle, is expected to move the state to the
        // next code: 4, then 7.
        foreach (int state in new[] { 4, 7 })
        {
            Engine.SetAxis("Sit", 1);
            Engine.Run(1);
            Engine.SetAxis("Sit", 0);
            Engine.Run(30);
            Assert.Equal(state, Streamed(player)[2]);
        }
        Engine.SetAxis("Horizontal", -1);
        Engine.Run(1);
        // After the two Sit presses, left input reaches an x speed of -2 within one frame.
        Assert.Equal(-2f, body.velocity.x, 3);
        Engine.SetAxis("Horizontal", 0);

        // Joystick set to 1 makes aiming read the HorizontalShoot and VerticalShoot axes.
        PlayerPrefs.SetInt("Joystick", 1);
        Engine.SetAxis("HorizontalShoot", 1);
        Engine.SetAxis("VerticalShoot", 0.5f);
        Engine.Run(1);
        // The same aim input of (1, 0.5) gives the two hands different angles, -22.5 and -37.5,
        // and flips child 2 to a scale of -1.
        Assert.Equal(-22.5f, player.GetComponent<MovingController>().leftHand.transform.localEulerAngles.z, 3);
        Assert.Equal(-37.5f, player.GetComponent<MovingController>().rightHand.transform.localEulerAngles.z, 3);
        Assert.Equal(-1f, player.transform.GetChild(2).localScale.x);
    }

    [Fact]
    public void RemoteCopyIsKinematicHidesSightAndEasesTowardStreamedState()
    {
        JoinRoom();
        Level.Build();
        GameObject mine = Level.Player();
        PhotonPlayer other = PhotonServer.Join("Other", new Hashtable());
        // A player owned by another ID acts as the remote copy.
        GameObject copy = Level.Player(ownerId: other.ID);
        Engine.Run(1);
        Assert.False(mine.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(copy.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(mine.transform.GetChild(4).gameObject.activeSelf);
        // Child 4 is shown only on the owned player.
        Assert.False(copy.transform.GetChild(4).gameObject.activeSelf);

        mine.transform.position = new Vector3(2, 0, 0);
        mine.transform.localScale = new Vector3(-1, 1, 1);
        // The copy reads the stream the owned player writes, as it would receive it over the
        // network.
        copy.GetComponent<PhotonView>().DeserializeView(new PhotonStream(false, Streamed(mine)), new PhotonMessageInfo());
        Engine.Run(1);
        // After one frame the copy is between its old x of 0 and the target of 2, so it eases
        // rather than jumps; ten more frames bring it to 2.
        Assert.InRange(copy.transform.position.x, 0.1f, 1.9f);
        Assert.Equal(-1f, copy.transform.localScale.x);
        Engine.Run(10);
        Assert.Equal(2f, copy.transform.position.x, 3);

        Transform hand = copy.GetComponent<MovingController>().leftHand.transform;
        mine.GetComponent<MovingController>().leftHand.transform.localEulerAngles = new Vector3(0, 0, 5);
        copy.GetComponent<PhotonView>().DeserializeView(new PhotonStream(false, Streamed(mine)), new PhotonMessageInfo());
        Engine.Run(10);
        // From 5° to 355° is a 10° step across zero. Staying within 0..5 after one frame means the
        // hand turns the short way instead of sweeping up through 180°.
        mine.GetComponent<MovingController>().leftHand.transform.localEulerAngles = new Vector3(0, 0, 355);
        copy.GetComponent<PhotonView>().DeserializeView(new PhotonStream(false, Streamed(mine)), new PhotonMessageInfo());
        Engine.Run(1);
        Assert.InRange(hand.localEulerAngles.z, 0f, 5f);

        // An 8-unit gap is applied within one frame, so large gaps snap instead of easing.
        mine.transform.position = new Vector3(10, 0, 0);
        copy.GetComponent<PhotonView>().DeserializeView(new PhotonStream(false, Streamed(mine)), new PhotonMessageInfo());
        Engine.Run(1);
        Assert.Equal(10f, copy.transform.position.x, 3);
    }

    /// <summary>
    /// Places a pickup carrying a weapon number and runs a frame, so its start code has run before
    /// it is touched.
    /// </summary>
    private static GameObject Pickup(int number)
    {
        GameObject pickup = Level.Node("Pickup" + number);
        pickup.AddComponent<PhotonView>();
        pickup.AddComponent<WeaponsSpawn>().number = number;
        Engine.Run(1);
        return pickup;
    }

    /// <summary>
    /// Calls the handler directly with the other object's Collider2D, with no physics step
    /// involved.
    /// </summary>
    private static void Touch(GameObject target, GameObject other, string message = "OnTriggerEnter2D")
    {
        target.SendMessage(message, other.GetComponent<Collider2D>());
    }

    [Fact]
    public void PickupArmsFirstFreeCellAndCellButtonSwitchesWeapon()
    {
        JoinRoom();
        Level.Build();
        GameObject player = Level.Player();
        WeaponManager manager = player.GetComponent<WeaponManager>();
        GameObject first = Pickup(1);

        Touch(first, player);
        Engine.Run(1);
        // Unity's overloaded == treats a destroyed object as null, so this checks that the pickup
        // was destroyed.
        Assert.True(first == null);
        Assert.Equal(1, manager.selectWeapon);
        Assert.True(manager.weapons[1].activeSelf);
        Assert.False(manager.weapons[0].activeSelf);
        // Cell 1 is locked and shows its weapon icon at child 0 of child 0.
        Assert.True(Level.Cell(1).isLocked);
        Assert.True(Level.Cell(1).transform.GetChild(0).GetChild(0).gameObject.activeSelf);

        Touch(Pickup(2), player);
        Engine.Run(1);
        Assert.Equal(2, manager.selectWeapon);
        // The second pickup goes to cell 2 and becomes selected; a cell's child 1 marks the
        // selected cell.
        Assert.True(Level.Cell(2).transform.GetChild(1).gameObject.activeSelf);

        // Clicking cell 1 reselects weapon 1 and clears cell 2's selection mark.
        Level.Cell(1).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, manager.selectWeapon);
        Assert.True(manager.weapons[1].activeSelf);
        Assert.False(manager.weapons[2].activeSelf);
        Assert.False(Level.Cell(2).transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void ShootingKeepsTheRateSpendsBulletsAndEmptyMagazineDropsToHand()
    {
        JoinRoom();
        Level.Build();
        GameObject player = Level.Player(bullets: 2, shootingSpeed: 0.09f);
        WeaponManager manager = player.GetComponent<WeaponManager>();
        Touch(Pickup(1), player);
        Engine.Run(1);

        Engine.SetAxis("Shoot", 1);
        // Ten frames are 0.2 s at 0.02 s per frame, enough for both shots at the 0.09 s rate;
        // HitCount counts the shots fired.
        Engine.Run(10);
        Assert.Equal(2, Level.Bullets());
        Assert.Equal(2, PlayerPrefs.GetInt("HitCount"));
        Assert.Equal(1, manager.selectWeapon);

        // With the magazine empty, no more bullets spawn, the player falls back to weapon 0, and
        // cell 1 is unlocked and cleared.
        Engine.Run(5);
        Assert.Equal(2, Level.Bullets());
        Assert.Equal(0, manager.selectWeapon);
        Assert.True(manager.weapons[0].activeSelf);
        Assert.False(Level.Cell(1).isLocked);
        Assert.False(Level.Cell(1).transform.GetChild(0).GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void WithEveryCellFullReplaceButtonSwapsSelectedCell()
    {
        JoinRoom();
        // The backpack has a single cell, so the first pickup fills it and sets isNoteSlot.
        Level.Build(1);
        GameObject player = Level.Player();
        WeaponManager manager = player.GetComponent<WeaponManager>();
        Touch(Pickup(1), player);
        Engine.Run(1);
        Assert.True(manager.isNoteSlot);

        GameObject second = Pickup(2);
        Touch(second, player);
        Engine.Run(1);
        // With no free cell, the second pickup stays in place and only the Replace button becomes
        // usable.
        Assert.True(second != null);
        Assert.Equal(1, manager.selectWeapon);
        Assert.True(Level.Replace.interactable);

        // Replace puts weapon 2 into the selected cell 1 and consumes the pickup.
        Level.Replace.onClick.Invoke();
        Engine.Run(1);
        Assert.Equal(2, manager.selectWeapon);
        Assert.True(Level.Cell(1).transform.GetChild(0).GetChild(1).gameObject.activeSelf);
        Assert.True(second == null);
    }

    [Fact]
    public void BowLookPicksItsArrowAndBulletsVanishOnContact()
    {
        // Seven distinct sprites let the test identify the chosen look by its index.
        Sprite[] looks = new Sprite[7];
        for (int i = 0; i < looks.Length; i++)
        {
            looks[i] = new Sprite();
        }
        GameObject bow = Inactive("Bow");
        SpriteRenderer sprite = bow.AddComponent<SpriteRenderer>();
        bow.AddComponent<Automatic>();
        Engine.Set(bow.AddComponent<BowChanger>(), "SpriteBow", looks);
        GameObject bullet = Level.Node("Bullet");
        bullet.AddComponent<Collider2D>();
        bullet.AddComponent<Bullet>();
        bow.SetActive(true);
        Engine.Run(1);

        // The look is chosen at random, so the test maps whichever index was picked to its
        // expected pref and scale: looks 4 to 6 use a scale of -0.75, the others -1.
        int look = System.Array.IndexOf(looks, sprite.sprite);
        Assert.Equal(new[] { "PI", "PI", "A", "S", "R", "G", "P" }[look], bow.GetComponent<Automatic>().pref);
        Assert.Equal(look > 3 ? -0.75f : -1f, bow.transform.localScale.x);

        // Any contact destroys the bullet.
        bullet.SendMessage("OnCollisionEnter2D", new Collision2D(bow.AddComponent<Collider2D>()));
        Engine.Run(1);
        Assert.True(bullet == null);
    }
}

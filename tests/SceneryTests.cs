/*
 * Tests of scene objects: the camera that follows tagged targets, body-part skins, a bush that
 * turns see-through, dragging, double-click destroy, and a demo that spawns boxes on joining.
 * Level.Node creates tagged objects directly in the scene. The tests call trigger handlers with
 * SendMessage and move the pointer with Engine.SetPointer instead of using physics or real input.
 * Body and Visitor build objects whose owner ID decides whether they count as the local player's.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

public class SceneryTests : TestScene
{
    [Fact]
    public void CameraFollowsTargetsCentreXRayTargetAndRetargets()
    {
        JoinRoom();
        GameObject player = Level.Node("Player", null, "PlayerTarget");
        player.transform.position = new Vector3(4, 2, 0);
        Level.Node("Bot", null, "Bot");
        GameObject go = Level.Node("Camera", null, "MainCamera");
        go.AddComponent<Camera>();
        CameraShare share = go.AddComponent<CameraShare>();
        share.speed = 5;
        share.rotationSpeed = 5;
        // The camera starts rotated 30° and is expected, after 100 frames, to sit over the player
        // at (4, 2) and be level.
        go.transform.rotation = Quaternion.Euler(0, 0, 30);
        Engine.Run(100);
        Assert.Equal(4f, go.transform.position.x, 2);
        Assert.Equal(2f, go.transform.position.y, 2);
        // rotation.z is a quaternion component, which is 0 when there is no rotation about z.
        Assert.Equal(0f, go.transform.rotation.z, 2);

        // In x-ray mode the camera is expected to move to the x-ray target, at an x of 0 and a z
        // of -2.
        share.inXRay = true;
        Engine.Set(share, "xRayTarget", Level.Node("XRay").transform);
        Engine.Run(100);
        Assert.Equal(0f, go.transform.position.x, 2);
        Assert.Equal(-2f, go.transform.position.z, 2);

        share.Retarget();
        // Retarget rebuilds the target list, which comes to three entries in this scene.
        Assert.Equal(3, share.targets.Count);
    }

    /// <summary>
    /// Builds the body inactive so the ten part fields, the sprites and the offline flag are set
    /// before activation. An online body gets a PhotonView owned by the given ID, or by the local
    /// player when none is given.
    /// </summary>
    private static ChartParts Body(string tag, bool offline, Sprite[] sprites, int? ownerId = null)
    {
        GameObject go = Level.Node("Body", null, tag);
        go.SetActive(false);
        if (!offline)
        {
            go.AddComponent<PhotonView>().ownerId = ownerId ?? PhotonNetwork.player.ID;
        }
        ChartParts chart = go.AddComponent<ChartParts>();
        chart.offline = offline;
        chart.sprites = sprites;
        foreach (string part in new[] { "head", "spine", "lefthandupper", "lefthandlower", "righthandupper", "righthandlower",
            "leftlegupper", "leftleglower", "rightlegupper", "rightleglower" })
        {
            GameObject piece = Level.Node(part, go);
            piece.AddComponent<SpriteRenderer>();
            // Fields are set by name, so each string must match a public ChartParts field.
            typeof(ChartParts).GetField(part).SetValue(chart, piece);
        }
        go.SetActive(true);
        return chart;
    }

    private static Sprite Of(GameObject part)
    {
        return part.GetComponent<SpriteRenderer>().sprite;
    }

    [Fact]
    public void ChosenSkinDressesEveryPartAndBotsGetARandomOne()
    {
        // Sixty distinct sprites, read by the test as six per skin, so skin 2 starts at index 12.
        Sprite[] sprites = new Sprite[60];
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i] = new Sprite();
        }
        PlayerPrefs.SetInt("CurrentSkin", 2);
        JoinRoom();
        ChartParts solo = Body("PlayerTarget", true, sprites);
        ChartParts online = Body("PlayerTarget", false, sprites);
        PhotonPlayer other = PhotonServer.Join("Other", new Hashtable());
        ChartParts remote = Body("PlayerTarget", false, sprites, other.ID);
        ChartParts bot = Body("Bot", true, sprites);
        Engine.Run(1);

        // Skin 2 uses indices 12..17 across the listed parts.
        foreach (ChartParts chart in new[] { solo, online })
        {
            Assert.Same(sprites[12], Of(chart.head));
            Assert.Same(sprites[13], Of(chart.spine));
            Assert.Same(sprites[14], Of(chart.righthandlower));
            Assert.Same(sprites[15], Of(chart.lefthandupper));
            Assert.Same(sprites[16], Of(chart.rightleglower));
            Assert.Same(sprites[17], Of(chart.leftlegupper));
        }
        // A remote body shows no sprite until its owner's skin arrives through the stream.
        Assert.Null(Of(remote.head));
        PhotonStream stream = new PhotonStream(true, null);
        // Skin 3 is sent, so its sprites start at index 18.
        stream.SendNext(3);
        // Adding the chart to the observed components makes DeserializeView hand the stream to it.
        remote.photonView.ObservedComponents.Add(remote);
        remote.photonView.DeserializeView(new PhotonStream(false, stream.ToArray()), new PhotonMessageInfo());
        Assert.Same(sprites[18], Of(remote.head));
        Assert.Same(sprites[21], Of(remote.lefthandupper));
        Assert.Same(sprites[23], Of(remote.rightlegupper));
        int skin = System.Array.IndexOf(sprites, Of(bot.head));
        // A bot gets a random skin from the first five: its head index is a multiple of six below
        // 30, and its last sprite is five further on.
        Assert.True(skin % 6 == 0 && skin < 30);
        Assert.Same(sprites[skin + 5], Of(bot.rightlegupper));
    }

    /// <summary>
    /// Makes a player-tagged object with a collider. With an owner ID it gets a PhotonView owned by
    /// that player; without one it has no PhotonView.
    /// </summary>
    private static GameObject Visitor(GameObject parent = null, int? ownerId = null)
    {
        GameObject visitor = Level.Node("Visitor", null, "PlayerTarget");
        visitor.AddComponent<Collider2D>();
        if (ownerId != null)
        {
            visitor.AddComponent<PhotonView>().ownerId = ownerId.Value;
        }
        return visitor;
    }

    [Fact]
    public void BushIsSeeThroughWhileAnOwnPlayerIsInside()
    {
        JoinRoom();
        GameObject bush = Level.Node("Bush");
        bush.AddComponent<SpriteRenderer>();
        bush.AddComponent<BashC>();
        Engine.Run(1);
        SpriteRenderer sprite = bush.GetComponent<SpriteRenderer>();
        PhotonPlayer other = PhotonServer.Join("Other", new Hashtable());
        GameObject theirs = Visitor(ownerId: other.ID);
        GameObject mine = Visitor(ownerId: PhotonNetwork.player.ID);

        // Another player's entry leaves the bush opaque; only the local player's entry makes it
        // half transparent.
        bush.SendMessage("OnTriggerEnter2D", theirs.GetComponent<Collider2D>());
        Assert.Equal(1f, sprite.color.a);
        bush.SendMessage("OnTriggerEnter2D", mine.GetComponent<Collider2D>());
        Assert.Equal(0.5f, sprite.color.a);
        bush.SendMessage("OnTriggerExit2D", mine.GetComponent<Collider2D>());
        Assert.Equal(1f, sprite.color.a);

        // In offline mode any visitor counts, and the bush stays see-through until the last of the
        // two visitors leaves.
        bush.GetComponent<BashC>().offline = true;
        GameObject first = Visitor(), second = Visitor();
        bush.SendMessage("OnTriggerEnter2D", first.GetComponent<Collider2D>());
        bush.SendMessage("OnTriggerEnter2D", second.GetComponent<Collider2D>());
        bush.SendMessage("OnTriggerExit2D", first.GetComponent<Collider2D>());
        Assert.Equal(0.5f, sprite.color.a);
        bush.SendMessage("OnTriggerExit2D", second.GetComponent<Collider2D>());
        Assert.Equal(1f, sprite.color.a);
    }

    [Fact]
    public void DraggingMovesTheOwnedObject()
    {
        JoinRoom();
        GameObject camera = Level.Node("Camera", null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<InputToEvent>();
        GameObject box = Level.Node("Box");
        box.AddComponent<PhotonView>().ownerId = PhotonNetwork.player.ID;
        box.AddComponent<ClickAndDrag>();

        // Holding the pointer and moving it by (100, 50) in screen units drags the box, and screen
        // y is expected to move the box along world z.
        Engine.SetPointer(Vector3.zero, true);
        Engine.Run(2);
        Engine.SetPointer(new Vector3(100, 50, 0), true);
        Engine.Run(50);
        Assert.InRange(box.transform.position.x, 1f, 10f);
        Assert.InRange(box.transform.position.z, 0.5f, 5f);

        // Once the pointer is released, the box stops moving.
        Engine.SetPointer(new Vector3(100, 50, 0), false);
        Engine.Run(2);
        float x = box.transform.position.x;
        Engine.Run(10);
        Assert.Equal(x, box.transform.position.x);
    }

    [Fact]
    public void DoubleClickDestroysTheOwnedObjectButSlowClicksDoNot()
    {
        JoinRoom();
        Level.Node("Main Camera", null, "MainCamera").AddComponent<InputToEvent>();
        GameObject theirs = Level.Node("Their box");
        theirs.transform.position = new Vector3(3, 0, 0);
        theirs.AddComponent<PhotonView>().ownerId = PhotonServer.Join("Other", new Hashtable()).ID;
        GameObject box = Level.Node("Box");
        box.AddComponent<PhotonView>().ownerId = PhotonNetwork.player.ID;
        foreach (GameObject target in new[] { theirs, box })
        {
            target.AddComponent<Collider2D>();
            target.AddComponent<OnDoubleclickDestroy>();
        }
        Engine.Run(20);

        // Two fast clicks on the other player's box leave it in place, because this client does
        // not own it.
        Click(new Vector3(3.2f, 0.3f, 0));
        Click(new Vector3(3.2f, 0.3f, 0));
        Click(new Vector3(0.2f, 0.3f, 0));
        // The click's own 5 frames plus these 15 put 20 frames, or 0.4 s, between the presses on
        // the own box, which is too slow to count as a double click.
        Engine.Run(15);
        Click(new Vector3(0.2f, 0.3f, 0));
        Engine.Run(1);
        Assert.True(theirs != null);
        Assert.True(box != null);

        // This press follows the previous one by 6 frames, or 0.12 s, which counts as a double
        // click and destroys the owned box.
        Click(new Vector3(0.2f, 0.3f, 0));
        Engine.Run(1);
        Assert.True(box == null);
    }

    // Presses and releases the pointer at a world point: 0.1 s from one click to the next.
    private static void Click(Vector3 position)
    {
        Engine.SetPointer(position, true);
        Engine.Run(1);
        Engine.SetPointer(position, false);
        Engine.Run(4);
    }

    [Fact]
    public void MasterStacksSixBoxesOnJoining()
    {
        GameObject prefab = Level.Node("Physics Box", null, "Box");
        prefab.AddComponent<PhotonView>();
        // Registers the prefab so that a load of "Physics Box" by name finds it.
        Engine.AddResource("Physics Box", prefab);
        Level.Node("Demo").AddComponent<Demo2DJumpAndRun>();

        // Joining is expected to make the demo spawn six boxes owned by this client, from (-4.5,
        // 5.5) to (4.5, 3.5).
        JoinRoom();
        GameObject[] boxes = GameObject.FindGameObjectsWithTag("Box");
        Assert.Equal(6, boxes.Length);
        Assert.Contains(boxes, b => b.transform.position.Equals(new Vector3(-4.5f, 5.5f, 0)));
        Assert.Contains(boxes, b => b.transform.position.Equals(new Vector3(4.5f, 3.5f, 0)));
        Assert.All(boxes, b => Assert.True(b.GetComponent<PhotonView>().isMine));
    }
}

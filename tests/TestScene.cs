using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Resets what is static (prefs, Photon, the scene, the input) and builds the common objects.
/// </summary>
public abstract class TestScene
{
    protected TestScene()
    {
        PlayerPrefs.DeleteAll();
        PhotonNetwork.Disconnect();
        PhotonServer.Online = true;
        SceneManager.LoadScene("Test");
        Engine.Run(1);
        foreach (string axis in new[] { "Horizontal", "Vertical", "HorizontalShoot", "VerticalShoot", "Shoot", "Jump", "Sit" })
        {
            Engine.SetAxis(axis, 0);
        }
        Engine.SetKey(KeyCode.Escape, false);
        Engine.SetPointer(Vector3.zero, false);
    }

    // Built inactive, so fields are filled before Awake, as a scene file does.
    protected static GameObject Inactive(string name, GameObject parent = null)
    {
        GameObject go = Node(name, parent);
        go.SetActive(false);
        return go;
    }

    protected static GameObject Node(string name, GameObject parent = null, string tag = "Untagged")
    {
        return Level.Node(name, parent, tag);
    }

    protected static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Node(name, parent).AddComponent<T>();
    }

    // What the engine wrote to the console (its log) while the action ran.
    protected static string Logged(System.Action action)
    {
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        action();
        System.Console.SetOut(console);
        return log.ToString();
    }

    protected static void JoinRoom()
    {
        PhotonNetwork.ConnectUsingSettings("0.1");
        Engine.Run(1);
        PhotonNetwork.CreateRoom("Test", new RoomOptions { MaxPlayers = 4 }, new TypedLobby());
        Engine.Run(1);
    }
}

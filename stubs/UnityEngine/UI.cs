// Stand-in for the Unity engine: UnityEngine.UI (Text, Image, Button, InputField), UnityEngine.Events and UnityEngine.SceneManagement.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        /// <summary>
        /// Unity clamps fillAmount to 0–1; this plain field keeps any value.
        /// </summary>
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public bool interactable = true;
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene active = new Scene { name = string.Empty };

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // At the end of the frame the scene's objects go (not DontDestroyOnLoad ones), then sceneLoaded is raised.
        public static void LoadScene(string sceneName)
        {
            // Any name is accepted here; Unity logs an error and loads nothing for a scene not
            // added to the build settings.
            Engine.sceneToLoad = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        internal static void Loaded(string sceneName)
        {
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}

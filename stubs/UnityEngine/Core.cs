// Stand-in for the Unity engine: Time, Input, Debug, PlayerPrefs, Resources, yield instructions and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        // Each frame is 0.02 s, fixed step included.
        public static float deltaTime { get { return 0.02f; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float fixedUnscaledDeltaTime { get { return 0.02f; } }
        public static float time { get { return frameCount * 0.02f; } }
        internal static float unscaledTime { get { return frameCount * 0.02f; } }
        internal static int frameCount;
    }

    /// <summary>
    /// Only four keys exist here; Unity's KeyCode has every key, with these same values.
    /// </summary>
    public enum KeyCode
    {
        Space = 32,
        A = 97,
        D = 100,
        Escape = 27
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool mouseHeld;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }

        public static float GetAxis(string axisName)
        {
            // An unknown axis reads 0 here, whereas Unity throws an ArgumentException for an axis
            // that is not set up.
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static bool GetMouseButton(int button)
        {
            // Buttons 1 and 2 always read false here, while Unity also reports the right and
            // middle buttons.
            return button == 0 && mouseHeld;
        }

        internal static void Set(KeyCode key, bool down)
        {
            if (down && held.Add(key))
            {
                pressed.Add(key);
            }
            else if (!down && held.Remove(key))
            {
                released.Add(key);
            }
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            released.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }

        // No renderer draws it.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }

    // Kept in memory.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Engine.resources.TryGetValue(path, out Object asset) ? asset : null;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here; in Unity, adding the component also adds the required one.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}

// Stand-in for the Unity engine's player loop. Engine is the host-facing side (not Unity API): it plays frames,
// fills serialized fields as a scene file does, registers Resources and feeds the device's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static string sceneToLoad;

        public static void Run(int frames)
        {
            for (int f = 0; f < frames; f++)
            {
                Time.frameCount++;
                foreach (MonoBehaviour mb in Live().Where(mb => !mb.started).ToList())
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
                foreach (MonoBehaviour mb in Live().ToList())
                {
                    // FixedUpdate runs exactly once per frame here, with no fixed timestep. Unity
                    // may run it zero, one or several times in a frame, depending on the time that
                    // has passed.
                    Call(mb, "FixedUpdate");
                }
                foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                {
                    body.Step();
                }
                foreach (MonoBehaviour mb in Live().ToList())
                {
                    if (IsLive(mb))
                    {
                        Call(mb, "Update");
                    }
                }
                // No LateUpdate pass is made here. Unity calls LateUpdate on every live script
                // after all of the frame's Updates.
                foreach (Animator animator in Object.FindObjectsOfType<Animator>().Where(a => a.states != null))
                {
                    animator.EnterSelectedState();
                }
                foreach (MonoBehaviour mb in Live().ToList())
                {
                    foreach (Coroutine coroutine in mb.coroutines.ToList())
                    {
                        if (mb.coroutines.Contains(coroutine) && Ready(coroutine))
                        {
                            Step(mb, coroutine);
                        }
                    }
                }
                EndOfFrame();
                Input.EndFrame();
            }
        }

        public static void Set(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Members | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        public static void AddResource(string path, Object asset)
        {
            if (asset is GameObject prefab)
            {
                foreach (Transform t in prefab.GetComponentsInChildren<Transform>())
                {
                    sceneObjects.Remove(t.gameObject);
                }
                prefab.isPrefab = true;
            }
            resources[path] = asset;
        }

        // Gives the animator a controller, as a scene does: after each frame's Updates it enters the state
        // that the int parameter's value names (states[0] for 0, and so on).
        public static void SetController(Animator animator, string parameter, params string[] states)
        {
            animator.parameter = parameter;
            animator.states = states;
        }

        public static void SetKey(KeyCode key, bool down)
        {
            Input.Set(key, down);
        }

        public static void SetAxis(string name, float value)
        {
            Input.axes[name] = value;
        }

        public static void SetPointer(Vector3 position, bool pressed)
        {
            Input.mousePosition = position;
            Input.mouseHeld = pressed;
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            return sceneObjects.Where(g => !g.destroyed);
        }

        private static IEnumerable<MonoBehaviour> Live()
        {
            return Object.FindObjectsOfType<MonoBehaviour>().Where(IsLive);
        }

        private static bool IsLive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        internal static void Awake(Component component)
        {
            if (component is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                // No OnEnable follows Awake here. Unity calls OnEnable right after Awake on an
                // enabled script.
                Call(mb, "Awake");
            }
        }

        internal static void Wake(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.GetComponentsInChildren<Component>().ToList())
                {
                    if (c.gameObject.activeInHierarchy)
                    {
                        Awake(c);
                    }
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            for (; type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(Members | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        private static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo method = FindMethod(mb.GetType(), name, 0);
            if (method != null)
            {
                Call(() => method.Invoke(mb, null));
            }
        }

        // An exception in one callback is logged and the frame goes on, as in Unity.
        internal static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        // A yield resumes on a later frame than the one it was made in.
        private static bool Ready(Coroutine coroutine)
        {
            if (coroutine.yieldedAt == Time.frameCount)
            {
                return false;
            }
            switch (coroutine.waitingOn)
            {
                case WaitForSeconds _:
                    return Time.time >= coroutine.resumeAt - 1e-4f;
                case WaitForSecondsRealtime _:
                    return Time.unscaledTime >= coroutine.resumeAt - 1e-4f;
                case Coroutine inner:
                    return !inner.running;
                // Any other yielded value only waits one frame here, including a nested
                // IEnumerator. Unity runs a yielded IEnumerator as a nested coroutine and resumes
                // only once it has finished.
                default:
                    return true;
            }
        }

        internal static void Step(MonoBehaviour mb, Coroutine coroutine)
        {
            bool more = false;
            Call(() => more = coroutine.routine.MoveNext());
            if (!more)
            {
                coroutine.running = false;
                mb.coroutines.Remove(coroutine);
                return;
            }
            coroutine.waitingOn = coroutine.routine.Current;
            coroutine.yieldedAt = Time.frameCount;
            if (coroutine.waitingOn is WaitForSeconds wait)
            {
                coroutine.resumeAt = Time.time + wait.seconds;
            }
            else if (coroutine.waitingOn is WaitForSecondsRealtime real)
            {
                coroutine.resumeAt = Time.unscaledTime + real.seconds;
            }
        }

        // Copies the object, its children and their components' fields, places the copy and wakes it.
        internal static GameObject Copy(GameObject source, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
            {
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Wake(copy);
            return copy;
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.active = false;
            go.tag = source.tag;
            go.layer = source.layer;
            go.components.Clear();
            map[source] = go;
            foreach (Component c in source.components)
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            go.transform.parent = parent;
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, go.transform, map);
            }
            go.active = source.activeSelf;
            return go;
        }

        // Copies what Unity serializes: public and [SerializeField] fields, object references remapped into the copy.
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.GetCustomAttribute<NonSerializedAttribute>() != null || (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null && !(from is Transform)))
                    {
                        continue;
                    }
                    object value = field.GetValue(from);
                    if (value is Object o)
                    {
                        value = map.TryGetValue(o, out Object mapped) ? mapped : o;
                    }
                    else if (value is Array array)
                    {
                        Array clone = (Array)array.Clone();
                        for (int i = 0; i < clone.Length; i++)
                        {
                            if (clone.GetValue(i) is Object item && map.TryGetValue(item, out Object mappedItem))
                            {
                                clone.SetValue(mappedItem, i);
                            }
                        }
                        value = clone;
                    }
                    else if (value is IList list)
                    {
                        IList clone = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list)
                        {
                            clone.Add(item is Object oi && map.TryGetValue(oi, out Object mi) ? mi : item);
                        }
                        value = clone;
                    }
                    else if (value != null && !(value is string) && !value.GetType().IsValueType)
                    {
                        // Instances of other reference types, such as [Serializable] classes, are
                        // not copied here, so the clone keeps whatever its constructor set. Unity
                        // serializes such fields and copies their contents into the clone.
                        continue;
                    }
                    field.SetValue(to, value);
                }
            }
        }

        private static void EndOfFrame()
        {
            foreach (Object obj in destroyQueue.ToList())
            {
                if (obj is GameObject go)
                {
                    foreach (Transform t in go.GetComponentsInChildren<Transform>().ToList())
                    {
                        // Destroyed scripts get no OnDisable or OnDestroy call here. Unity calls
                        // both on a live script before it is removed.
                        t.gameObject.destroyed = true;
                        t.gameObject.components.ForEach(c => c.destroyed = true);
                        sceneObjects.Remove(t.gameObject);
                    }
                    go.transform.parent?.children.Remove(go.transform);
                }
                else if (obj is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            destroyQueue.Clear();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                foreach (GameObject go in sceneObjects.Where(g => g.transform.parent == null && !g.transform.root.gameObject.keepOnLoad).ToList())
                {
                    destroyQueue.Add(go);
                }
                EndOfFrame();
                SceneManager.Loaded(name);
            }
        }
    }
}

// Stand-in of the engine: its loop, which the host drives. It runs frames, coroutines and invokes,
// queued destroys and scene loads, and passes the contacts that the host reports.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs the game's frames for the host: each Frame advances time, starts new behaviours, sends
    /// FixedUpdate and moves bodies, sends Update, steps coroutines and due invokes, sends
    /// LateUpdate, then destroys queued objects and loads a queued scene. Reset, then AddScene and
    /// Boot, must come before any Frame. Unlike Unity, every frame lasts exactly FrameTime of
    /// unscaled time, and FixedUpdate runs once per frame whenever the time scale is above zero,
    /// where Unity varies the frame length and may run FixedUpdate zero or several times in one
    /// frame.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static int frame;
        private static int? sceneToLoad;
        private static bool building;
        internal static double time, unscaledTime;
        internal static Scene activeScene;

        public static bool HasQuit { get; internal set; }
        public static string PrefsFile { get; set; } = Path.Combine(Path.GetTempPath(), "standin-playerprefs.txt");

        /// <summary>
        /// Registers a scene; its build index is its place in the order of registration.
        /// </summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>
        /// A new engine state, as after a restart of the program: saved preferences stay on disk.
        /// </summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList())
            {
                Kill(g);
            }
            coroutines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            scenes.Clear();
            sceneToLoad = null;
            frame = 0;
            time = unscaledTime = 0;
            Time.timeScale = 1f;
            HasQuit = false;
            Input.Held.Clear();
            Input.Axes.Clear();
            Input.EndFrame();
            SceneManager.Clear();
            PlayerPrefs.Forget();
        }

        /// <summary>
        /// Loads the first scene at once, before any frame has run.
        /// </summary>
        public static void Boot(int buildIndex) => Load(buildIndex);

        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            unscaledTime += FrameTime;
            Refresh();
            foreach (var b in Behaviours())
            {
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.Message("Start", null);
                }
            }
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
                {
                    body.Step();
                }
            }
            Send("Update");
            RunCoroutines();
            Send("LateUpdate");
            Input.EndFrame();
            foreach (var obj in toDestroy.ToList())
            {
                Kill(obj);
            }
            toDestroy.Clear();
            if (sceneToLoad.HasValue)
            {
                Load(sceneToLoad.Value);
            }
        }

        /// <summary>
        /// The host's physics: two colliders start or stop touching.
        /// </summary>
        public static void Touch(Collider2D a, Collider2D b) => Contact(a, b, "OnTriggerEnter2D");
        public static void Part(Collider2D a, Collider2D b) => Contact(a, b, "OnTriggerExit2D");

        /// <summary>
        /// Marks a built object as a prefab: it belongs to no scene until it is instantiated.
        /// </summary>
        public static void MakePrefab(GameObject root) => root.prefab = true;

        /// <summary>
        /// Unlike Unity, where OnTriggerEnter2D needs one of the two colliders to be a trigger and
        /// a Rigidbody2D on the pair, any two colliders the host names get the message both ways;
        /// Works only asks that each is enabled, active and not under a Rigidbody2D that is
        /// switched off.
        /// </summary>
        private static void Contact(Collider2D a, Collider2D b, string message)
        {
            if (Works(a) && Works(b))
            {
                a.gameObject.SendMessage(message, b);
                b.gameObject.SendMessage(message, a);
            }
        }

        private static bool Works(Collider2D c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy && c.GetComponentInParent<Rigidbody2D>()?.simulated != false;
        }

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => g.Live).ToList();

        private static List<Behaviour> Behaviours() => LiveObjects().SelectMany(g => g.GetComponents<Behaviour>()).ToList();

        private static void Send(string message)
        {
            foreach (var b in Behaviours())
            {
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.Message(message, null);
                }
            }
        }

        /// <summary>
        /// Wakes behaviours that have become active and sends OnEnable to those newly enabled.
        /// </summary>
        internal static void Refresh()
        {
            if (building)
            {
                return;
            }
            foreach (var b in Behaviours())
            {
                bool on = b.gameObject.activeInHierarchy;
                if (on && !b.awoken)
                {
                    b.awoken = true;
                    b.Message("Awake", null);
                }
                on = on && b.enabled;
                if (on && !b.onEnabled)
                {
                    b.onEnabled = true;
                    b.Message("OnEnable", null);
                }
                else if (!on)
                {
                    b.onEnabled = false;
                }
            }
        }

        internal static void Call(MonoBehaviour b, string name, object value)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                methods[key] = method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // As the engine does, a script's exception is logged and the frame goes on.
                Debug.LogException(e.InnerException);
            }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner))
            {
                c.done = true;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, time + delay));

        // Runs a coroutine up to its next yield; a yielded IEnumerator runs nested at once.
        private static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                int since = frame;
                double until = time + ((yielded as WaitForSeconds)?.seconds ?? 0) - 1e-5;
                c.ready = yielded switch
                {
                    WaitUntil w => () => frame > since && w.predicate(),
                    Coroutine other => () => frame > since && other.done,
                    _ => () => frame > since && time >= until,
                };
                return;
            }
        }

        private static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                }
                if (!c.done && c.ready())
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var call in invokes.Where(i => time >= i.at - 1e-5).ToList())
            {
                invokes.Remove(call);
                if (call.owner != null && call.owner.gameObject.activeInHierarchy)
                {
                    Call(call.owner, call.method, null);
                }
            }
        }

        internal static void QueueDestroy(Object obj) => toDestroy.Add(obj);

        /// <summary>
        /// Destroying here sends no OnDisable or OnDestroy to the components, unlike Unity, which
        /// sends both.
        /// </summary>
        private static void Kill(Object obj)
        {
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToList())
                {
                    Kill(child.gameObject);
                }
                g.components.ForEach(c => c.destroyed = true);
                g.transform.parent = null;
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        internal static void QueueLoad(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0)
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            sceneToLoad = index;
        }

        internal static void QueueLoad(int index) => sceneToLoad = index;

        private static void Load(int index)
        {
            sceneToLoad = null;
            foreach (var root in objects.Where(g => g.transform.parent == null && !g.persistent).ToList())
            {
                Kill(root);
            }
            activeScene = new Scene(scenes[index].name, index);
            building = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                building = false;
            }
            Refresh();
            SceneManager.Loaded(activeScene);
        }

        internal static GameObject Instantiate(GameObject original, Vector3 position)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            foreach (var component in map.Values.OfType<Behaviour>())
            {
                Remap(component, map);
            }
            Refresh();
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        // References that point inside the copied hierarchy are pointed at the copies.
        private static void Remap(Component component, Dictionary<Object, Object> map)
        {
            // Only fields holding one Object or an Object array are remapped, and only on
            // Behaviour components; Unity points every serialized reference in the copy at the
            // copies, those in lists included.
            for (var type = component.GetType(); type != typeof(Behaviour); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    if (value is Object obj && map.TryGetValue(obj, out Object mapped))
                    {
                        field.SetValue(component, mapped);
                    }
                    else if (value is Object[] array)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy[i] is Object item && map.TryGetValue(item, out Object mappedItem))
                            {
                                copy[i] = mappedItem;
                            }
                        }
                        field.SetValue(component, copy);
                    }
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Func<bool> ready;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }
}

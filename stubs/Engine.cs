// Stands in for the Unity engine, which is not rebuilt: its objects, components and the frame loop
// that runs the game's scripts, with only what the scripts, the host in example/ and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Destroying a component changes nothing in this stub, since only GameObjects are removed
        /// at the frame's end; Unity removes the component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroyed.Add(obj);

        /// <summary>
        /// Only a GameObject can be copied here; Unity also takes a component and returns the
        /// copy's matching component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Copy(original as GameObject);

        internal Object Clone() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool destroyed;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Components.Add(transform);
            Engine.Objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken, Started;

        public void Invoke(string methodName, float time) => Engine.Invokes.Add((this, methodName, Time.time + time));

        public static void print(object message) => Engine.Report("print: " + message);
    }

    /// <summary>Position without rotation: a child keeps its place relative to its parent.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void Translate(Vector3 translation) => position += translation;

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        /// <summary>
        /// Looks only at direct children, by exact name; Unity's child lookup also follows a
        /// slash-separated path.
        /// </summary>
        public Transform FindChild(string name) => Children.FirstOrDefault(c => c.gameObject.name == name);

        public void SetParent(Transform newParent)
        {
            var world = position;
            parent?.Children.Remove(this);
            parent = newParent;
            newParent?.Children.Add(this);
            position = world;
        }
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    /// <summary>
    /// The player loop. A frame: Start for every new behaviour, the host's input, FixedUpdate,
    /// Update, the due Invokes, OnTriggerEnter, OnBecameInvisible, then the Destroys and a scene
    /// load asked for in that frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Object> Destroyed = new List<Object>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> Invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(int index, string name, Action setup)> Scenes = new List<(int, string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<GameObject> Unseen = new HashSet<GameObject>();
        static HashSet<(Collider, Collider)> Touching = new HashSet<(Collider, Collider)>();
        static (int index, string name, Action setup)? Pending;

        /// <summary>What the engine hands to the host: sounds, animations, print, scene loads, quit.</summary>
        public static Action<string> Report = Console.WriteLine;
        public static bool HasQuit { get; internal set; }
        public static IEnumerable<GameObject> SceneObjects => Objects;

        public static void AddScene(int index, string name, Action setup) => Scenes.Add((index, name, setup));

        internal static void RequestLoad(Func<(int index, string name, Action setup), bool> match) => Pending = Scenes.First(match);

        /// <summary>Empties the scene and the saved state, as a fresh install does.</summary>
        public static void Reset()
        {
            Objects.Clear(); Destroyed.Clear(); Invokes.Clear(); Scenes.Clear(); Unseen.Clear(); Touching.Clear();
            Pending = null; HasQuit = false; Time.time = 0; Time.timeScale = 1; AudioListener.pause = false;
            PlayerPrefs.DeleteAll(); Input.Reset();
        }

        /// <summary>
        /// Each frame runs FixedUpdate exactly once and advances time by a fixed step; Unity may
        /// run FixedUpdate zero or several times in a frame.
        /// </summary>
        public static void Frame(Action input = null)
        {
            Time.time += Time.deltaTime;
            List<MonoBehaviour> fresh;
            while ((fresh = Live().Where(b => !b.Started).ToList()).Count > 0)
                foreach (var b in fresh) { b.Started = true; Send(b, "Start"); }
            input?.Invoke();
            foreach (var b in Live().Where(b => b.Started).ToList()) Send(b, "FixedUpdate");
            foreach (var b in Live().Where(b => b.Started).ToList()) Send(b, "Update");
            foreach (var call in Invokes.Where(i => i.due <= Time.time).ToList())
            {
                Invokes.Remove(call);
                Send(call.target, call.method);
            }
            Triggers();
            var camera = Camera.main;
            // An object gets OnBecameInvisible the first time it is behind the camera's z, and
            // only once until the scene changes. Unity decides by what the cameras render and
            // sends it again after the object is seen again.
            foreach (var o in Objects.Where(o => camera != null && o.activeInHierarchy && o.transform.position.z < camera.transform.position.z).ToList())
                if (Unseen.Add(o)) SendAll(o, "OnBecameInvisible");
            foreach (var o in Destroyed.OfType<GameObject>().ToList()) Remove(o);
            Destroyed.Clear();
            Input.EndFrame();
            if (Pending is var (index, name, setup))
            {
                Pending = null;
                foreach (var o in Objects) o.destroyed = true;
                Objects.Clear(); Invokes.Clear(); Unseen.Clear(); Touching.Clear();
                Report($"scene: {index} {name}");
                setup();
            }
        }

        static List<MonoBehaviour> Live() => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components.OfType<MonoBehaviour>()).ToList();

        static void Triggers()
        {
            var colliders = Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToList();
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider a, Collider b)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Any two active colliders closer than their summed radii enter each other; no
                    // trigger flag or Rigidbody is needed, unlike in Unity.
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (!Touching.Contains((a, b)) && !Touching.Contains((b, a))) entered.Add((a, b));
                }
            Touching = now;
            foreach (var (a, b) in entered)
            {
                SendAll(a.gameObject, "OnTriggerEnter", b);
                SendAll(b.gameObject, "OnTriggerEnter", a);
            }
        }

        static void SendAll(GameObject o, string method, params object[] args)
        {
            foreach (var b in o.Components.OfType<MonoBehaviour>().ToList()) Send(b, method, args);
        }

        /// <summary>Calls a script's message by name, as the engine does; inactive objects get none.</summary>
        static void Send(MonoBehaviour b, string method, params object[] args)
        {
            if (!b.gameObject.activeInHierarchy) return;
            var key = (b.GetType(), method);
            if (!Methods.TryGetValue(key, out var m))
                Methods[key] = m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(b, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Report($"error: {e.InnerException.GetType().Name} in {b.GetType().Name}.{method}: {e.InnerException.Message}"); }
        }

        /// <summary>Awake for each behaviour of an active hierarchy that has not had it.</summary>
        internal static void Wake(GameObject o)
        {
            if (!o.activeInHierarchy) return;
            foreach (var b in o.Components.OfType<MonoBehaviour>().Where(b => !b.Awoken).ToList())
            {
                b.Awoken = true;
                Send(b, "Awake");
            }
            foreach (var child in o.transform.Children.ToList()) Wake(child.gameObject);
        }

        static void Remove(GameObject o)
        {
            foreach (var child in o.transform.Children.ToList()) Remove(child.gameObject);
            o.transform.SetParent(null);
            o.destroyed = true;
            Objects.Remove(o);
            Invokes.RemoveAll(i => i.target.gameObject == o);
        }

        /// <summary>Instantiate: a copy of the whole hierarchy, references inside it pointed at the copies.</summary>
        internal static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = f.GetValue(c);
                        if (value is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                        if (value is Object[] array)
                        {
                            var items = (Object[])array.Clone();
                            for (int i = 0; i < items.Length; i++)
                                if (items[i] != null && map.TryGetValue(items[i], out var item)) items[i] = item;
                            f.SetValue(c, items);
                        }
                    }
            Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = parent == null ? original.transform.position : original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.Components.Where(c => !(c is Transform)))
            {
                // Every field is copied, private ones too; Unity copies only serialized fields and
                // leaves the rest at their initial values.
                var clone = (Component)c.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b) b.Awoken = b.Started = false;
                copy.Components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in original.transform.Children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }
    }
}

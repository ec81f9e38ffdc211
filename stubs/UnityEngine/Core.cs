// Stand-in for the Unity engine (not rebuilt): objects, components, transforms and the frame loop
// that calls Awake, Start and Update, with only the members that the game and its host call.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every GameObject in one static list, in creation order, which FindObjectOfType,
    /// GameObject.Find and Engine.Step walk. A script gets Awake, found by reflection, when it is
    /// added to an active object or when its object becomes active. Engine.Step then gives Start
    /// once and Update each frame to scripts on active objects, and clears the released key
    /// afterwards. Transforms compose position, scale and a z angle up the parent chain, and
    /// Engine.Clear destroys all objects.
    /// </summary>
    [Flags]
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
    }

    public class Object
    {
        public virtual string name { get; set; }
        public HideFlags hideFlags;
        internal bool destroyed;

        internal virtual bool IsDestroyed => destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsDestroyed, bNull = b is null || b.IsDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        // Copies the object's name, active state and children; components are not copied.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.SetParent(parent, false);
            // Only the local position is copied; Unity's Instantiate also copies rotation and
            // scale.
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Transform child in original.transform.children)
                Instantiate(child.gameObject, copy.transform);
            copy.SetActive(original.activeSelf);
            return copy;
        }

        /// <summary>
        /// Does nothing here; in Unity it keeps the object across scene loads, while Engine.Clear
        /// here destroys it with the rest.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (GameObject go in GameObject.all)
                if (go.activeInHierarchy && go.GetComponent<T>() is T found) return found;
            return null;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        // Scripts of an object that was inactive when they were added wake when it becomes active.
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (activeInHierarchy) Wake();
        }

        void Wake()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.awake) { b.awake = true; b.Send("Awake"); }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Wake();
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy) Wake();
            return c;
        }

        /// <summary>
        /// Matches the whole name only; Unity also accepts a slash-separated path.
        /// </summary>
        public static GameObject Find(string name) => all.Find(go => go.name == name && go.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool IsDestroyed => gameObject.destroyed;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool awake, started;

        public static void print(object message) => Console.WriteLine(message);

        // Calls the script's own Awake, Start or Update, whatever its access.
        internal void Send(string message)
        {
            Type type = GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            try { method?.Invoke(this, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        float _angle; // local rotation about z, in degrees

        float WorldAngle => _angle + (parent == null ? 0 : parent.WorldAngle);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            float angle = WorldAngle;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            // With worldPositionStays, Unity also keeps the world scale; here only the position
            // and the z angle are kept.
            if (!worldPositionStays) return;
            position = world;
            eulerAngles = new Vector3(0, 0, angle);
        }

        public Transform Find(string n) => children.Find(c => c.gameObject.name == n);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, ((WorldAngle % 360) + 360) % 360);
            set => _angle = value.z - (parent == null ? 0 : parent.WorldAngle);
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = Rotate(Vector3.Scale(p, localScale), _angle) + localPosition;
            return parent == null ? q : parent.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = Rotate((parent == null ? p : parent.InverseTransformPoint(p)) - localPosition, -_angle);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad, c = MathF.Cos(r), s = MathF.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    /// <summary>
    /// The host's side of the engine: it runs frames and unloads the scene.
    /// </summary>
    public static class Engine
    {
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (string message in new[] { "Start", "Update" })
                foreach (GameObject go in GameObject.all.ToArray())
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour b && !go.destroyed && go.activeInHierarchy)
                        {
                            if (message == "Update") { if (b.started) b.Send(message); }
                            else if (!b.started) { b.started = true; b.Send(message); }
                        }
            Input.keyUp = null;
        }

        // Destroys every object, as when the program ends; a new scene can then be built.
        public static void Clear()
        {
            foreach (GameObject go in GameObject.all) go.destroyed = true;
            GameObject.all.Clear();
            Time.time = 0;
            Application.isPlaying = true;
        }
    }
}

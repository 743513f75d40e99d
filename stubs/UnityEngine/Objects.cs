// Stand-in for Unity (not Unity itself): objects, components, the transform hierarchy and the engine's
// static helpers, as far as the game's scripts and the host's part use them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        /// <summary>A destroyed object counts as null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b) => Alive(a) && Alive(b) ? ReferenceEquals(a, b) : Alive(a) == Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live().OfType<T>().ToArray();
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>Deferred to the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, (position, rotation));

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null);

        /// <summary>Copies the object with its children and components; serialized fields are copied and
        /// references inside the copied tree point at the copy.</summary>
        static T Clone<T>(T original, Transform parent, (Vector3, Quaternion)? pose) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = (original as GameObject) ?? ((Component)(Object)original).gameObject;
            GameObject copy = CloneTree(root, parent, map);
            if (pose is (Vector3 position, Quaternion rotation))
                (copy.transform.position, copy.transform.rotation) = (position, rotation);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    foreach (FieldInfo f in Serialized(from.GetType()))
                    {
                        object v = f.GetValue(from);
                        f.SetValue(pair.Value, v is Object o && map.TryGetValue(o, out Object mapped) ? mapped : v);
                    }
            Engine.Awaken(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name) { layer = g.layer, activeSelf = g.activeSelf };
            map[g] = copy;
            map[g.transform] = copy.transform;
            copy.transform.Attach(parent);
            copy.transform.localPosition = g.transform.localPosition;
            copy.transform.localRotation = g.transform.localRotation;
            foreach (Component c in g.components.Skip(1))
                map[c] = copy.Add(c.GetType());
            foreach (Transform child in g.transform.children.ToList())
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Public fields and [SerializeField] ones, of the component's own classes.</summary>
        static IEnumerable<FieldInfo> Serialized(Type t)
        {
            for (; t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        yield return f;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        public bool activeSelf { get; internal set; } = true;
        public int layer;
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Add(typeof(Transform));
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable is sent, and scripts on an object built
        /// inactive get no Awake when it is switched on, unlike Unity, which runs Awake on first
        /// activation.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Add(typeof(T));
            Engine.Awaken(this);
            return c;
        }

        internal Component Add(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        /// <summary>Calls the named method, with the argument if it takes one, on every script here.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToList())
                Engine.Send(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Searches inactive children too, unlike Unity, whose GetComponentInChildren() returns
        /// only components on active objects by default.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null) found = child.GetComponentInChildren<T>();
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found == null && transform.parent != null ? transform.parent.GetComponentInParent<T>() : found;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>Setting it keeps the world position and rotation, as in Unity.</summary>
        public Transform parent
        {
            get => parentTransform;
            set { Vector3 p = position; Quaternion r = rotation; Attach(value); position = p; rotation = r; }
        }

        internal void Attach(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        /// <summary>Moves along the local axes unless told Space.World (Unity's default, Space.Self).</summary>
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.World ? new Vector3(x, y, z) : rotation * new Vector3(x, y, z);
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s per frame, unlike Unity, where deltaTime is the measured duration of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount { get; internal set; }
        public static float time => frameCount * deltaTime;
    }

    public enum KeyCode { K }

    /// <summary>Keys are the ones the host holds: "a", "d", "w", "space", "j", "k", "escape", "left", "right".</summary>
    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        static bool Down(string key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(KeyCode key) => Down(key.ToString().ToLowerInvariant());
        public static bool GetButtonDown(string button) => Down(button == "Jump" ? "space" : button == "Fire1" ? "j" : button);
        /// <summary>
        /// Jumps straight to -1, 0 or 1, unlike Unity's default Horizontal axis, which ramps toward
        /// the pressed value over several frames.
        /// </summary>
        public static float GetAxis(string axis) => axis != "Horizontal" ? 0
            : (GetKey("d") || GetKey("right") ? 1 : 0) - (GetKey("a") || GetKey("left") ? 1 : 0);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    /// <summary>Editor-only drawing in Unity; never called at run time.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

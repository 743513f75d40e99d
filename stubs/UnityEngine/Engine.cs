// Stand-in for Unity (not Unity itself): the player loop, scene loading, messages, and the Animator and
// audio components. The host (example/) builds the scenes, fills the animation-event tables and holds keys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<(int frame, Animator animator, string method, object value)> animationEvents = new List<(int, Animator, string, object)>();
        internal static bool building;
        internal static int? pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The host's scene builder, called with a build index.</summary>
        public static Action<int> build;
        public static int sceneIndex { get; private set; }
        public static bool quit;

        /// <summary>Destroys the running scene, builds scene i and wakes its objects.</summary>
        public static void Load(int i)
        {
            foreach (GameObject g in objects.ToList()) Kill(g);
            animationEvents.Clear();
            sceneIndex = i;
            building = true;
            build(i);
            building = false;
            foreach (GameObject g in objects.ToList()) Awaken(g);
            Console.WriteLine($"Scene {i} loaded");
        }

        /// <summary>Keeps the object and its children out of the running scene until cloned.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.inScene = false;
            objects.Remove(g);
            foreach (Transform child in g.transform.children) Prefab(child.gameObject);
            return g;
        }

        /// <summary>Lets go of every key, so that the next frame's keys count as pressed again.</summary>
        public static void Release() => Input.held = new HashSet<string>();

        /// <summary>One frame of 0.02 s with these keys held.</summary>
        public static void Frame(params string[] keys)
        {
            Input.before = Input.held;
            Input.held = new HashSet<string>(keys);
            Time.frameCount++;
            foreach (MonoBehaviour b in Running().Where(b => !b.started).ToList())
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in Running().ToList()) Send(b, "FixedUpdate");
            Physics2D.Step();
            foreach (MonoBehaviour b in Running().ToList()) Send(b, "Update");
            foreach (var e in animationEvents.Where(e => e.frame < Time.frameCount).ToList())
            {
                animationEvents.Remove(e);
                if (e.animator) e.animator.gameObject.SendMessage(e.method, e.value);
            }
            foreach (Object o in doomed.ToList()) Kill(o);
            doomed.Clear();
            if (pendingScene is int next)
            {
                pendingScene = null;
                Load(next);
            }
        }

        internal static IEnumerable<Component> Live() =>
            objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed);
        static IEnumerable<MonoBehaviour> Running() => Live().OfType<MonoBehaviour>();

        internal static void Awaken(GameObject g)
        {
            if (building || !g.inScene || !g.activeInHierarchy) return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (Transform child in g.transform.children.ToList()) Awaken(child.gameObject);
        }

        static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is Component c)
                c.gameObject.components.Remove(c);
            else if (o is GameObject g)
            {
                objects.Remove(g);
                g.transform.Attach(null);
                foreach (Component part in g.components) part.destroyed = true;
                foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
            }
        }

        /// <summary>Calls a message, private or public, as Unity does; an exception is printed and the frame goes on.</summary>
        internal static void Send(Component target, string name, object value = null)
        {
            Type t = target.GetType();
            if (!methods.TryGetValue((t, name), out MethodInfo m))
                methods[(t, name)] = m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || target.destroyed) return;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine($"{e.InnerException.GetType().Name} in {t.Name}.{name}: {e.InnerException.Message}");
            }
        }
    }

    /// <summary>Keeps its parameters; a trigger, or a bool turned true, that the host's table names fires
    /// that animation event on this object one frame later.</summary>
    public class Animator : Component
    {
        public Dictionary<string, (string method, object value)> events = new Dictionary<string, (string, object)>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools.TryGetValue(name, out bool was);
            bools[name] = value;
            if (value && !was) SetTrigger(name);
        }

        public void SetTrigger(string name)
        {
            if (events.TryGetValue(name, out var e))
                Engine.animationEvents.Add((Time.frameCount, this, e.method, e.value));
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool playOnAwake = true, loop, mute;
        public void Play() { if (clip != null) Console.WriteLine($"Sound: {clip.name}"); }
        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"Sound: {clip.name}");
    }
}

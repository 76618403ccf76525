// Stand-in for the Unity engine, not the engine: the frame loop, box physics, input, time and logging.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<Component> started = new HashSet<Component>();
        static HashSet<(Collider trigger, Collider other)> contacts = new HashSet<(Collider, Collider)>();

        // One frame: Start to new behaviours, the physics step, Update, then a pending scene load.
        public static void Frame()
        {
            foreach (var behaviour in MonoBehaviour.FindObjectsOfType<MonoBehaviour>())
                if (started.Add(behaviour))
                    Send(behaviour, "Start");
            Step();
            foreach (var behaviour in MonoBehaviour.FindObjectsOfType<MonoBehaviour>())
                Send(behaviour, "Update");
            Input.keysDown.Clear();
            SceneManager.LoadPending();
        }

        internal static void Send(Component component, string message, params object[] args)
        {
            if (component.gameObject.destroyed || !component.gameObject.active)
                return;
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, args);
        }

        static void Step()
        {
            foreach (var body in MonoBehaviour.FindObjectsOfType<Rigidbody>())
            {
                var box = body.GetComponent<Collider>();
                var from = body.transform.position;
                // A body moves only by the velocity set in code: no gravity is added, unlike a
                // Unity Rigidbody, which falls under gravity by default.
                var to = from + body.velocity * Time.deltaTime;
                var hits = box == null || box.isTrigger ? new Collider[0] : MonoBehaviour.FindObjectsOfType<Collider>()
                    .Where(o => o != box && !o.isTrigger && Overlap(box, to, o) && !Overlap(box, from, o)).ToArray();
                if (hits.Length == 0)
                {
                    body.transform.position = to;
                    continue;
                }
                body.velocity = new Vector3(0, 0, 0);
                foreach (var hit in hits)
                {
                    body.gameObject.SendMessage("OnCollisionStay", new Collision());
                    hit.gameObject.SendMessage("OnCollisionStay", new Collision());
                }
            }

            var colliders = MonoBehaviour.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider trigger, Collider other)>();
            // Any overlapping collider counts here, with or without a Rigidbody, while Unity sends
            // trigger messages only when one of the two has a Rigidbody.
            foreach (var trigger in colliders.Where(c => c.isTrigger))
                foreach (var other in colliders.Where(c => c != trigger && Overlap(trigger, trigger.transform.position, c)))
                    now.Add((trigger, other));
            foreach (var pair in now)
                Tell(pair, contacts.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in contacts.Except(now))
                Tell(pair, "OnTriggerExit");
            contacts = now;
        }

        static void Tell((Collider trigger, Collider other) pair, string message)
        {
            if (!pair.other.gameObject.destroyed)
                pair.trigger.gameObject.SendMessage(message, pair.other);
        }

        static bool Overlap(Collider a, Vector3 at, Collider b)
        {
            var p = b.transform.position;
            return System.Math.Abs(at.x - p.x) * 2 < a.size.x + b.size.x
                && System.Math.Abs(at.y - p.y) * 2 < a.size.y + b.size.y
                && System.Math.Abs(at.z - p.z) * 2 < a.size.z + b.size.z;
        }
    }

    /// <summary>
    /// A fixed 0.02 seconds every frame, where Unity's deltaTime is the measured length of the last
    /// frame.
    /// </summary>
    public static class Time { public static float deltaTime => 0.02f; }

    public enum KeyCode { Space }

    // The host sets the axes held and the keys pressed this frame.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        /// <summary>
        /// Any axis name not held reads 0 here, where Unity throws for an axis not set up in the
        /// input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Debug { public static void Log(object message) => System.Console.WriteLine(message); }

    // The project's layers, "Default" first; the host adds its own.
    public static class LayerMask
    {
        public static readonly List<string> layers = new List<string> { "Default" };
        public static int NameToLayer(string layerName) => layers.IndexOf(layerName);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        // The build's scenes in order, each a name with the code that builds it.
        public static readonly List<(string name, System.Action build)> scenes = new List<(string, System.Action)>();
        static Scene active;
        static string pending;

        public static Scene GetActiveScene() => active;

        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            int index = scenes.FindIndex(s => s.name == pending);
            pending = null;
            foreach (var o in Engine.objects.ToArray())
                if (!o.kept)
                    MonoBehaviour.Destroy(o);
            active = new Scene { name = scenes[index].name };
            scenes[index].build();
            foreach (var o in Engine.objects.ToArray())
                o.SendMessage("OnLevelWasLoaded", index);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
}

// Stand-in for the Unity engine: the frame, messages, coroutines, box physics, time, input and
// scene loading, with only what the game's scripts and the console host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Stand-in only: what the host calls to run the engine.</summary>
    public static class Engine
    {
        internal class Coroutine
        {
            internal MonoBehaviour owner;
            internal string name;
            internal IEnumerator routine;
            internal float until;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(GameObject target, float time)> destroys = new List<(GameObject, float)>();
        static readonly HashSet<MonoBehaviour> awake = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        internal static string sceneToLoad;

        /// <summary>Called with the scene's name once a scene is loaded, to build its objects.</summary>
        public static Action<string> SceneLoaded;

        /// <summary>Runs one frame of deltaTime unscaled seconds.</summary>
        public static void Frame(float deltaTime)
        {
            Time.unscaledTime += deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Behaviours())
                if (b.gameObject.live && awake.Add(b))
                    Call(b, "Awake");
            foreach (var b in Behaviours())
                if (b.enabled && b.gameObject.live && started.Add(b))
                    Call(b, "Start");
            PhysicsStep();
            foreach (var b in Behaviours())
                if (b.enabled && b.gameObject.live)
                    Call(b, "Update");
            foreach (var c in coroutines.ToArray())
                if (!c.owner)
                    coroutines.Remove(c);
                else if (coroutines.Contains(c) && Time.time >= c.until)
                    Step(c);
            foreach (var d in destroys.Where(d => d.time <= Time.time).ToArray())
            {
                destroys.Remove(d);
                Kill(d.target);
            }
            if (sceneToLoad != null)
                Open(sceneToLoad);
            Input.Clear();
        }

        /// <summary>Destroys every object of the scene and loads the named one.</summary>
        public static void Open(string scene)
        {
            sceneToLoad = null;
            foreach (var g in objects.Where(g => !g.transform.parent).ToArray())
                Kill(g);
            coroutines.Clear();
            destroys.Clear();
            contacts.Clear();
            SceneManager.activeScene = scene;
            SceneLoaded?.Invoke(scene);
        }

        static MonoBehaviour[] Behaviours() => Object.FindObjectsOfType<MonoBehaviour>();

        internal static void Wake(GameObject root)
        {
            foreach (var b in root.GetComponentsInChildren<MonoBehaviour>())
                if (root.live && awake.Add(b))
                    Call(b, "Awake");
        }

        static void Kill(GameObject g)
        {
            if (!g)
                return;
            foreach (var child in g.transform.children.ToArray())
                Kill(child.gameObject);
            g.transform.Attach(null);
            objects.Remove(g);
            foreach (var component in g.components)
            {
                if (component is MonoBehaviour b && awake.Remove(b))
                    Call(b, "OnDestroy");
                started.Remove(component as MonoBehaviour);
                component.destroyed = true;
            }
            g.destroyed = true;
        }

        /// <summary>Calls a message method by name, private or public, if the script has it.</summary>
        internal static object Call(MonoBehaviour b, string message, object argument = null)
        {
            var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var arguments = method?.GetParameters().Length > 0 ? new[] { argument } : null;
            return method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal static void Send(GameObject g, string message, object argument = null)
        {
            if (g.live)
                foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                    if (awake.Contains(b))
                        Call(b, message, argument);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Step(c);
        }

        static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext())
                coroutines.Remove(c);
            else
                c.until = Time.time + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static List<Collider> Colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();

        /// <summary>
        /// Boxes that overlap touch: a trigger on either side sends OnTriggerEnter/Exit to both,
        /// two solid ones OnCollisionEnter/Exit. A collider that is gone leaves without a word.
        /// </summary>
        internal static void PhysicsStep()
        {
            var colliders = Colliders();
            contacts.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2));
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    bool touch = a.gameObject != b.gameObject && a.Touches(b.transform.position, b.size);
                    if (touch == contacts.Contains((a, b)))
                        continue;
                    if (touch)
                        contacts.Add((a, b));
                    else
                        contacts.Remove((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    string message = (trigger ? "OnTrigger" : "OnCollision") + (touch ? "Enter" : "Exit");
                    Send(a.gameObject, message, trigger ? b : new Collision { gameObject = b.gameObject });
                    Send(b.gameObject, message, trigger ? a : new Collision { gameObject = a.gameObject });
                }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    public static class Input
    {
        static readonly HashSet<string> released = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// Stand-in only: the host releases a button ("Select1"), mouse button ("mouse0") or key
        /// ("escape") for the next frame.
        /// </summary>
        public static void Press(string name) => released.Add(name);
        /// <summary>Stand-in only: the host holds an axis at a value until it sets another.</summary>
        public static void SetAxis(string name, float value) => axes[name] = value;
        internal static void Clear() => released.Clear();

        public static bool GetButtonUp(string buttonName) => released.Contains(buttonName);
        public static bool GetMouseButtonUp(int button) => released.Contains("mouse" + button);
        public static bool GetKeyDown(string name) => released.Contains(name);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Debug
    {
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        /// <summary>Stand-in only: set once the game has asked to quit, for the host to end.</summary>
        public static bool hasQuit;
        public static void Quit() => hasQuit = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>
        /// Casts straight down, the only way the scripts cast: hits the nearest enabled collider
        /// below the origin that does not hold it.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            var below = Engine.Colliders()
                .Where(c => c.Touches(new Vector3(origin.x, c.transform.position.y, origin.z), Vector3.zero) && c.top <= origin.y)
                .OrderByDescending(c => c.top).FirstOrDefault();
            hitInfo = new RaycastHit { point = below ? new Vector3(origin.x, below.top, origin.z) : origin, transform = below?.transform };
            return below;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeScene;
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
        public static Scene GetActiveScene() => new Scene { name = activeScene };
    }
}

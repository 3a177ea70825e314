// Stand-in for the Unity player loop and its static services (Time, Input, PlayerPrefs, Debug,
// Application, JsonUtility, Gizmos, SceneManager). The host drives it one frame at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// The host-facing frame loop. One frame is 0.02 s of scaled time.
    /// </summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        /// <summary>The scenes the host can load, by name.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Set by Application.Quit.</summary>
        public static bool Quit;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static List<(GameObject target, double due, string method, Animator loop)> events = new List<(GameObject, double, string, Animator)>();
        internal static double time;
        internal static int frame;
        internal static string pendingScene;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy);

        public static void Load(string scene)
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
            }
            objects = new List<GameObject>();
            coroutines = new List<Coroutine>();
            destroys = new List<(Object, double)>();
            events = new List<(GameObject, double, string, Animator)>();
            contacts = new HashSet<(Collider2D, Collider2D)>();
            pendingScene = null;
            Scenes[scene]();
        }

        /// <summary>
        /// Calls Start on each active, enabled script not yet started.
        /// </summary>
        public static void Starts()
        {
            foreach (MonoBehaviour b in Scripts().Where(b => !b.started && b.enabled))
            {
                b.started = true;
                Send(b, "Start");
            }
        }

        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            Input.NextFrame();
            Starts();
            // Unity runs FixedUpdate and physics as often as the fixed step fits into the elapsed
            // time, sometimes zero or several times a frame. Here they run exactly once a frame,
            // before Update, and not at all while timeScale is 0.
            if (Time.timeScale > 0)
            {
                PhysicsStep();
            }
            foreach (MonoBehaviour b in Scripts().Where(b => b.enabled))
            {
                Send(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy))
                {
                    c.done = true;
                }
                else if (!c.done && c.Ready())
                {
                    c.Advance();
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var e in events.Where(e => time + 1e-6 >= e.due).ToList())
            {
                events.Remove(e);
                if (e.target.activeInHierarchy)
                {
                    SendMessage(e.target, e.method);
                    e.loop?.Next();
                }
            }
            foreach (var d in destroys.Where(d => time + 1e-6 >= d.due).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene != null)
            {
                Load(pendingScene);
            }
        }

        static List<MonoBehaviour> Scripts()
        {
            return Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void PhysicsStep()
        {
            foreach (MonoBehaviour b in Scripts().Where(b => b.enabled))
            {
                Send(b, "FixedUpdate");
            }
            foreach (GameObject o in Objects.ToList())
            {
                Rigidbody2D rb = o.GetComponent<Rigidbody2D>();
                if (rb != null)
                {
                    rb.position += rb.velocity * Time.fixedDeltaTime;
                }
                o.GetComponent<AI.NavMeshAgent>()?.Move();
            }
            List<Collider2D> colliders = Physics2D.Active(~0);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Unity sends contact messages only when one of the two objects has a
                    // Rigidbody2D, and solid colliders push each other apart. Here, any two
                    // enabled circles under different roots touch when they overlap, without
                    // pushing. Solid contacts get only OnCollisionEnter2D, never Stay or Exit.
                    if (Root(a) != Root(b) && Vector2.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
                    {
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                    }
                }
            }
            foreach (var (a, b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (!contacts.Contains((a, b)))
                {
                    Contact(a, b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
                }
                else if (trigger)
                {
                    Contact(a, b, "OnTriggerStay2D");
                }
            }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p)))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Contact(a, b, "OnTriggerExit2D");
                }
            }
            contacts = now;
        }

        static GameObject Root(Component c)
        {
            Transform t = c.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            return t.gameObject;
        }

        static void Contact(Collider2D a, Collider2D b, string message)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                if (!self.destroyed && self.gameObject.activeInHierarchy)
                {
                    SendMessage(self.gameObject, message, message.StartsWith("OnCollision") ? new Collision2D { gameObject = other.gameObject } : other);
                }
            }
        }

        /// <summary>
        /// Calls the method of that name, public or private, on every script of the object.
        /// </summary>
        internal static void SendMessage(GameObject target, string method, object arg = null)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
            {
                Send(b, method, arg);
            }
        }

        static void Send(MonoBehaviour b, string method, object arg = null)
        {
            var key = (b.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                m = methods[key] = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (m == null || b.destroyed)
            {
                return;
            }
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject o)
            {
                foreach (Transform child in o.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                o.transform.parent = null;
                o.components.ForEach(c => c.destroyed = true);
                objects.Remove(o);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// In Unity, deltaTime is the measured length of the last frame. Here every frame lasts a
        /// fixed 0.02 s scaled by timeScale, and fixedDeltaTime cannot be set.
        /// </summary>
        public static float deltaTime => Engine.Step * timeScale;
        public static float fixedDeltaTime => Engine.Step;
    }

    public enum KeyCode
    {
        E,
        Escape
    }

    /// <summary>
    /// The host holds the axes and marks keys and buttons down for the next frame.
    /// </summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> next = new HashSet<string>(), down = new HashSet<string>();

        /// <summary>
        /// An axis or button the host never set gives 0 or false here. Unity throws an
        /// ArgumentException for a name missing from its input settings.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void Press(string name)
        {
            next.Add(name);
        }

        internal static void NextFrame()
        {
            down = next;
            next = new HashSet<string>();
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt in the working directory, written at each change.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        /// <summary>
        /// Unity keeps PlayerPrefs in platform storage and writes them on quit or Save. Here they
        /// sit in a key=value text file that is rewritten at each change.
        /// </summary>
        static Dictionary<string, string> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static string GetString(string key) => Values.GetValueOrDefault(key, "");
        public static int GetInt(string key) => int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0;
        public static float GetFloat(string key) => float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save()
        {
            File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Convert.ToString(message, CultureInfo.InvariantCulture));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(Convert.ToString(message, CultureInfo.InvariantCulture));
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            // Unity closes the player here. This only sets Engine.Quit, which stops a run of
            // frames and the host's command loop.
            Engine.Quit = true;
        }
    }

    /// <summary>
    /// Draws nothing: there is no editor here.
    /// </summary>
    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (Engine.Scenes.ContainsKey(sceneName))
            {
                Engine.pendingScene = sceneName;
            }
            else
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: the host has no such scene");
            }
        }
    }
}

namespace UnityEngine.Playables
{
    /// <summary>
    /// Imported by GerenciarFase but never used.
    /// </summary>
    public class PlayableDirector : Behaviour
    {
    }
}

// Stand-in for the Unity components and services the game's scripts call: 2D physics with circle
// colliders, the animator (with the events its clips would send), sprites, audio, the navigation
// agent, 2D lights, UI widgets, TextMeshPro and web requests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    /// <summary>
    /// A circle of the given radius at its object's position.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
    }

    public static class Physics2D
    {
        internal static List<Collider2D> Active(int layerMask)
        {
            return Engine.Objects.Where(o => (layerMask & 1 << o.layer) != 0)
                .SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Active(layerMask).Where(c => Vector2.Distance(point, c.transform.position) <= radius + c.radius).ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        /// <summary>
        /// The first collider on the mask's layers that the segment from start to end crosses.
        /// </summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            Vector2 d = end - start;
            float length2 = d.x * d.x + d.y * d.y;
            return new RaycastHit2D
            {
                collider = Active(layerMask).FirstOrDefault(c =>
                {
                    Vector2 p = c.transform.position;
                    float t = length2 == 0 ? 0 : Math.Clamp(((p.x - start.x) * d.x + (p.y - start.y) * d.y) / length2, 0, 1);
                    return Vector2.Distance(p, start + d * t) <= c.radius;
                })
            };
        }
    }

    /// <summary>
    /// Keeps its parameters. In place of clips, the scene gives it events: a method sent to its
    /// object some seconds after a parameter is set, or a repeating cycle of methods.
    /// </summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        readonly Dictionary<string, (float seconds, string method)> onSet = new Dictionary<string, (float, string)>();
        string[] loop;
        float loopSeconds;
        int loopIndex;

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            if (value && onSet.TryGetValue(name, out var e))
            {
                Engine.events.Add((gameObject, Engine.time + e.seconds, e.method, null));
            }
        }

        public bool GetBool(string name) => parameters.GetValueOrDefault(name);
        public void SetTrigger(string name) => SetBool(name, true);
        public void ResetTrigger(string name) => parameters[name] = false;

        /// <summary>
        /// Host: sends method to this object the given seconds after the parameter is set.
        /// </summary>
        public void OnSet(string parameter, float seconds, string method)
        {
            onSet[parameter] = (seconds, method);
        }

        /// <summary>
        /// Host: sends the methods in turn, the first now and each next after the given seconds.
        /// </summary>
        public void Loop(float seconds, params string[] methods)
        {
            loop = methods;
            loopSeconds = seconds;
            Engine.events.Add((gameObject, Engine.time, loop[0], this));
        }

        internal void Next()
        {
            loopIndex = (loopIndex + 1) % loop.Length;
            Engine.events.Add((gameObject, Engine.time + loopSeconds, loop[loopIndex], this));
        }

        internal override Component Copy()
        {
            Animator a = (Animator)base.Copy();
            a.parameters = new Dictionary<string, bool>(parameters);
            return a;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public int sortingOrder;
    }

    /// <summary>
    /// Playing prints "som: " and the name of its object.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public void Play()
        {
            Console.WriteLine("som: " + gameObject.name);
        }

        public void Stop()
        {
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Walks straight to its destination at speed while enabled and not stopped.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool updateRotation, updateUpAxis, isStopped;
        public Vector3 velocity;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Move()
        {
            velocity = Vector3.zero;
            if (!enabled || isStopped || destination == null)
            {
                return;
            }
            Vector3 d = destination.Value - transform.position;
            float distance = MathF.Sqrt(d.x * d.x + d.y * d.y);
            float step = speed * Time.fixedDeltaTime;
            if (distance > 0)
            {
                velocity = d * (speed / distance);
                transform.position += d * (Math.Min(step, distance) / distance);
            }
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        float current;
        public readonly SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get => current;
            set
            {
                if (value != current)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public class SliderEvent
        {
            event Action<float> listeners;

            public void AddListener(Action<float> call) => listeners += call;
            internal void Invoke(float value) => listeners?.Invoke(value);
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }

    public class TMP_InputField : UnityEngine.Behaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : UnityEngine.Behaviour
    {
        public int value;
    }
}

namespace UnityEngine.Networking
{
    /// <summary>
    /// Posts the form's fields url-encoded when sent; the operation resumes the next frame.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        string url;
        WWWForm form;
        public Result result;
        public string error;
        public readonly DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            return new UnityWebRequest { url = uri, form = form };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                HttpResponseMessage response = http.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
                downloadHandler.text = response.Content.ReadAsStringAsync().Result;
                result = (int)response.StatusCode >= 400 ? Result.ProtocolError : Result.Success;
                error = result == Result.Success ? null : "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = (e.InnerException ?? e).Message;
            }
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose()
        {
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class DownloadHandler
    {
        public string text;
    }
}

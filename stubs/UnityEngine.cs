// Stand-in for the Unity engine: only the members that the game's scripts call, kept to Unity's
// rules, plus Engine, the host's part (load a scene, run frames, press a key, send a message).
// The console is the screen: each thing a player would see or hear is one line.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Engine has no counterpart in Unity. Each Frame awakens any newly live scripts, starts the
    /// enabled ones, and calls Update. It then runs callbacks posted to the main-thread context,
    /// and steps coroutines once mid-frame and once at end of frame. The frame count is the only
    /// clock.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly List<string> Said = new List<string>();
        internal static readonly List<Coroutine> Routines = new List<Coroutine>();
        internal static int Frames;
        internal static bool EndOfFrame, Loading;
        internal static KeyCode? Pressed;
        public static bool Quit;
        internal static int MainThread;
        static readonly MainThreadContext Context = new MainThreadContext();

        /// <summary>Unity's main-thread context: what is posted to it runs in the next frame.</summary>
        sealed class MainThreadContext : SynchronizationContext
        {
            internal readonly ConcurrentQueue<(SendOrPostCallback, object)> Posted = new ConcurrentQueue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) => Posted.Enqueue((d, state));
        }

        public static void Say(string line)
        {
            Said.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>Destroys the scene before, then builds the named one; statics stay.</summary>
        public static void Load(string scene, Action build)
        {
            Objects.Clear();
            Routines.Clear();
            Application.loadedLevelName = scene;
            MainThread = Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(Context);
            Loading = true;
            try { build(); } finally { Loading = false; }
        }

        static List<MonoBehaviour> Live() =>
            Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        public static void Frame()
        {
            Frames++;
            foreach (var b in Live().Where(b => !b.awoken)) b.Awaken();
            foreach (var b in Live().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                if (b.Call("Start") is IEnumerator e) b.StartCoroutine(e);
            }
            foreach (var b in Live().Where(b => b.enabled)) b.Call("Update");
            for (int n = Context.Posted.Count; n > 0 && Context.Posted.TryDequeue(out var p); n--) p.Item1(p.Item2);
            Resume();
            EndOfFrame = true;
            Resume();
            EndOfFrame = false;
            Pressed = null;
        }

        static void Resume()
        {
            foreach (var c in Routines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner.gameObject.activeInHierarchy || !Objects.Contains(c.owner.gameObject)) c.Stop();
                else if (c.Ready()) c.Step();
            }
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0 && !Quit; n--) Frame();
        }

        public static void Press(KeyCode key)
        {
            Pressed = key;
            Frame();
        }

        /// <summary>Sends a message, such as OnApplicationPause, to every script of an object.</summary>
        public static void Send(GameObject target, string message, params object[] args)
        {
            foreach (var b in target.GetComponents<MonoBehaviour>()) b.Call(message, args);
        }
    }

    public class Object
    {
        /// <summary>
        /// A component's name is its own field here, null unless set, unlike Unity, where it is its
        /// GameObject's name.
        /// </summary>
        public string name;

        /// <summary>
        /// Here removal is immediate and a destroyed object still differs from null. In Unity,
        /// destruction waits until after the current Update loop, and a destroyed object compares
        /// equal to null.
        /// </summary>
        public static void Destroy(GameObject o)
        {
            foreach (var child in o.transform.children.ToList()) Destroy(child.gameObject);
            Engine.Objects.Remove(o);
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.Objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy) b.Awaken();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// This stub sends no OnEnable or OnDisable. A script first shown by SetActive(true)
        /// awakens at the next Frame, unlike Unity, which calls Awake during the call.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (!Engine.Loading) Engine.Say(name + (value ? " shown" : " hidden"));
        }

        /// <summary>
        /// A name with '/' is matched whole here, unlike Unity, which reads it as a path.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Awaken()
        {
            awoken = true;
            Call("Awake");
        }

        internal object Call(string message, params object[] args)
        {
            var m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return null;
            return m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName) => Begin((IEnumerator)Call(methodName), methodName);

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = this, routine = routine, methodName = methodName };
            Engine.Routines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopCoroutine(string methodName)
        {
            foreach (var c in Engine.Routines.Where(c => c.owner == this && c.methodName == methodName).ToList()) c.Stop();
        }

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done, waitedAtEnd;
        object wait;
        int frame;
        double until;

        internal void Step()
        {
            if (!routine.MoveNext()) { Stop(); return; }
            wait = routine.Current;
            frame = Engine.Frames;
            waitedAtEnd = Engine.EndOfFrame;
            if (wait is WaitForSeconds w) until = Time.now + w.seconds - 1e-6;
        }

        internal bool Ready()
        {
            if (wait is WaitForEndOfFrame) return Engine.EndOfFrame && (frame < Engine.Frames || !waitedAtEnd);
            if (Engine.EndOfFrame) return false;
            if (wait is WaitForSeconds) return Time.now >= until;
            if (wait is Coroutine c) return c.done;
            return frame < Engine.Frames;
        }

        internal void Stop()
        {
            done = true;
            Engine.Routines.Remove(this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parent_;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation;

        public Vector3 position
        {
            // Parent rotation and scale are ignored here, unlike Unity, which applies them to the
            // world position.
            get { return parent_ == null ? localPosition : parent_.position + localPosition; }
            set { localPosition = parent_ == null ? value : value - parent_.position; }
        }

        public Vector3 eulerAngles
        {
            get { var e = localRotation.eulerAngles; return new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z)); }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        static float Wrap(float a) => ((a % 360) + 360) % 360;

        /// <summary>Keeps the world position, as Unity does.</summary>
        public Transform parent
        {
            get { return parent_; }
            set
            {
                var world = position;
                parent_?.children.Remove(this);
                parent_ = value;
                value?.children.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// Only a direct child's exact name matches here, unlike Unity's Transform.Find, which also
        /// accepts a path such as "a/b".
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin, offsetMax, anchoredPosition;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, d = (float)Math.Sqrt(dx * dx + dy * dy);
            if (d <= maxDistanceDelta) return target;
            return new Vector2(current.x + dx / d * maxDistanceDelta, current.y + dy / d * maxDistanceDelta);
        }

        public override string ToString() => $"({x}, {y})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString() => $"({x}, {y}, {z})";
    }

    /// <summary>Holds its Euler angles; nothing here composes rotations.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// This only prints and changes no state, unlike Unity's Animator.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => Engine.Say(gameObject.name + " plays " + stateName);
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public void PlayOneShot(AudioClip clip) => Engine.Say(gameObject.name + " sounds " + clip?.name);
    }

    public static class Time
    {
        /// <summary>
        /// The step is fixed here, unlike Unity, where deltaTime is measured each frame.
        /// </summary>
        public const float deltaTime = 0.02f;
        internal static double now => Engine.Frames * (double)deltaTime;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory only and are lost when the process ends, unlike Unity, which saves
        /// them to disk.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => OnMainThread().TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => OnMainThread()[key] = value;
        public static void DeleteAll() => OnMainThread().Clear();

        static Dictionary<string, int> OnMainThread() =>
            Environment.CurrentManagedThreadId == Engine.MainThread ? ints
            : throw new UnityException("PlayerPrefs can only be called from the main thread.");
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static string productName = "Product";
        public static string identifier = "com.company.product";
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void OpenURL(string url) => Engine.Say("opens " + url);

        public static void Quit()
        {
            Engine.Say("quit");
            Engine.Quit = true;
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.Pressed == key;
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Say(message?.ToString());
        public static void LogError(object message) => Engine.Say("error: " + message);
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Evaluates linearly between its keys.</summary>
    public class AnimationCurve
    {
        readonly Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public float Evaluate(float time)
        {
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
            return keys[keys.Length - 1].value;
        }
    }

    public class HideInInspector : Attribute { }

    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public class Collision2D { }

    /// <summary>Sends nothing: the request fails unless Application.internetReachability is reachable.</summary>
    public class WWW
    {
        public readonly string error;
        public WWW(string url) { error = Application.internetReachability == NetworkReachability.NotReachable ? "Cannot resolve destination host" : null; }
    }

    /// <summary>No Java here: each call is recorded and printed.</summary>
    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) => Record(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className) : default;
        }

        void Record(string methodName, object[] args) => Engine.Say($"java {className}.{methodName}({string.Join(", ", args)})");

        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

// Plain stand-in for the Unity engine: only what src/ calls and example/ needs, so that the
// scripts build and run. It renders nothing; Engine.PlayFrame plays one frame as Unity's loop does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.activeInHierarchy
            ? gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray()
            : new T[0];

        internal void Call(string method, object value)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class GameObject : Object
    {
        public static readonly List<GameObject> all = new List<GameObject>();
        public readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            // As Unity's serializer does, null public fields of [Serializable] classes get an instance.
            foreach (FieldInfo f in typeof(T).GetFields())
            {
                if (f.GetValue(component) == null && f.FieldType.IsDefined(typeof(SerializableAttribute), false))
                {
                    f.SetValue(component, Activator.CreateInstance(f.FieldType));
                }
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// Does nothing when no component has the method, unlike Unity, which by default logs an
        /// error for a message with no receiver.
        /// </summary>
        public void SendMessage(string method, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                c.Call(method, value);
            }
        }

        public void SetActive(bool value) => activeSelf = value;
    }

    public class Transform : Component
    {
        public Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Each transform keeps its own world position: moving a parent does not move its children
        /// here, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.Euler(0, 0, 0);

        public void SetParent(Transform p)
        {
            parent = p;
            p.children.Add(this);
        }

        public Vector3 localEulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
        public Vector3 TransformPoint(Vector3 p) => new Vector3(position.v + N.Vector3.Transform(p.v, rotation.q));
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 v => new N.Vector3(x, y, z);
        public Vector3 normalized => new Vector3(N.Vector3.Normalize(v));
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.v - b.v);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(N.Vector3.Lerp(a.v, b.v, Math.Clamp(t, 0, 1)));
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Quaternion
    {
        internal N.Quaternion q;
        internal Quaternion(N.Quaternion q) { this.q = q; }

        // Unity's order: z, then x, then y, in degrees.
        internal static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y / Mathf.Rad2Deg, x / Mathf.Rad2Deg, z / Mathf.Rad2Deg));

        internal Vector3 eulerAngles => new Vector3(
            Wrap(MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1))),
            Wrap(MathF.Atan2(2 * (q.X * q.Z + q.W * q.Y), 1 - 2 * (q.X * q.X + q.Y * q.Y))),
            Wrap(MathF.Atan2(2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z))));

        static float Wrap(float radians) => (radians * Mathf.Rad2Deg % 360 + 360) % 360;

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);

        public static Quaternion LookRotation(Vector3 forward) =>
            Euler(-MathF.Asin(forward.y) * Mathf.Rad2Deg, Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0);

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.q, b.q, Math.Clamp(t, 0, 1)));
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180 / MathF.PI;
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        /// <summary>
        /// At a difference of exactly 180 this gives -180 where Unity gives 180: DeltaAngle(0, 180)
        /// is (180 % 360 + 540) % 360 - 180 = 0 - 180 = -180.
        /// </summary>
        public static float DeltaAngle(float current, float target) => ((target - current) % 360 + 540) % 360 - 180;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts a fixed 0.1 seconds here, while Unity measures deltaTime anew each
        /// frame.
        /// </summary>
        public static float deltaTime = 0.1f;
        internal static float time;
    }

    public enum KeyCode { W, A, S, D, F, Escape }

    public static class Input
    {
        public static Vector3 mousePosition;
        // A key here is pressed and released in the same frame.
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly bool[] mouseButtonsDown = new bool[2];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseButtonsDown[button];
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Takes the first Camera of any object, active or not and whatever its tag, and throws
        /// when there is none; Unity's Camera.main gives the first enabled camera tagged
        /// MainCamera, or null.
        /// </summary>
        public static Camera main => GameObject.all.SelectMany(g => g.components).OfType<Camera>().First();
        // A plain orthographic view: world units are pixels, measured from the camera.
        public Vector3 WorldToScreenPoint(Vector3 p) => p - transform.position;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class Sprite : Object { }
    public class Collider : Behaviour { }
    public class CharacterController : Collider { }

    public class Collision
    {
        public Transform transform;
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Engine
    {
        internal static readonly List<(IEnumerator routine, float at)> waiting = new List<(IEnumerator, float)>();

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // A routine started during Start or Update that yields null is resumed later in
                // the same PlayFrame, since its time is already reached; Unity resumes it in the
                // next frame.
                waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        // Start once, Update, coroutines whose wait is over, then the frame's input is cleared.
        public static void PlayFrame()
        {
            Time.time += Time.deltaTime;
            MonoBehaviour[] live = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .OfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
            foreach (MonoBehaviour b in live.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start", null);
            }
            foreach (MonoBehaviour b in live)
            {
                b.Call("Update", null);
            }
            foreach (var w in waiting.ToArray())
            {
                if (w.at <= Time.time && waiting.Remove(w))
                {
                    Resume(w.routine);
                }
            }
            Input.keys.Clear();
            Array.Clear(Input.mouseButtonsDown);
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        Action<T> calls;
        public void AddListener(Action<T> call) => calls += call;
        public void Invoke(T arg) => calls?.Invoke(arg);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        // Drops every object and waiting coroutine, then sets the named scene up anew.
        public static void LoadScene(string name)
        {
            GameObject.all.Clear();
            Engine.waiting.Clear();
            // Loads at once, inside the caller, unlike Unity's LoadScene, which finishes loading
            // in the next frame.
            scenes[name]();
        }
    }
}

// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): the
// members that the game's scripts call, and Engine, the frame loop that the host drives. There is no
// physics and no rendering; positions are world positions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
                Engine.Wake();
        }

        /// <summary>
        /// Unity calls Awake on a component added to an active object before AddComponent returns;
        /// this stub defers Awake to the next Engine.Wake, run by Load or SetActive(true).
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives null in this stub, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal object Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

        public void StartCoroutine(string methodName)
        {
            var routine = new Engine.Routine { owner = this, method = methodName, body = (IEnumerator)Call(methodName) };
            Engine.routines.Add(routine);
            routine.Advance();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var routine in Engine.routines.Where(r => r.owner == this && r.method == methodName && r.body != null))
                routine.done = true;
        }

        public void Invoke(string methodName, float time) =>
            Engine.routines.Add(new Engine.Routine { owner = this, method = methodName, wait = time, frame = Engine.frame });
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Animation : Component
    {
        /// <summary>
        /// Unlike Unity, both calls play nothing and only print a line.
        /// </summary>
        public void Play() => Engine.Print("animation plays on " + name);

        public void CrossFade(string animation) => Engine.Print(animation + " plays on " + name);
    }

    public class Material : Object
    {
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        private System.Numerics.Quaternion value;

        public static Quaternion identity => new Quaternion { value = System.Numerics.Quaternion.Identity };

        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = System.Numerics.Vector3.Normalize(new System.Numerics.Vector3(forward.x, forward.y, forward.z));
            var r = System.Numerics.Vector3.Normalize(System.Numerics.Vector3.Cross(System.Numerics.Vector3.UnitY, f));
            var u = System.Numerics.Vector3.Cross(f, r);
            var m = new System.Numerics.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1);
            return new Quaternion { value = System.Numerics.Quaternion.CreateFromRotationMatrix(m) };
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var v = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(point.x, point.y, point.z), rotation.value);
            return new Vector3(v.X, v.Y, v.Z);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static int seed { set => generator = new System.Random(value); }

        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        /// <summary>
        /// Values live only in this process's memory, while Unity keeps them in persistent storage
        /// across runs.
        /// </summary>
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        /// <summary>
        /// Opens nothing and only prints the address, where Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("opens " + url);

        /// <summary>
        /// Only sets a flag and lets code keep running; Unity's Quit ends the player.
        /// </summary>
        public static void Quit() => Engine.Quitted = true;

        public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log: " + message);
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// The engine's part: the current scene's objects, laid out by LayOut, and the frames that run
    /// them in the engine's order.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly List<string> Printed = new List<string>();
        public static Action<string> LayOut;
        public static string Scene;
        public static bool Quitted;
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static int frame;
        internal static (string scene, AsyncOperation operation)? pending;
        private static bool layingOut;

        internal class Routine
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator body;
            public float wait;
            public AsyncOperation operation;
            public int frame;
            public bool done;

            public void Advance()
            {
                frame = Engine.frame;
                done = !body.MoveNext();
                wait = body.Current is WaitForSeconds w ? w.seconds : 0f;
                operation = body.Current as AsyncOperation;
            }

            public void Step()
            {
                if (done || frame == Engine.frame || (operation != null ? !operation.isDone : (wait -= Time.deltaTime) > 0f))
                    return;
                if (body != null)
                    Advance();
                else
                {
                    done = true;
                    owner.Call(method);
                }
            }
        }

        internal static void Print(string line) => Printed.Add(line);

        private static IEnumerable<MonoBehaviour> Behaviours() =>
            Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        public static void Load(string scene)
        {
            foreach (var b in Behaviours().Where(b => b.awoken))
                b.Call("OnDestroy");
            Objects.Clear();
            routines.Clear();
            Scene = scene;
            layingOut = true;
            LayOut(scene);
            layingOut = false;
            Wake();
        }

        internal static void Wake()
        {
            if (layingOut)
                return;
            foreach (var b in Behaviours().Where(b => !b.awoken && b.gameObject.activeInHierarchy))
            {
                b.awoken = true;
                b.Call("Awake");
            }
        }

        public static void Frame(float step)
        {
            frame++;
            Time.deltaTime = step * Time.timeScale;
            StartPending();
            foreach (var b in Behaviours().Where(b => b.started))
                if (b.enabled && b.gameObject.activeInHierarchy)
                    b.Call("Update");
            foreach (var routine in routines.ToList())
                routine.Step();
            routines.RemoveAll(r => r.done);
            if (pending is var (scene, operation))
            {
                pending = null;
                Load(scene);
                operation.isDone = true;
                StartPending();
            }
        }

        private static void StartPending()
        {
            List<MonoBehaviour> starting;
            while ((starting = Behaviours().Where(b => !b.started && b.enabled && b.gameObject.activeInHierarchy).ToList()).Count > 0)
                foreach (var b in starting)
                {
                    b.started = true;
                    b.Call("Start");
                }
        }

        /// <summary>
        /// Other touches the trigger: OnTriggerEnter of the trigger's scripts, while its collider is
        /// enabled. As in the engine, Start comes before any trigger call.
        /// </summary>
        public static void Touch(Collider trigger, Collider other)
        {
            // Only the trigger's own scripts are called, and nothing about the other collider is
            // checked. Unity also sends OnTriggerEnter to the other collider's object and needs a
            // Rigidbody on one side.
            StartPending();
            if (trigger.enabled)
                foreach (var b in trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
                    b.Call("OnTriggerEnter", other);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;
        /// <summary>
        /// A plain delegate, replaced by assignment; Unity's onClick is a UnityEvent that takes
        /// listeners through AddListener.
        /// </summary>
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            Engine.pending = (sceneName, operation);
            return operation;
        }
    }
}

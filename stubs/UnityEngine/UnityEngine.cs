// A plain stand-in for the Unity engine, which is not on these machines: only the members that the
// game's scripts (src/) and the start (example/) call, each doing what the scripts rely on.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            SceneManager.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal GameObject parent;
        internal List<GameObject> children = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        private bool active = true;

        /// <summary>Adds the new object to the scene that is being built or played.</summary>
        public GameObject(string name)
        {
            this.name = name;
            SceneManager.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (parent == null || parent.activeInHierarchy);
        public void SetActive(bool value) { active = value; }

        public static GameObject Find(string name) =>
            SceneManager.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable runs here, unlike Unity, which calls Awake on an added
            // MonoBehaviour before AddComponent returns.
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>The object itself first, then its children depth-first in the order they were added.</summary>
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component
    {
        /// <summary>
        /// This is a plain world position, so a child does not move with its parent in this stub,
        /// unlike Unity, where child transforms follow their parent.
        /// </summary>
        public Vector3 position;

        public void SetParent(Transform parent)
        {
            gameObject.parent = parent.gameObject;
            parent.gameObject.children.Add(gameObject);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield at once; the frame loop goes on with it.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // The routine belongs to no object: it goes on when its object is deactivated and
            // stops only on a scene change, unlike Unity, which stops a deactivated object's
            // coroutines.
            Engine.Resume(new Engine.Routine { steps = routine });
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The engine's frame loop, which the start runs once for each frame.</summary>
    public static class Engine
    {
        public const float frameTime = 0.02f;
        internal class Routine { public IEnumerator steps; public double until; }
        internal static List<Routine> routines = new List<Routine>();

        internal static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.steps.MoveNext()) return;
            routine.until = Time.now + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
            routines.Add(routine);
        }

        public static void Frame()
        {
            Time.deltaTime = frameTime * Time.timeScale;
            Time.now += Time.deltaTime;
            Input.NextFrame();
            var scripts = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (MonoBehaviour script in scripts.Where(b => !b.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            scripts.ForEach(b => Call(b, "Update"));
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                body.transform.position = body.transform.position + new Vector3(body.velocity.x * Time.deltaTime, body.velocity.y * Time.deltaTime, 0);
            // The small margin keeps the float sum of frame times from delaying a wait by a frame.
            foreach (Routine routine in routines.Where(r => Time.now + 1e-4 >= r.until).ToList())
                Resume(routine);
            scripts.ForEach(b => Call(b, "LateUpdate"));
            SceneManager.EndFrame();
        }

        private static void Call(MonoBehaviour script, string method) =>
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)
                ?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        internal static double now;
        public static float time => (float)now;
    }

    public enum KeyCode { Escape }

    /// <summary>Axes stay as set; a pressed button or key is down for the next frame only.</summary>
    public static class Input
    {
        private static Dictionary<string, float> axes = new Dictionary<string, float>();
        private static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

        /// <summary>
        /// The set value is returned as it stands, with no smoothing or clamping to -1..1 as
        /// Unity's axes apply.
        /// </summary>
        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
        /// <summary>
        /// This is true only in the frame after a press, unlike Unity, where GetButton stays true
        /// while the button is held.
        /// </summary>
        public static bool GetButton(string name) => down.Contains(name);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void Press(string name) { pressed.Add(name); }
        public static void ResetInputAxes() { axes.Clear(); pressed.Clear(); down.Clear(); }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<string>();
        }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Object.FindObjectsOfType<Collider2D>().Where(c =>
            {
                float dx = c.transform.position.x - point.x, dy = c.transform.position.y - point.y;
                // Each collider counts as a point at its object's position, whatever its shape,
                // and a disabled one still counts, unlike Unity, which tests the shape and skips
                // disabled colliders.
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();
    }

    public class Collider2D : Behaviour { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        /// <summary>The state last played; it stays after the clip ends.</summary>
        public string state;
        public void Play(string state) { this.state = state; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// It prints a line and plays no sound, unlike Unity's AudioSource.Play.
        /// </summary>
        public void Play() { Debug.Log("Sound of " + name + " plays"); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float sqrMagnitude => x * x + y * y + z * z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => System.FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public static class Random
    {
        private static System.Random source = new System.Random();
        public static int Range(int min, int max) => source.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
    }

    public static class Application
    {
        /// <summary>The start ends the program on it; a test host only hears of it.</summary>
        public static event System.Action quitting;
        public static void Quit() { quitting?.Invoke(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public GameObject[] GetRootGameObjects() => SceneManager.objects.Where(o => o.parent == null).ToArray();
    }

    public static class SceneManager
    {
        /// <summary>The scenes by name, each with what builds it; the start registers them, as Unity's build settings do.</summary>
        public static Dictionary<string, System.Action> buildSettings = new Dictionary<string, System.Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        private static string active, pending;

        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string name) { pending = name; }

        /// <summary>At the end of a frame, a requested scene replaces the current one, its coroutines included.</summary>
        internal static void EndFrame()
        {
            if (pending == null) return;
            active = pending;
            pending = null;
            objects.Clear();
            Engine.routines.Clear();
            buildSettings[active]();
        }
    }
}

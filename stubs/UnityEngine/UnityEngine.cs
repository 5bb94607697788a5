// A stand-in for the Unity engine: only what this game calls; no physics, sound or drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Destruction happens at once here, children included, whereas Unity defers it to the end
        /// of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject item)
            {
                foreach (var child in item.children.ToList())
                    Destroy(child);
                item.components.ForEach(c => c.destroyed = true);
                GameObject.all.Remove(item);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// The rotation argument is ignored, and only a Component can be copied; Unity also accepts
        /// a GameObject and applies the rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var part = original as Component;
            var copy = part.gameObject.Copy(null);
            copy.transform.position = position;
            return copy.components[part.gameObject.components.IndexOf(part)] as T;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new();
        internal List<Component> components = new();
        public string tag;
        public bool activeSelf = true;

        public GameObject()
        {
            all.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => GetComponent<Transform>();
        internal IEnumerable<GameObject> children => all.Where(o => o.transform.parent == transform);

        /// <summary>
        /// Inactive objects are included and an undefined tag gives an empty array; Unity returns
        /// only active objects and throws for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(o => o.tag == tag).ToArray();
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// Only sets the flag; unlike in Unity, the object's components keep receiving FixedUpdate.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        public T AddComponent<T>() where T : Component, new() => Attach(new T());

        /// <summary>
        /// A method name that no component has is silently ignored, whereas Unity logs an error by
        /// default.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var part in components)
                part.Send(methodName, value == null ? null : new[] { value });
        }

        T Attach<T>(T part) where T : Component
        {
            part.gameObject = this;
            components.Add(part);
            Host.born.Add(part);
            part.Send("Awake");
            return part;
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject { tag = tag };
            copy.components.Clear();
            foreach (var part in components)
                copy.Attach(part.Clone());
            copy.transform.parent = parent;
            foreach (var child in children.ToList())
                child.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();

        internal Component Clone() => (Component)MemberwiseClone();
        internal void Send(string name, params object[] args) =>
            GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 position;
        /// <summary>
        /// Defaults to zero here, while Unity starts every object at scale (1, 1, 1).
        /// </summary>
        public Vector3 localScale;
        public Transform parent;
        /// <summary>
        /// Always (1, 0, 0); in Unity it follows the rotation.
        /// </summary>
        public Vector3 right => new(1, 0, 0);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal Vector3? target;
        public void MovePosition(Vector2 position) => target = position;
    }

    public class FixedJoint2D : Behaviour { }
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }

    public record Collision2D(GameObject gameObject);

    public class SpriteRenderer : Component { public Color color; }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class Camera : Behaviour
    {
        public static Camera main;
        private void Awake() => main = this;
        /// <summary>
        /// Returns its input unchanged, whereas Unity converts screen coordinates to world
        /// coordinates.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public record struct Vector2(float x, float y)
    {
        public Vector2 normalized => x == 0 && y == 0 ? this : this * (1 / MathF.Sqrt(x * x + y * y));
        public static Vector2 operator *(Vector2 v, float f) => new(v.x * f, v.y * f);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new();
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 v, float f) => new(v.x * f, v.y * f, v.z * f);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    }

    public struct Quaternion { public static Quaternion identity => new(); }

    public enum Color { white, blue, red, green, yellow, cyan, magenta }

    public static class Random
    {
        static System.Random generator = new();
        /// <summary>
        /// A seed drives System.Random, so a given seed yields different numbers than in Unity.
        /// </summary>
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static float GetAxis(string axisName) => Host.axes.GetValueOrDefault(axisName);
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor { public static CursorLockMode lockState; }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public record WaitForSeconds(float seconds);

    public class SerializeField : Attribute { }

    // Not Unity's: the host's part.
    public static class Host
    {
        public static readonly Dictionary<string, Action> scenes = new();
        public static readonly Dictionary<string, float> axes = new();
        public static double time;
        internal static List<Component> born = new();
        static List<(MonoBehaviour owner, IEnumerator routine, double until)> waiting = new();

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        public static void Step(float seconds)
        {
            var starting = born.ToArray();
            born.Clear();
            foreach (var part in starting)
                if (part != null)
                    part.Send("Start");
            time += seconds;
            var parts = GameObject.all.SelectMany(o => o.components).ToArray();
            foreach (var part in parts)
                part.Send("FixedUpdate");
            foreach (var body in parts.OfType<Rigidbody2D>())
            {
                body.transform.position = body.target ?? body.transform.position + body.velocity * seconds;
                body.target = null;
            }
            foreach (var wait in waiting.ToArray())
                if (wait.until <= time + 1e-4)
                {
                    waiting.Remove(wait);
                    if (wait.owner != null)
                        Run(wait.owner, wait.routine);
                }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name);

    public static class SceneManager
    {
        static string active;

        public static Scene GetActiveScene() => new(active);

        /// <summary>
        /// The old objects are destroyed and the new scene is built within this call; Unity
        /// finishes loading on the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (var item in GameObject.all.ToArray())
                Object.Destroy(item);
            active = sceneName;
            Host.scenes[sceneName]();
        }
    }
}

// A plain stand-in for the Unity engine, not Unity: only the members that the game's scripts call,
// and the engine's part that runs them (Awake, Start, Update, Invoke, Destroy, Rigidbody motion).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }

        public static Vector3 ClampMagnitude(Vector3 vector, float maxLength)
        {
            float length = vector.magnitude;
            return length > maxLength ? vector * (maxLength / length) : vector;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Degrees; turns about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z)
        {
            float half = MathF.PI / 360;
            float cx = MathF.Cos(x * half), sx = MathF.Sin(x * half);
            float cy = MathF.Cos(y * half), sy = MathF.Sin(y * half);
            float cz = MathF.Cos(z * half), sz = MathF.Sin(z * half);
            return new Quaternion(cy * sx * cz + sy * cx * sz, sy * cx * cz - cy * sx * sz,
                                  cy * cx * sz - sy * sx * cz, cy * cx * cz + sy * sx * sz);
        }
    }

    public enum ForceMode { VelocityChange }

    public class Object
    {
        /// <summary>
        /// Makes an empty object with only a Transform, unlike Unity, which copies the original's
        /// components and children.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>
        /// Only drops the object from the scene and its parent after t seconds: unlike Unity, its
        /// children stay in the scene and it never compares equal to null.
        /// </summary>
        public static void Destroy(GameObject obj, float t = 0) => Engine.Later(t, () =>
        {
            Engine.scene.Remove(obj);
            obj.transform.SetParent(null);
        });
    }

    public class GameObject : Object
    {
        public string name;
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        /// <summary>
        /// Only sets this flag, so children of an inactive parent still run here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }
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

    public class BoxCollider : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        Transform parent;
        readonly List<Transform> children = new List<Transform>();

        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.GetEnumerator();

        /// <summary>
        /// Parenting moves nothing: unlike Unity, each position is an independent world value that
        /// a parent's movement leaves alone.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) =>
            Engine.Later(time, () => { if (Engine.scene.Contains(gameObject)) Call(methodName); });

        internal void Call(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public static class Input
    {
        public static Vector3 mousePosition; // set by the host
        public static bool mouseHeld;        // set by the host: the left button is down
        internal static bool heldBefore;

        /// <summary>
        /// Ignores which button is asked, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => mouseHeld;
        public static bool GetMouseButtonDown(int button) => mouseHeld && !heldBefore;
    }

    public static class Time
    {
        /// <summary>
        /// Fixed, unlike Unity, where it is each frame's measured time.
        /// </summary>
        public static float deltaTime = 1f / 60;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // The host's side: the one scene, and the call that runs a frame of it.
    public static class Engine
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<(float at, Action action)> later = new List<(float, Action)>();
        static float now;

        public static void NewScene()
        {
            scene.Clear();
            later.Clear();
            now = 0;
            Input.mouseHeld = Input.heldBefore = false;
        }

        internal static void Later(float time, Action action) => later.Add((now + time, action));

        public static void Frame()
        {
            foreach (var go in scene.Where(go => go.activeSelf).ToList())
                foreach (var script in go.components.OfType<MonoBehaviour>().ToList())
                    if (script.enabled)
                    {
                        if (!script.started) { script.started = true; script.Call("Start"); }
                        script.Call("Update");
                    }
            foreach (var go in scene.Where(go => go.activeSelf))
            {
                var body = go.GetComponent<Rigidbody>();
                // Bodies move by velocity only; Unity would also apply gravity and collisions.
                if (body != null) go.transform.position += body.velocity * Time.deltaTime;
            }
            Input.heldBefore = Input.mouseHeld;
            now += Time.deltaTime;
            var due = later.FindAll(l => l.at <= now);
            later.RemoveAll(l => l.at <= now);
            due.ForEach(l => l.action());
        }
    }
}

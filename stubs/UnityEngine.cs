// Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.SceneManagement): only the
// members the game's scripts call, with Unity's meaning, and Engine.Step and Engine.Clear for the
// host's part. Nothing is rendered and no physics is simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 n => new N.Vector3(x, y, z);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => n.Length();
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.n + b.n);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.n - b.n);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.n);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.n * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        N.Quaternion q;
        Quaternion(N.Quaternion q) { this.q = q; }
        const float Deg = MathF.PI / 180;
        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
        // Unity turns about z, then x, then y, as yaw-pitch-roll does.
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Deg, x * Deg, z * Deg));
        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            if (forward.magnitude < 1e-5f) return identity;
            var f = N.Vector3.Normalize(forward.n);
            var r = N.Vector3.Normalize(N.Vector3.Cross(up.n, f));
            var u = N.Vector3.Cross(f, r);
            return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
        }
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion a, Vector3 v) => new Vector3(N.Vector3.Transform(v.n, a.q));
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color yellow => new Color { r = 1, g = 0.92f, b = 0.016f, a = 1 };
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        // Unity's null rule: a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Makes an empty object named after the original plus (Clone), copying only its tag and
        /// layer; Unity copies the whole object with its components and children.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
        /// <summary>
        /// Destroys at once and leaves children alone; Unity waits until after the current Update
        /// loop and destroys a GameObject's children with it.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject g)
            {
                GameObject.all.Remove(g);
                g.components.ForEach(c => c.destroyed = true);
            }
            o.destroyed = true;
        }
        public static void DestroyImmediate(Object o) => Destroy(o);
        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept = true;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            // Awake runs here even on an inactive object; Unity runs it only once the object is
            // active.
            Engine.Call(c, "Awake");
            return c;
        }
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T GetComponentInParent<T>() where T : Component =>
            GetComponent<T>() ?? (transform.parent == null ? null : transform.parent.gameObject.GetComponentInParent<T>());
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// A message no component takes throws here, where Unity only logs an error, and it reaches
        /// an inactive object too, which Unity skips.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var c in components.ToList()) received |= Engine.Call(c, methodName, value);
            if (!received) throw new InvalidOperationException($"SendMessage {methodName} has no receiver!");
        }
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeSelf && g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.activeSelf && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
        public Vector3 forward => rotation * Vector3.forward;
        public void Rotate(float x, float y, float z) => rotation *= Quaternion.Euler(x, y, z);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        // ForceMode.Force over one physics step.
        public void AddForce(Vector3 force) => velocity += force * (Time.fixedDeltaTime / mass);
        public bool IsSleeping() => velocity.magnitude < 0.01f;
    }

    public class Collider : Component { }

    public struct ContactPoint { public Vector3 point; }

    public class Collision
    {
        public Collision(Collider collider, Vector3 point)
        {
            this.collider = collider;
            contacts = new[] { new ContactPoint { point = point } };
        }
        public Collider collider { get; }
        public ContactPoint[] contacts { get; }
        public Rigidbody rigidbody => collider.gameObject.GetComponentInParent<Rigidbody>();
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
    }

    public static class Physics
    {
        // Each collider is taken as a sphere of half its largest scale axis.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var d = direction.normalized.n;
            foreach (var g in GameObject.all)
            {
                var c = g.GetComponent<Collider>();
                if (c == null || !g.activeSelf || (layerMask & 1 << g.layer) == 0) continue;
                var s = g.transform.localScale;
                float r = Math.Max(s.x, Math.Max(s.y, s.z)) / 2;
                var to = (g.transform.position - origin).n;
                float along = N.Vector3.Dot(to, d), miss = to.LengthSquared() - along * along;
                if (to.Length() <= r || along < 0 || miss > r * r) continue;
                float distance = along - MathF.Sqrt(r * r - miss);
                if (distance > maxDistance || hitInfo.collider != null && distance >= hitInfo.distance) continue;
                hitInfo = new RaycastHit { collider = c, distance = distance, point = new Vector3(origin.n + d * distance) };
            }
            return hitInfo.collider != null;
        }
    }

    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Player", "Enemy" };
        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
    }

    public static class Time
    {
        public static float timeScale = 1, unscaledDeltaTime, fixedDeltaTime = 0.02f;
        public static float deltaTime => unscaledDeltaTime * timeScale;
        internal static float time;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// Values live only in memory for this run; Unity keeps them between runs.
        /// </summary>
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    /// <summary>The host's part: frames, as the engine's player loop runs them, and a fresh start.</summary>
    public static class Engine
    {
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();

        internal static bool Call(object target, string method, object value = null)
        {
            var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
            return true;
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) coroutines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        /// <summary>One frame: Start once before a behaviour's first Update, Update on active behaviours, then the coroutines due.</summary>
        public static void Step(float deltaTime = 1 / 60f)
        {
            Time.unscaledDeltaTime = deltaTime;
            Time.time += Time.deltaTime;
            var behaviours = GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours.Where(b => !b.destroyed && b.gameObject.activeSelf)) Call(b, "Update");
            foreach (var c in coroutines.ToList())
            {
                // A switched-off or destroyed object's coroutines stop, as in Unity.
                if (c.owner.destroyed || !c.owner.gameObject.activeSelf) coroutines.Remove(c);
                else if (c.due <= Time.time)
                {
                    coroutines.Remove(c);
                    Run(c.owner, c.routine);
                }
            }
        }

        /// <summary>A fresh start of the game: no objects, no coroutines, time at zero, scene 0, new ad services.</summary>
        public static void Clear()
        {
            GameObject.all.ToList().ForEach(Object.Destroy);
            coroutines.Clear();
            Time.time = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            SceneManagement.SceneManager.active = 0;
            admob.Admob.instance = null;
            Advertisements.Advertisement.shown.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        internal static int active;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };
        public static void LoadScene(int sceneBuildIndex)
        {
            // Unloads at once and keeps only objects marked themselves, so children of a kept
            // object are destroyed; Unity finishes the load in the next frame and keeps a kept
            // root's children.
            GameObject.all.Where(g => !g.kept).ToList().ForEach(Object.Destroy);
            active = sceneBuildIndex;
        }
    }
}

// Plain stand-in for the Unity engine (UnityEngine): objects and components, the frame loop,
// time, input and the types that only hold state. It renders nothing; the host drives it through
// Engine, SceneManager.Load, Input.Hold and Input.Release.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool alive => !destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || !a.alive;
            bool bNull = b is null || !b.alive;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Clones the original's whole object into the active scene as the parent's child, at the
        /// parent's position. References that lead inside the original lead to the clone's parts.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = Clone(source, map);
            clone.name = source.name + "(Clone)";
            clone.transform.SetParent(parent);
            // The clone sits exactly at the parent's position and the original's own position is
            // dropped; Unity keeps it as an offset under the parent.
            clone.transform.position = parent.position;
            foreach (Component copy in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(copy) is Object value && map.TryGetValue(value, out Object mapped))
                        {
                            field.SetValue(copy, mapped);
                        }
                    }
                }
            }
            Engine.Wake(clone);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
            {
                // A shallow copy: array and list fields stay shared between original and clone,
                // where Unity's Instantiate gives the clone its own serialized collections.
                var clone = (Component)component.MemberwiseClone();
                if (clone is MonoBehaviour script)
                {
                    script.awoken = script.started = false;
                }
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                Transform childCopy = Clone(child.gameObject, map).transform;
                childCopy.SetParent(copy.transform);
                childCopy.localPosition = child.localPosition;
            }
            return copy;
        }

        /// <summary>
        /// Takes effect at the end of the frame, children included.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.doomed.Add(obj);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.Live.SelectMany(g => g.GetComponents<Component>()).Where(type.IsInstanceOfType).ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        /// <summary>
        /// Host-facing: a prefab, which lies in no scene and is only copied by Instantiate.
        /// </summary>
        public bool template;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Lands in the active scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => alive && active && !template && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes: there is no OnEnable or OnDisable, and a first activation's
            // Awake waits for the next Frame, where Unity runs these at once.
            active = value;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => c.alive).OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake here; it comes from SceneManager.Load's wake, from Instantiate or from the
            // next Frame, while Unity calls Awake inside AddComponent on an active object.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// Any string works as a tag; Unity throws for a tag that is not defined in its tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;

        internal override bool alive => !destroyed && gameObject.alive;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Calls the method by name on every script of this object.
        /// </summary>
        public void SendMessage(string methodName)
        {
            if (!Engine.Send(gameObject, methodName))
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Calls the method after the given seconds of scaled time, unless this object is destroyed.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// World position: a child moves with its parent.
        /// </summary>
        public Vector3 position
        {
            // Parent rotation and scale are ignored, unlike Unity, which applies both to a child's
            // world position.
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }
    }

    public class RectTransform : Transform
    {
    }

    /// <summary>
    /// Host-facing: the objects of the active scene and one frame of the loop.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Object> doomed = new List<Object>();

        /// <summary>
        /// The active, living objects of the active scene, in the order they were made.
        /// </summary>
        public static List<GameObject> Live => objects.Where(g => g.activeInHierarchy).ToList();

        static List<MonoBehaviour> Scripts => Live.SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(s => s.enabled).ToList();

        /// <summary>
        /// Start for new scripts, physics, Update, due Invokes, end-of-frame destroys, then a pending
        /// scene load.
        /// </summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Input.NextFrame();
            foreach (MonoBehaviour script in Scripts.Where(s => !s.started))
            {
                Wake(script.gameObject);
                script.started = true;
                Call(script, "Start");
            }
            // Physics steps once per frame with that frame's delta, where Unity steps in
            // FixedUpdate on its own fixed timestep, zero or more times a frame.
            Physics2D.Step();
            foreach (MonoBehaviour script in Scripts.Where(s => s.started))
            {
                if (script.gameObject.activeInHierarchy)
                {
                    Call(script, "Update");
                }
            }
            var due = invokes.Where(i => i.time <= Time.time).ToList();
            invokes.RemoveAll(due.Contains);
            foreach (var invoke in due.Where(i => i.target.alive))
            {
                Call(invoke.target, invoke.method);
            }
            foreach (Object obj in doomed)
            {
                Kill(obj);
            }
            doomed.Clear();
            objects.RemoveAll(g => g.destroyed);
            SceneManagement.SceneManager.LoadPending();
        }

        static void Kill(Object obj)
        {
            // Destroyed objects are only flagged; no OnDestroy is sent, unlike Unity.
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                gameObject.transform.children.ToList().ForEach(child => Kill(child.gameObject));
            }
        }

        internal static void Clear()
        {
            objects.ForEach(g => g.destroyed = true);
            objects.Clear();
            invokes.Clear();
            doomed.Clear();
        }

        /// <summary>
        /// Runs Awake once on each script of the object and its active children.
        /// </summary>
        internal static void Wake(GameObject root)
        {
            if (!root.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour script in root.GetComponents<MonoBehaviour>().Where(s => !s.awoken))
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            root.transform.children.ToList().ForEach(child => Wake(child.gameObject));
        }

        /// <summary>
        /// Sends a message to every script of the object; false when none has that method.
        /// </summary>
        internal static bool Send(GameObject target, string method, params object[] args)
        {
            bool received = false;
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            {
                received |= Call(script, method, args);
            }
            return received;
        }

        static bool Call(MonoBehaviour script, string method, params object[] args)
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null)
            {
                return false;
            }
            try
            {
                info.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Debug.LogError(e.InnerException);
            }
            return true;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame lasts exactly one sixtieth of a second, where Unity measures the real frame
        /// time.
        /// </summary>
        public static float unscaledDeltaTime => 1f / 60;
        public static float deltaTime => unscaledDeltaTime * timeScale;
        public static float time;
    }

    public enum KeyCode
    {
        W,
        S,
        Escape,
        Mouse0
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>
        /// True only in the frame after the key was released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        public static void Hold(KeyCode key)
        {
            held.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (held.Remove(key))
            {
                released.Add(key);
            }
        }

        internal static void NextFrame()
        {
            up.Clear();
            up.UnionWith(released);
            released.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static string persistentDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PaddleGame");
        /// <summary>
        /// Host-facing: set by Quit; the host then exits.
        /// </summary>
        public static bool quitRequested;

        public static void Quit()
        {
            // Only raises the flag the host checks; nothing shuts down here, unlike Unity's
            // player.
            quitRequested = true;
        }
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        /// <summary>
        /// Both ends can come out, in either order.
        /// </summary>
        public static float Range(float min, float max) => min + (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min);

        /// <summary>
        /// max is left out.
        /// </summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 right => new Vector2(1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        /// <summary>
        /// A zero vector gives NaN parts here, where Unity returns the zero vector.
        /// </summary>
        public Vector2 normalized => this * (1 / magnitude);

        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class ParticleSystem : Component
    {
        // Plays on awake, as Unity's default.
        public bool isPlaying = true;

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            // Logs the clip's name and plays no audio.
            Debug.Log("sound: " + clip.name);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Host-facing: the scene's animation events, a method sent to this object when the named
        /// bool turns true.
        /// </summary>
        public readonly Dictionary<string, string> events = new Dictionary<string, string>();

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            bools[name] = value;
            // The event method is sent the moment the bool turns true, where Unity fires animation
            // events at keyframe times while a clip plays.
            if (value && !was && events.TryGetValue(name, out string method))
            {
                SendMessage(method);
            }
        }
    }
}

namespace UnityEngine.Scripting
{
    public class PreserveAttribute : Attribute
    {
    }
}

// Only imported by the scripts; the type makes the namespace exist in the built assembly.
namespace UnityEngine.EventSystems
{
    internal class Placeholder
    {
    }
}

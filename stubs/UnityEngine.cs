// Stand-in for the Unity engine (UnityEngine): only the members the game calls, each doing the plain thing.
// There is no renderer, physics, audio or device: sounds and forces do nothing, sprites are blank.
// The player loop that drives these objects is in UnityPlayer.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// The argument is cast to GameObject, so only objects can be cloned here, whereas Unity
        /// also clones components. The copy gets shallow copies of the components but no children,
        /// whereas Unity clones the whole hierarchy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in source.GetComponents<Component>().Where(c => !(c is Transform)))
                copy.Add(c.Copy());
            return copy;
        }
    }

    public class GameObject : Object
    {
        List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            UnityPlayer.objects.Add(this);
        }

        internal T Add<T>(T c) where T : Component
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new() => Add(new T());
        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public void SetActive(bool value) => activeSelf = value;
        public static GameObject Find(string name) => UnityPlayer.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => UnityPlayer.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        /// <summary>
        /// A message that no component handles is dropped silently here, whereas Unity by default
        /// logs an error for a missing receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
                return;
            foreach (var b in GetComponents<Behaviour>())
                if (b.enabled)
                    UnityPlayer.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Copy()
        {
            var c = (Component)MemberwiseClone();
            if (c is Behaviour b)
                b.awoken = b.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => UnityPlayer.StartCoroutine(this, routine);
        public void StopAllCoroutines() => UnityPlayer.coroutines.RemoveAll(c => c.owner == this);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        Transform parentTransform;
        List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // World position is only the sum of the parent positions, so parent rotation and scale
            // are ignored, unlike Unity. Rotation is also one value, with no separate local and
            // world rotation.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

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

        public Transform GetChild(int index) => children[index];
        public Vector3 forward => Vector3.From(N.Vector3.Transform(N.Vector3.UnitZ, rotation.q));
        public void Rotate(float x, float y, float z) => rotation = new Quaternion(rotation.q * Quaternion.Euler(x, y, z).q);

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            rotation = new Quaternion(N.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(d.x, d.z), -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), 0));
        }
    }

    public class RectTransform : Transform { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        internal N.Vector3 v => new N.Vector3(x, y, z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.v + b.v);
        public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.v - b.v);
        public static Vector3 operator *(Vector3 a, float d) => From(a.v * d);
        public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a.v, b.v);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
    }

    public struct Quaternion
    {
        internal N.Quaternion q;
        internal Quaternion(N.Quaternion q) => this.q = q;
        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
        const float Deg2Rad = MathF.PI / 180;

        // Unity's order: z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Deg2Rad, x * Deg2Rad, z * Deg2Rad));
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => UnityPlayer.FrameTime * timeScale;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void Save() { } // kept in memory while the program runs
    }

    public static class Application
    {
        public static int loadedLevel => UnityPlayer.loadedLevel;
        public static string loadedLevelName => UnityPlayer.scenes[loadedLevel].name;
        public static void LoadLevel(int index) => UnityPlayer.pending = index;

        public static void LoadLevel(string name)
        {
            foreach (var s in UnityPlayer.scenes.Where(s => s.Value.name == name))
            {
                LoadLevel(s.Key);
                return;
            }
            Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        public static void Quit() => UnityPlayer.quit = true;
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Resources
    {
        // The art is not here: a blank sprite named by its path.
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static KeyCode? released;
        public static bool GetKeyUp(KeyCode key) => released == key;
    }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public void Play() { }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public void AddForce(Vector3 force) { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject;
        internal Collision(GameObject other) => gameObject = other;
    }

    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
        public float speed = 3.5f;
        bool stopped;
        /// <summary>
        /// This is the straight-line distance, and Update moves straight toward the destination at
        /// a fixed speed. Unity's agent follows a path on the navigation mesh, with acceleration.
        /// </summary>
        public float remainingDistance => Vector3.Distance(transform.position, destination);
        public void Stop() => stopped = true;
        public void Resume() => stopped = false;

        void Update()
        {
            if (!stopped)
                transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Behaviour { }

    public class Dropdown : Behaviour
    {
        public int value { get; set; }
    }
}

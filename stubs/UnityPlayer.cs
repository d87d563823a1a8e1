// Stand-in for the Unity player's loop: the build list of scenes, loading, frames, messages, coroutines and contacts.
// A frame is 0.02 s of game time times Time.timeScale: FixedUpdate and OnTriggerStay (while time runs),
// Update, then the coroutines that are due, then the plug-ins' answers (UnitySendMessage) sent since the last frame;
// a level asked for during a frame is loaded at its end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class UnityPlayer
    {
        public const float FrameTime = 0.02f;
        // Build index -> the scene's name and the code that makes its objects.
        public static Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        public static List<GameObject> objects = new List<GameObject>();
        public static int loadedLevel;
        public static bool quit;
        internal static int? pending;
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Action> answers = new List<Action>();
        static List<(GameObject a, GameObject b)> contacts = new List<(GameObject, GameObject)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double time;

        public static void Load(int index)
        {
            pending = null;
            objects.Clear();
            coroutines.Clear();
            contacts.Clear();
            loadedLevel = index;
            scenes[index].build();
            Wake();
        }

        public static void Frame(KeyCode? released = null)
        {
            Wake();
            Input.released = released;
            time += Time.deltaTime;
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                foreach (var (a, b) in contacts.ToArray())
                {
                    a.SendMessage("OnTriggerStay", b.GetComponent<Collider>());
                    b.SendMessage("OnTriggerStay", a.GetComponent<Collider>());
                }
            }
            Send("Update");
            // A coroutine started during this frame's Update is due again in the pass below. In
            // Unity, a yield of null resumes only in the next frame.
            foreach (var c in coroutines.ToArray())
                if (coroutines.Contains(c) && time + 1e-6 >= c.resumeAt)
                    Step(c);
            var due = answers.ToArray();
            answers.Clear();
            foreach (var answer in due)
                answer();
            Input.released = null;
            if (pending != null)
                Load(pending.Value);
        }

        public static void Enter(GameObject a, GameObject b)
        {
            contacts.Add((a, b));
            a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
            b.SendMessage("OnTriggerEnter", a.GetComponent<Collider>());
        }

        public static void Exit(GameObject a, GameObject b)
        {
            contacts.RemoveAll(c => c == (a, b) || c == (b, a));
            a.SendMessage("OnTriggerExit", b.GetComponent<Collider>());
            b.SendMessage("OnTriggerExit", a.GetComponent<Collider>());
        }

        public static void Hit(GameObject a, GameObject b)
        {
            a.SendMessage("OnCollisionEnter", new Collision(b));
            b.SendMessage("OnCollisionEnter", new Collision(a));
        }

        // Awake, then Start, once each, for the enabled behaviours of active objects that have not had them.
        static void Wake()
        {
            // Awake goes only to enabled behaviours here. Unity also calls Awake on a disabled
            // script of an active object. No OnEnable is sent.
            for (var awake = Behaviours().Where(b => !b.awoken).ToList(); awake.Count > 0; awake = Behaviours().Where(b => !b.awoken).ToList())
                foreach (var b in awake)
                {
                    b.awoken = true;
                    Call(b, "Awake", null);
                }
            foreach (var b in Behaviours().Where(b => b.awoken && !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start", null);
            }
        }

        static IEnumerable<Behaviour> Behaviours() =>
            objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Behaviour>()).Where(b => b.enabled);

        static void Send(string message)
        {
            foreach (var o in objects.ToArray())
                o.SendMessage(message);
        }

        // Calls a script's method as the engine does: a script's exception is logged and the player goes on.
        internal static void Call(object target, string method, object value)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
                Call(target, m, m.GetParameters().Length == 0 ? null : new[] { value });
        }

        public static void Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs a coroutine to its next yield; one whose object is no longer active stops, as in Unity.
        static void Step(Coroutine c)
        {
            try
            {
                if (c.owner.gameObject.activeInHierarchy && c.routine.MoveNext())
                {
                    c.resumeAt = time + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            coroutines.Remove(c);
        }
    }
}

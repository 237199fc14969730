// Plain stand-in for the Unity engine: the frame loop that a host runs, and the clock. The example
// and the tests call Engine.Run in place of the engine's player.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Empties the scene and resets the clock and PlayerPrefs, as a fresh start of the game.</summary>
        public static void Reset()
        {
            GameObject.all.Clear();
            routines.Clear();
            touching.Clear();
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            Time.frameCount = 0;
            Application.requestedLevel = null;
        }

        /// <summary>
        /// Each frame: Awake and Start for what has become active, then FixedUpdate, Rigidbody motion
        /// and triggers while time runs, Update, coroutines and LateUpdate.
        /// </summary>
        public static void Run(int frames = 1)
        {
            for (int f = 0; f < frames; f++)
            {
                Time.frameCount++;
                List<Component> all = GameObject.all.SelectMany(g => g.components).ToList();
                foreach (Component c in all.Where(c => c.state == 0 && c.gameObject.activeInHierarchy))
                {
                    c.state = 1;
                    Send(c, "Awake");
                }
                foreach (Component c in all.Where(c => c.state == 1 && Runs(c)))
                {
                    c.state = 2;
                    Send(c, "Start");
                }
                if (Time.timeScale > 0)
                {
                    Call(all, "FixedUpdate");
                    Triggers();
                }
                Call(all, "Update");
                foreach (var (owner, routine) in routines.ToList())
                {
                    if (!owner.gameObject.activeInHierarchy || routine.Current is WaitForSeconds w && (w.left -= Time.deltaTime) > 0)
                    {
                        continue;
                    }
                    if (!routine.MoveNext())
                    {
                        routines.Remove((owner, routine));
                    }
                }
                Call(all, "LateUpdate");
            }
        }

        static bool Runs(Component c) => c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        static void Call(IEnumerable<Component> components, string message, params object[] args)
        {
            foreach (Component c in components.ToList())
            {
                if (c.state == 2 && Runs(c))
                {
                    Send(c, message, args);
                }
            }
        }

        /// <summary>Calls the method of that name, private ones too, as the engine sends its messages.</summary>
        static void Send(Component c, string message, params object[] args)
        {
            c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>Two overlapping colliders, one a trigger: OnTriggerEnter once, then OnTriggerStay, to both.</summary>
        static void Triggers()
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
                        && (a.transform.position - b.transform.position).magnitude < a.radius + b.radius)
                    {
                        string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                        now.Add((a, b));
                        Call(a.gameObject.components, message, b);
                        Call(b.gameObject.components, message, a);
                    }
                }
            }
            touching = now;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;

        /// <summary>One fixed step of scaled time: 0 while the game is paused.</summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
    }

    public class WaitForSeconds
    {
        internal float left;

        public WaitForSeconds(float seconds)
        {
            left = seconds;
        }
    }
}

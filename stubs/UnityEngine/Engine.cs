// Stand-in for the Unity engine, written for this project: the frame step that the host (the example
// or a test) calls, with time, held keys and the console log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Components of active objects.
        internal static IEnumerable<T> All<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

        // One frame of dt seconds with these keys held.
        public static void Step(float dt, params KeyCode[] held)
        {
            Time.time += dt;
            Time.deltaTime = dt;
            Time.frameCount++;
            Input.Hold(held);
            foreach (Behaviour b in All<Behaviour>().Where(b => !b.awoken).ToArray())
            {
                b.awoken = true;
                Send(b, "Awake");
                if (b.enabled)
                {
                    Send(b, "OnEnable");
                }
            }
            foreach (Behaviour b in All<Behaviour>().Where(b => !b.started).ToArray())
            {
                if (b.live)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Call("FixedUpdate");
            foreach (Rigidbody body in All<Rigidbody>().ToArray())
            {
                body.Move(dt);
            }
            Triggers();
            Call("Update");
            Call("LateUpdate");
        }

        // Destroys every object and sets time and keys back, for a new scene.
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
            {
                Object.Destroy(g);
            }
            touching.Clear();
            Time.time = Time.deltaTime = Time.frameCount = 0;
            Input.Hold(new KeyCode[0]);
        }

        static void Call(string message)
        {
            foreach (Behaviour b in All<Behaviour>().ToArray())
            {
                if (b.live && b.started)
                {
                    Send(b, message);
                }
            }
        }

        // Each overlapping pair of colliders of which one is a trigger: enter, stay, then exit.
        static void Triggers()
        {
            Collider[] colliders = Physics.Colliders(~0).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) <= a.extent + b.extent)
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var pair in now)
            {
                Touch(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)))
            {
                Touch(pair, "OnTriggerExit");
            }
            touching = now;
        }

        static void Touch((Collider a, Collider b) pair, string message)
        {
            foreach (var (self, other) in new[] { pair, (pair.b, pair.a) })
            {
                foreach (Behaviour b in self.gameObject.components.OfType<Behaviour>().ToArray())
                {
                    if (self && other && b.live && b.started)
                    {
                        Send(b, message, other);
                    }
                }
            }
        }

        // Messages go by name, with the collider where the method takes one.
        internal static void Send(Component c, string message, object argument = null)
        {
            if (c.destroyed)
            {
                return;
            }
            var key = (c.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                methods[key] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                // As in the engine, a failing message is logged and the frame goes on.
                Console.Error.WriteLine($"{c.GetType().Name}.{message}: {e.InnerException}");
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None, Space, Minus, Equals, Semicolon, Mouse0, UpArrow, DownArrow, RightArrow, LeftArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    // The host holds keys for a step; a key is down in the step in which it became held.
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
        static Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode> { ["Jump"] = KeyCode.Space, ["Fire1"] = KeyCode.Mouse0 };

        internal static void Hold(KeyCode[] keys)
        {
            heldBefore = held;
            held = new HashSet<KeyCode>(keys);
        }

        static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);

        public static bool anyKeyDown => held.Any(GetKeyDown);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetButton(string buttonName) => GetKey(buttons[buttonName]);
        public static bool GetButtonDown(string buttonName) => GetKeyDown(buttons[buttonName]);

        /// <summary>
        /// Unity smooths keyboard axes over time. Here the value jumps straight to -1, 0 or 1, and
        /// every name other than Horizontal reads the up and down arrows.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.LeftArrow, KeyCode.RightArrow)
            : Axis(KeyCode.DownArrow, KeyCode.UpArrow);

        static float Axis(KeyCode negative, KeyCode positive) => (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Writes to standard output just like Log, with nothing marking it as a warning.
        /// </summary>
        public static void LogWarning(object message) => Console.WriteLine(message);
    }
}

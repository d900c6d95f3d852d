// Stand-in for what the Unity engine does at load and each frame; not a Unity API. The host (example/)
// calls it to load the game's assembly, run its frames and set the input axes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> templates = new List<GameObject>();
        static readonly List<KeyValuePair<int, Action>> due = new List<KeyValuePair<int, Action>>();
        static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();

        /// <summary>
        /// The game's scripts, compiled as the engine compiles a project's scripts.
        /// </summary>
        public static Assembly Game { get { return Assembly.Load("Assembly-CSharp"); } }

        /// <summary>
        /// The live objects of the scene, children included.
        /// </summary>
        public static IEnumerable<GameObject> Scene { get { return scene.ToList(); } }

        public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }

        /// <summary>
        /// Runs every static method of the game marked [RuntimeInitializeOnLoadMethod].
        /// </summary>
        public static void Load()
        {
            foreach (var method in Game.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                {
                    method.Invoke(null, null);
                }
            }
        }

        /// <summary>
        /// One frame: Start once on each behaviour before its first Update, Update on every live
        /// behaviour, then each Rigidbody moves by its velocity, triggers are sent, due Invoke calls
        /// and delayed Destroys run, and the time advances.
        /// </summary>
        public static void Frame()
        {
            var behaviours = scene.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours)
            {
                Call(behaviour, "Update");
            }
            foreach (var body in scene.SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }
            SendTriggers();
            foreach (var call in due.Where(d => d.Key <= Time.frame).ToList())
            {
                due.Remove(call);
                call.Value();
            }
            Time.frame++;
        }

        /// <summary>
        /// OnTriggerEnter goes to the behaviours of both objects when two sphere colliders, one of
        /// them on an object with a Rigidbody, begin to overlap.
        /// </summary>
        static void SendTriggers()
        {
            var colliders = scene.SelectMany(o => o.components.OfType<SphereCollider>()).ToList();
            foreach (var a in colliders)
            {
                foreach (var b in colliders.Where(c => c.GetInstanceID() > a.GetInstanceID()))
                {
                    if (!a || !b || a.gameObject == b.gameObject || (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null))
                    {
                        continue;
                    }
                    var pair = (a.GetInstanceID(), b.GetInstanceID());
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                    {
                        touching.Remove(pair);
                    }
                    else if (touching.Add(pair))
                    {
                        SendTrigger(a.gameObject, b);
                        SendTrigger(b.gameObject, a);
                    }
                }
            }
        }

        static void SendTrigger(GameObject target, Collider other)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, "OnTriggerEnter", other);
            }
        }

        internal static void Later(float seconds, Action action)
        {
            due.Add(new KeyValuePair<int, Action>(Time.frame + (int)Math.Ceiling(seconds / Time.deltaTime - 1e-3), action));
        }

        /// <summary>
        /// Calls a behaviour's method by name, public or private, if the behaviour is live and has
        /// it. A script's exception is printed to standard error and the frame goes on.
        /// </summary>
        internal static void Call(MonoBehaviour behaviour, string methodName, params object[] arguments)
        {
            var method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (!behaviour || method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : arguments, null);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
    }
}

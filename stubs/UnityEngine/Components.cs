// Stand-in for the Unity engine's data components, assets, attributes and small services (Debug, Time,
// Input, Resources). The renderer is not rebuilt: a TextMesh prints its text, and nothing else is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// Every frame is the same fixed step; fixedTime is the sum of the steps run so far.
    /// </summary>
    public static class Time
    {
        internal static int frame;

        public static float deltaTime { get { return 0.02f; } }
        public static float fixedTime { get { return frame * deltaTime; } }
    }

    /// <summary>
    /// The keyboard's stand-in: an axis reads what the host last set (Engine.SetAxis), 0 until then.
    /// </summary>
    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var value) ? value : 0; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        /// <summary>
        /// Reads the placeholder Resources/path.prefab beside the build: one component type name a
        /// line, each optionally followed by field=value for a number field. Null when there is none.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
            if (!loaded.ContainsKey(path) && File.Exists(file))
            {
                var template = new GameObject(Path.GetFileName(path), Engine.templates);
                foreach (var words in File.ReadAllLines(file).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(w => w.Length > 0))
                {
                    var type = typeof(Object).Assembly.GetType("UnityEngine." + words[0]) ?? Engine.Game.GetType(words[0]);
                    var component = template.AddComponent(type);
                    foreach (var setting in words.Skip(1).Select(w => w.Split('=')))
                    {
                        var field = type.GetField(setting[0]);
                        field.SetValue(component, Convert.ChangeType(double.Parse(setting[1], CultureInfo.InvariantCulture), field.FieldType));
                    }
                }
                loaded[path] = template;
            }
            return loaded.TryGetValue(path, out var found) ? found : null;
        }

        /// <summary>
        /// Scene objects and loaded templates, with their components.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var objects = Engine.scene.Concat(Engine.templates).ToList();
            return objects.Cast<Object>().Concat(objects.SelectMany(o => o.components)).OfType<T>().ToArray();
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class TextMesh : Component
    {
        string shown;

        /// <summary>
        /// The renderer's stand-in: setting the text prints "object name: text".
        /// </summary>
        public string text
        {
            get { return shown; }
            set
            {
                shown = value;
                Console.WriteLine(gameObject.name + ": " + value);
            }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Mesh : Object
    {
        readonly List<int[]> subMeshes = new List<int[]>();

        public Vector3[] normals { get; set; } = new Vector3[0];
        public int subMeshCount { get { return subMeshes.Count; } }

        public int[] GetTriangles(int submesh) { return (int[])subMeshes[submesh].Clone(); }

        /// <summary>
        /// Setting the submesh after the last one adds it.
        /// </summary>
        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh == subMeshes.Count)
            {
                subMeshes.Add(null);
            }
            subMeshes[submesh] = (int[])triangles.Clone();
        }
    }

    /// <summary>
    /// Nothing is simulated: the system holds maxParticles white particles from the start, which
    /// GetParticles reads and SetParticles replaces.
    /// </summary>
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Color startColor;
            public Vector3 velocity;
            public float remainingLifetime;
        }

        public struct MinMaxCurve
        {
            public float constantMax;
        }

        public struct MainModule
        {
            public int maxParticles;
            public MinMaxCurve startLifetime;
        }

        public MainModule main = new MainModule { maxParticles = 100, startLifetime = new MinMaxCurve { constantMax = 5 } };
        Particle[] particles;

        Particle[] Particles
        {
            get
            {
                return particles ??= Enumerable.Repeat(new Particle { startColor = new Color(1, 1, 1, 1), remainingLifetime = main.startLifetime.constantMax }, main.maxParticles).ToArray();
            }
        }

        public int GetParticles(Particle[] into)
        {
            int count = Math.Min(into.Length, Particles.Length);
            Array.Copy(Particles, into, count);
            return count;
        }

        public void SetParticles(Particle[] from, int size) { particles = from.Take(size).ToArray(); }

        /// <summary>
        /// Stops emitting; the stand-in never emits, so the particles stay as they are.
        /// </summary>
        public void Stop() { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// The renderer is not rebuilt: any non-empty name finds a shader, none otherwise.
        /// </summary>
        public static Shader Find(string name) { return string.IsNullOrEmpty(name) ? null : new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader.name; }
    }
}

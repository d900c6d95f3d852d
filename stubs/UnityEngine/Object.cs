// Stand-in for the Unity engine's objects and scene: Object, GameObject, Component, MonoBehaviour and
// Transform, with the members that src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags
    {
        None, DontSave
    }

    public class Object
    {
        static int lastID;
        int id = ++lastID;
        internal bool destroyed;

        public string name { get; set; }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return id; }

        /// <summary>
        /// A destroyed object equals null, as the engine's objects do.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            if (b is null) return !a;
            if (a is null) return !b;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return id; }

        /// <summary>
        /// Destroying a GameObject destroys its components and children; null does nothing.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj)
            {
                return;
            }
            // The object counts as null and leaves the scene at once, unlike Unity, which destroys
            // it at the end of the current frame, so code later in the same frame sees a
            // difference.
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                Engine.scene.Remove(gameObject);
                Engine.templates.Remove(gameObject);
                gameObject.transform.parent = null;
                foreach (var component in gameObject.components)
                {
                    component.destroyed = true;
                }
                foreach (var child in gameObject.transform.children.ToList())
                {
                    Destroy(child.gameObject);
                }
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }

        public static void Destroy(Object obj, float seconds)
        {
            Engine.Later(seconds, () => Destroy(obj));
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only GameObjects can be copied here: passing a component makes the cast throw,
            // unlike Unity, which copies the component's whole object and returns the copy's
            // component.
            return (T)(Object)((GameObject)(Object)original).Copy(original.name + "(Clone)");
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Instantiate(original);
            var transform = ((GameObject)(Object)copy).transform;
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var copy = Instantiate(original, position, rotation);
            ((GameObject)(Object)copy).transform.parent = parent;
            return copy;
        }

        internal Object Renew()
        {
            id = ++lastID;
            destroyed = false;
            return this;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Any string is accepted as a tag, unlike Unity, which gives an error for a tag not
        /// defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        /// <summary>
        /// The new object is in the scene.
        /// </summary>
        public GameObject(string name) : this(name, Engine.scene) { }

        internal GameObject(string name, List<GameObject> list)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            list.Add(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        internal Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

        public static GameObject Find(string name) { return Engine.scene.FirstOrDefault(o => o.name == name); }

        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.scene.Where(o => o.tag == tag).ToArray(); }

        /// <summary>
        /// A scene copy with copies of every component and child; the children keep their names.
        /// </summary>
        internal GameObject Copy(string copyName)
        {
            var copy = new GameObject(copyName) { tag = tag };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            foreach (var component in components)
            {
                var clone = (Component)component.Copy().Renew();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                copy.components.Add(clone);
            }
            foreach (var child in transform.children)
            {
                var childCopy = child.gameObject.Copy(child.gameObject.name);
                childCopy.transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }

        /// <summary>
        /// Looks at this object first, then its children, depth first.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            var found = GetComponent<T>();
            foreach (var child in transform.children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.GetComponentInChildren<T>();
            }
            return found;
        }

        internal Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Calls the method of that name, public or private, once the time has passed, unless this
        /// behaviour is destroyed by then.
        /// </summary>
        public void Invoke(string methodName, float seconds)
        {
            Engine.Later(seconds, () => Engine.Call(this, methodName));
        }
    }

    /// <summary>
    /// Positions only: a child's world position is its parent's plus its local position, and the
    /// rotation is kept but not applied.
    /// </summary>
    public sealed class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>
        /// Setting it keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var world = position;
                SetParent(value);
                position = world;
            }
        }

        internal void SetParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        /// <summary>
        /// Only direct children are matched, by exact name, unlike Unity, where a name with slashes
        /// is followed as a path through descendants.
        /// </summary>
        public Transform Find(string childName) { return children.FirstOrDefault(c => c.gameObject.name == childName); }
    }
}

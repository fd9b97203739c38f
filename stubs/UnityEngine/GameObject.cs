// Stand-in for the Unity engine: GameObject (components, activation, SendMessage, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true, assetRoot, keep;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            Attach(new Transform());
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is kept as a tag here, while Unity throws for a tag not defined in its tag
        /// manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for others.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return self; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parentT)
                    if (!t.go.self)
                        return false;
                return true;
            }
        }

        internal bool IsAsset { get { return transform.root.go.assetRoot; } }

        // In the scene, active in the hierarchy and not destroyed: what gets callbacks and is found.
        internal bool IsLive { get { return !destroyed && activeInHierarchy && !IsAsset; } }

        public void SetActive(bool value)
        {
            if (self == value)
                return;
            self = value;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform))
                    transform.ReplaceWith(new RectTransform());
                return transform;
            }
            Component c = Attach((Component)Activator.CreateInstance(componentType));
            Host.Refresh(c);
            return c;
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Host.components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default(T);
        }

        public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            Collect(transform, false, found, false);
            return found.ToArray();
        }

        // Self first, then the parents; only active objects, as in Unity.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parentT)
                if (t.go.activeInHierarchy && t.go.GetComponent<T>() is T found)
                    return found;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy)
                Collect(transform, includeInactive, found, true);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> found, bool deep)
        {
            foreach (Component c in t.go.components)
                if (c is T x)
                    found.Add(x);
            if (deep)
                foreach (Transform child in t.children)
                    if (includeInactive || child.go.self)
                        Collect(child, includeInactive, found, true);
        }

        // Calls the method on every MonoBehaviour of an active object (disabled ones too, as Unity does).
        public void SendMessage(string methodName, object value = null)
        {
            if (!destroyed && activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour mb && !c.destroyed)
                        Host.Message(mb, methodName, value);
        }

        // "a/b/c" starts at any active object named a ("/a/b" at a root one), then goes down as Transform.Find does,
        // through inactive children too.
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = (rooted ? name.Substring(1) : name).Split('/');
            foreach (GameObject go in Host.objects)
            {
                Transform t = go.name == parts[0] && go.IsLive && (!rooted || go.transform.parentT is null) ? go.transform.FindPath(parts, 1) : null;
                if (!(t is null))
                    return t.go;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws
        /// UnityException.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return Host.objects.Find(go => go.tag == tag && go.IsLive); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
    }
}

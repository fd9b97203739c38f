// Stand-in for the Unity engine: UnityEngine.Object (identity, Destroy, Instantiate, FindObjectsOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        // Destroy was asked for with no delay: the object still exists until the end of the frame.
        internal bool dying;

        // A component's name is its object's name.
        public string name
        {
            get { return this is Component c && !(c.go is null) ? c.go.name : objectName; }
            set
            {
                if (this is Component c && !(c.go is null))
                    c.go.name = value;
                else
                    objectName = value;
            }
        }

        public HideFlags hideFlags { get; set; }
        public static implicit operator bool(Object exists) { return !(exists is null) && !exists.destroyed; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = !x, yNull = !y;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Identity is by reference alone, so a destroyed object's Equals(null) gives false here,
        /// while Unity's Equals compares as == does and gives true for a destroyed object.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj)
                Host.RequestDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            // Unity ignores a GameObject that is not a root (or a component on one) and logs a
            // warning, while this stub keeps the whole hierarchy the object belongs to by marking
            // its root.
            if (go)
                go.transform.root.go.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return (T[])FindObjectsOfType(typeof(T));
        }

        // Components (or GameObjects) on active scene objects, in creation order; the array has the asked element type.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            if (type.IsAssignableFrom(typeof(GameObject)))
                found.AddRange(Host.objects.FindAll(go => go.IsLive));
            // Components and GameObjects passed to Destroy are left out at once, unlike Unity,
            // where a destroyed object is still found until the end of the frame.
            found.AddRange(Host.components.FindAll(c => !c.destroyed && !c.dying && type.IsInstanceOfType(c) && c.go.IsLive && !Dying(c.go.transform)));
            Array result = Array.CreateInstance(type, found.Count);
            Array.Copy(found.ToArray(), result, found.Count);
            return (Object[])result;
        }

        // Objects whose destruction is pending are not found, so a replacement made in the same frame is.
        static bool Dying(Transform t)
        {
            return !(t is null) && (t.go.dying || Dying(t.parentT));
        }

        public static Object Instantiate(Object original) { return Clone(original, null, false, Vector3.zero, Quaternion.identity); }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, null, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Clone(original, parent, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        static Object Clone(Object original, Transform parent, bool worldPose, Vector3 position, Quaternion rotation)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source is null)
            {
                // An object outside a GameObject tree, such as a Material, is copied field by
                // field. Reference-typed fields, such as its property dictionaries, stay shared
                // with the original, while Unity gives the copy its own serialized data.
                Object copy = (Object)original.MemberwiseClone();
                copy.objectName = original.objectName + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<Component>();
            GameObject root;
            Host.holding++;
            try
            {
                root = CloneTree(source, map, pairs);
                root.name = source.name + "(Clone)";
                foreach (Component c in pairs)
                    CopyFields(c, (Component)map[c], map);
                Transform t = root.transform;
                if (parent is null)
                {
                    t.lp = source.transform.position;
                    t.lr = source.transform.rotation;
                }
                else
                {
                    t.Attach(parent);
                }
                if (worldPose)
                {
                    t.position = position;
                    t.rotation = rotation;
                }
            }
            finally
            {
                Host.holding--;
            }
            Host.Refresh(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> pairs)
        {
            var go = new GameObject(src.name);
            Transform s = src.transform;
            if (s is RectTransform)
                go.AddComponent<RectTransform>();
            go.tag = src.tag;
            go.layer = src.layer;
            go.self = src.self;
            go.hideFlags = src.hideFlags;
            go.transform.CopyPose(s);
            map[src] = go;
            map[s] = go.transform;
            for (int i = 1; i < src.components.Count; i++)
            {
                Component c = src.components[i];
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
                pairs.Add(c);
            }
            foreach (Transform child in s.children)
                CloneTree(child.go, map, pairs).transform.Attach(go.transform);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();

        // Serialized state: public / [SerializeField] fields of scripts; all own fields of the engine's classes.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Type type = from.GetType();
            if (!copiedFields.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    list.AddRange(SerializedFields(t));
                copiedFields[type] = fields = list.ToArray();
            }
            foreach (FieldInfo f in fields)
                f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
            if (from is Behaviour b)
                ((Behaviour)to).on = b.on;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            bool engine = t.Assembly == typeof(Object).Assembly;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (engine || (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType)))
                    yield return f;
            }
        }

        static bool SerializableType(Type t)
        {
            if (t.IsArray)
                return t.GetArrayRank() == 1 && SerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return SerializableElement(t.GetGenericArguments()[0]);
            return SerializableElement(t);
        }

        static bool SerializableElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly)
                return false;
            return t.Assembly == typeof(Object).Assembly ? t.IsValueType || typeof(Events.UnityEventBase).IsAssignableFrom(t) : t.IsDefined(typeof(SerializableAttribute), false);
        }

        // Object references inside the cloned tree go to the clones; arrays, lists, events and [Serializable] classes are new.
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is null || v is string || v is Delegate)
                return v;
            if (v is Object o)
                return map.TryGetValue(o, out Object clone) ? clone : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || (v is Array a && a.Rank != 1))
                return v;
            if (v is Array || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var list = (IList)v;
                IList copy = v is Array ? Array.CreateInstance(t.GetElementType(), list.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < list.Count; i++)
                {
                    object e = CopyValue(list[i], map, depth);
                    if (v is Array)
                        copy[i] = e;
                    else
                        copy.Add(e);
                }
                return copy;
            }
            bool engine = t.Assembly == typeof(Object).Assembly;
            if (depth >= 10 || (engine ? !(v is Events.UnityEventBase) : !SerializableElement(t)))
                return v;
            bool hasCtor = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
            object n = hasCtor ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
                foreach (FieldInfo f in SerializedFields(b))
                    f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
            return n;
        }
    }
}

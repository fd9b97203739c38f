// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (with coroutines).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        // Lifecycle bookkeeping: Awake done, OnEnable done (and no OnDisable since), Start done, Start queued.
        internal bool awoken, onEnabled, started, startQueued;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        /// <summary>
        /// A tag that is not defined just compares false here, while Unity reports it as not
        /// defined.
        /// </summary>
        public bool CompareTag(string tag) { return go.tag == tag; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName, object value = null)
        {
            go.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool isActiveAndEnabled { get { return on && go.activeInHierarchy; } }

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                Host.Refresh(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }

        // The IEnumerator method of that name (private too), with no parameter or with value.
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Host.FindMethod(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Begin((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!go.IsLive)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            Host.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine) { Host.StopCoroutines(this, co => ReferenceEquals(co.root, routine)); }
        public void StopCoroutine(string methodName) { Host.StopCoroutines(this, co => co.method == methodName); }
        public void StopCoroutine(Coroutine routine) { Host.StopCoroutines(this, co => ReferenceEquals(co, routine)); }
        public void StopAllCoroutines() { Host.StopCoroutines(this, null); }
    }
}

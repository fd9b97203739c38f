// Stand-in for the Unity engine: the host (frames, lifecycle, scenes, resources); tests and the example drive it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static string pendingScene;
        // Above 0 while a scene builder, Host.Build or Instantiate runs: Awake/OnEnable wait.
        internal static int holding;
        static readonly List<Component> startQueue = new List<Component>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<(Type, string), MethodInfo> callbacks = new Dictionary<(Type, string), MethodInfo>();

        public static List<Exception> Exceptions { get; } = new List<Exception>();

        static partial void ResetDevices();

        // A fresh engine: everything dropped without callbacks, clock and settings back to their start.
        public static void Reset()
        {
            objects.ForEach(go => go.destroyed = true);
            components.ForEach(c => c.destroyed = true);
            coroutines.ForEach(co => co.done = true);
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            scenes.Clear();
            loads.Clear();
            startQueue.Clear();
            destroyQueue.Clear();
            Resources.registered.Clear();
            pendingScene = null;
            holding = 0;
            Time.Reset();
            PlayerPrefs.Reset();
            Exceptions.Clear();
            ResetDevices();
        }

        // Runs build with the lifecycle held back, then Awake/OnEnable object by object in creation order.
        public static void Build(Action build)
        {
            holding++;
            try
            {
                build();
            }
            finally
            {
                holding--;
            }
            if (holding == 0)
                foreach (GameObject go in objects.ToArray())
                    if (go.IsLive)
                        foreach (Component c in go.components.ToArray())
                            Refresh(c);
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // A GameObject tree leaves the scene and becomes an asset.
        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                go.transform.Attach(null);
                go.assetRoot = true;
                Refresh(go);
            }
            Resources.registered[path] = asset;
        }

        // A new root object, already an asset registered under path and named after its last segment.
        public static GameObject NewAsset(string path)
        {
            var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            go.assetRoot = true;
            Resources.registered[path] = go;
            return go;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
        }

        // Frames of 1/60 s until that much unscaled time has passed.
        public static void Seconds(float seconds)
        {
            double end = Time.unscaledD + seconds;
            while (Time.unscaledD < end - 1e-6)
                Frame();
        }

        /// <summary>
        /// The clock moves by this fixed step (1/60 s by default), not by the real time the frame
        /// took as in Unity.
        /// </summary>
        public static void Frame(float seconds = 1f / 60f)
        {
            Time.Advance(seconds);
            Component[] starting = startQueue.ToArray();
            startQueue.Clear();
            foreach (Component c in starting)
            {
                c.startQueued = false;
                if (c.onEnabled && !c.started && !c.destroyed)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
            RunAll("Update");
            int n = coroutines.Count;
            for (int i = 0; i < n; i++)
                if (coroutines[i].Ready)
                    coroutines[i].Step();
            RunAll("LateUpdate");
            // Progress climbs 0.3 a frame and stops at 0.9; a load finishes at the end of a frame
            // only if it was already at 0.9 with activation allowed when the frame began. Unity's
            // progress follows the actual loading.
            List<AsyncOperation> ready = loads.FindAll(op => op.progress >= 0.9f && op.allowSceneActivation);
            foreach (AsyncOperation op in loads)
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
            // End of frame: due destroys, then scene loads.
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                if (Time.timeD >= destroyQueue[i].Value - 1e-9)
                {
                    Object o = destroyQueue[i].Key;
                    destroyQueue.RemoveAt(i--);
                    DestroyNow(o);
                }
            }
            foreach (AsyncOperation op in ready)
            {
                loads.Remove(op);
                LoadNow(op.scene);
                op.progress = 1f;
                op.isDone = true;
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadNow(scene);
            }
            objects.RemoveAll(go => go.destroyed);
            components.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(co => co.done);
        }

        static void RunAll(string callback)
        {
            int n = components.Count;
            for (int i = 0; i < n; i++)
                if (components[i].started && components[i].onEnabled && !components[i].destroyed)
                    Call(components[i], callback);
        }

        // Every root not kept by DontDestroyOnLoad goes, then the scene's builder runs.
        static void LoadNow(string scene)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT is null && !go.assetRoot && !go.keep)
                    DestroyNow(go);
            // A scene never registered throws KeyNotFoundException out of Frame; Unity logs an
            // error instead.
            Build(scenes[scene]);
        }

        public static void Broadcast(string message, object value = null)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.IsLive)
                    go.SendMessage(message, value);
        }

        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        internal static void RequestDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + delay));
            obj.dying |= delay <= 0f;
        }

        // OnDisable then OnDestroy for every component of the tree, then detached and marked destroyed.
        static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            var tree = new List<Component>();
            if (o is GameObject go)
                Gather(go.transform, tree);
            else if (o is Component c)
                tree.Add(c);
            tree.ForEach(Disable);
            foreach (Component c in tree)
                if (c.awoken)
                    Call(c, "OnDestroy");
            if (o is GameObject root)
            {
                root.transform.Attach(null);
                tree.ForEach(c => c.go.destroyed = true);
            }
            else if (o is Component single)
                single.go.components.Remove(single);
            tree.ForEach(c => c.destroyed = true);
            o.destroyed = true;
        }

        static void Gather(Transform t, List<Component> tree)
        {
            tree.AddRange(t.go.components);
            foreach (Transform child in t.children)
                Gather(child, tree);
        }

        static void Disable(Component c)
        {
            if (c is MonoBehaviour mb)
                StopCoroutines(mb, null);
            if (c.onEnabled)
            {
                c.onEnabled = false;
                Call(c, "OnDisable");
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, mb) && (which == null || which(co)))
                    co.done = true;
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                Refresh(c);
            foreach (Transform t in go.transform.children.ToArray())
                Refresh(t.go);
        }

        // Brings one component's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
        internal static void Refresh(Component c)
        {
            if (c.destroyed)
                return;
            bool live = c.go.IsLive;
            if (live && holding == 0 && !c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
                if (c.destroyed)
                    return;
                live = c.go.IsLive;
            }
            bool want = live && c.awoken && (!(c is Behaviour b) || b.on);
            if (want && !c.onEnabled && holding == 0)
            {
                c.onEnabled = true;
                if (!c.started && !c.startQueued && c is MonoBehaviour)
                {
                    c.startQueued = true;
                    startQueue.Add(c);
                }
                Call(c, "OnEnable");
            }
            else if (!want && c.onEnabled)
            {
                c.onEnabled = false;
                Call(c, "OnDisable");
            }
            if (!live && c is MonoBehaviour mb)
                StopCoroutines(mb, null);
        }

        // Methods of that name with 0 or 1 parameter on the script class or its bases (private too), most derived first.
        static MethodInfo[] Methods(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                            list.Add(m);
                methods[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        // With a value: a one-parameter method that takes it, else one without parameters; without a value: the reverse.
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in Methods(type, name))
            {
                ParameterInfo[] p = m.GetParameters();
                if (p.Length == 0)
                    none = none ?? m;
                else if (one == null && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value)))
                    one = m;
            }
            return value == null ? none ?? one : one ?? none;
        }

        static void Call(Component c, string callback)
        {
            if (!(c is MonoBehaviour))
                return;
            if (!callbacks.TryGetValue((c.GetType(), callback), out MethodInfo m))
                callbacks[(c.GetType(), callback)] = m = Array.Find(Methods(c.GetType(), callback), x => x.GetParameters().Length == 0);
            if (m != null)
                Invoke(c, m, null);
        }

        internal static void Message(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, value);
            if (m != null)
                Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
        }

        // Exceptions from script callbacks are logged and kept; the frame goes on, as in Unity.
        static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
        }

        internal static void Report(Exception e)
        {
            Debug.LogException(e);
            Exceptions.Add(e);
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs. Not Unity API: the host and
// the tests use EngineHost to hand over the scene and prefab layouts, start a scene, advance the clock frame by
// frame, and send a touch or an application focus change. Everything else follows Unity's life cycle:
// Awake/OnEnable on activation, Start before the first FixedUpdate/Update, FixedUpdate at fixed steps of
// scaled time with physics after each, coroutines and Invoke on scaled time, Destroy and LoadScene at the end
// of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int buildingAsset, deferAwake;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
        static string pendingScene;
        static float fixedAccumulator;

        /// <summary>Each Debug.Log line, each caught exception and each scene load; the host prints them.</summary>
        public static Action<string> Log = Console.WriteLine;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        public static string ActiveScene { get; private set; }
        public static int SceneLoads { get; private set; }

        public static void RegisterScene(string sceneName, Action build) => scenes[sceneName] = build;
        public static void RegisterPrefab(string path, Func<GameObject> build) => prefabBuilders[path] = build;

        /// <summary>A new run: clears the scene and the clock, loads the scene and runs one frame.</summary>
        public static void Start(string scene)
        {
            foreach (GameObject g in objects.ToArray()) Kill(g);
            objects.Clear(); destroyQueue.Clear();
            // Unity's realtimeSinceStartup never goes back and follows the wall clock. Here each
            // Start sets it to zero, and it only grows by the frame times passed to Frame.
            Time.timeScale = 1; Time.time = Time.realtimeSinceStartup = Time.levelLoadTime = 0; fixedAccumulator = 0;
            QuitRequested = false;
            Random.rng = new System.Random(1);
            LoadNow(scene);
            Frame(1f / 60);
        }

        /// <summary>Advances the clock by the given seconds in frames of 1/60 s.</summary>
        public static void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds * 60));
            for (int i = 0; i < frames && !QuitRequested; i++) Frame(1f / 60);
        }

        /// <summary>A touch on the object's collider: OnMouseDown on its behaviours.</summary>
        public static void Touch(GameObject go) => SendAll(go, "OnMouseDown");

        public static void Focus(bool focus)
        {
            foreach (GameObject g in objects.ToArray()) if (g.InScene) SendAll(g, "OnApplicationFocus", focus);
        }

        /// <summary>The scene's objects, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(g => !g.destroyed);

        public static void Frame(float dt)
        {
            Time.frameCount++;
            Time.realtimeSinceStartup += dt;
            float scaled = dt * Time.timeScale;
            Time.time += scaled;
            fixedAccumulator += scaled;
            // Unlike Unity, which limits catch-up fixed steps through Time.maximumDeltaTime, this
            // loop runs as many fixed steps as the accumulated scaled time holds. With timeScale 0
            // it runs none. If fixedDeltaTime is 0.02, the first 1/60 s frame (about 0.0167) runs
            // none and the second (about 0.0333) runs one, leaving about 0.0133.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    StartAll();
                    foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
                    Physics2D.Simulate(Time.fixedDeltaTime);
                }
                finally { Time.inFixed = false; }
            }
            Time.frameDelta = scaled;
            StartAll();
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.go.InScene) continue;
                foreach (var inv in mb.invokes.Where(i => i.Key <= Time.time + 1e-5f).ToList())
                {
                    mb.invokes.Remove(inv);
                    Call(mb, inv.Value);
                }
                // A coroutine resumes only after yielding null, a WaitForSeconds that is due, or a
                // Coroutine that is done. Any other yielded object that is not an IEnumerator, an
                // int for one, leaves it waiting for good here. Unity resumes after an unknown
                // yield object on the next frame, as after null.
                foreach (Coroutine co in mb.coroutines.ToArray())
                    if (co.frame != Time.frameCount && (co.waiting == null || co.waiting is WaitForSeconds && co.resumeAt <= Time.time + 1e-5f || co.waiting is Coroutine c && c.done))
                        Step(mb, co);
            }
            EndOfFrame();
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(g => g.InScene).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => !m.destroyed).ToList();

        // Start, also for what another Start makes, before any of them gets FixedUpdate or Update.
        static void StartAll()
        {
            List<MonoBehaviour> waiting;
            while ((waiting = Behaviours().Where(mb => !mb.started && mb.awoken && mb.isActiveAndEnabled).ToList()).Count > 0)
                foreach (MonoBehaviour mb in waiting) { mb.started = true; Call(mb, "Start"); }
        }

        internal static void Call(MonoBehaviour mb, string method, params object[] args)
        {
            if (mb.destroyed) return;
            try
            {
                if (mb.Send(method, args) is IEnumerator e && (method == "Start" || method.StartsWith("On"))) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Log("Exception: " + ex.InnerException); Errors.Add(ex.InnerException); }
        }

        /// <summary>Exceptions that scripts threw (Unity logs them and goes on); tests read it.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static void SendAll(GameObject go, string method, params object[] args)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Call(mb, method, args);
        }

        internal static void Step(MonoBehaviour mb, Coroutine co)
        {
            co.frame = Time.frameCount;
            while (!co.done && co.stack.Count > 0)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Log("Exception: " + ex); Errors.Add(ex); more = false; co.stack.Clear(); }
                if (!more) { if (co.stack.Count > 0) co.stack.Pop(); co.waiting = null; continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waiting = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.done = true;
            mb.coroutines.Remove(co);
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.enabled && mb.go.InScene) Call(mb, "OnEnable");
            }
        }

        // Awake (and OnEnable) for every component of the newly active part of this object's tree.
        internal static void Activate(GameObject root)
        {
            if (deferAwake > 0 || !root.InScene) return;
            foreach (GameObject g in root.Subtree().ToList())
            {
                if (!g.InScene) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken) { if (mb.enabled) Call(mb, "OnEnable"); }
                    else Wake(c);
                }
            }
        }

        internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + t, obj));

        static void EndOfFrame()
        {
            foreach (var d in destroyQueue.Where(d => d.Key <= Time.time + 1e-5f).ToList())
            {
                destroyQueue.Remove(d);
                if (d.Value is GameObject g) Kill(g);
                else if (d.Value is Component c && !c.destroyed)
                {
                    c.destroyed = true;
                    c.go.components.Remove(c);
                    c.OnRemoved();
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                }
            }
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToList()) Kill(g);
                LoadNow(s);
            }
        }

        static void Kill(GameObject root)
        {
            if (root.destroyed) return;
            root.transform.parent?.children.Remove(root.transform);
            foreach (GameObject g in root.Subtree().ToList())
            {
                if (g.InScene) g.Deactivated();
                foreach (Component c in g.components) { if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy"); }
                g.destroyed = true;
                foreach (Component c in g.components) { c.destroyed = true; c.OnRemoved(); }
                objects.Remove(g);
            }
        }

        internal static void RequestScene(string name) => pendingScene = name;

        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) { Log("No scene named " + name); return; }
            Log("Scene loaded: " + name);
            ActiveScene = name;
            SceneLoads++;
            Time.levelLoadTime = Time.time;
            int first = objects.Count;
            deferAwake++;
            try { build(); } finally { deferAwake--; }
            foreach (GameObject g in objects.Skip(first).Where(g => g.transform.parent == null).ToList()) Activate(g);
        }

        internal static GameObject Prefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject p)) return p;
            if (!prefabBuilders.TryGetValue(path, out Func<GameObject> build)) return null;
            buildingAsset++;
            try { p = build(); } finally { buildingAsset--; }
            return prefabs[path] = p;
        }

        // Instantiate: a copy of the object's tree. Scripts get their public and [SerializeField] fields copied
        // (others keep their initial values); the engine's own components get all their state. References to
        // objects inside the copied tree point at the copies.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            deferAwake++;
            GameObject copy;
            try
            {
                copy = CopyTree(src, map);
                copy.name = src.name + "(Clone)";
                foreach (var pair in map.Where(m => m.Key is Component && !(m.Key is Transform)).ToList())
                    CopyFields(pair.Key, pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { deferAwake--; }
            Activate(copy);
            return original is GameObject ? copy : map[original];
        }

        // As Unity makes a script: its field initializers run. A script with only constructors that take
        // arguments gets the shortest one, with default values.
        internal static Component Create(Type type)
        {
            ConstructorInfo ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .OrderBy(c => c.GetParameters().Length).First();
            return (Component)ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.tag = src.tag; g.layer = src.layer; g.activeSelfFlag = src.activeSelfFlag;
            g.transform.CopyFrom(src.transform);
            map[src] = g; map[src.transform] = g.transform;
            foreach (Component c in src.components.Skip(1))
            {
                Component n = Create(c.GetType());
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static readonly Assembly engine = typeof(EngineHost).Assembly;

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                bool own = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    if (!own && !((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            // Jagged arrays such as int[][] pass this check and get copied, though Unity does not
            // serialize nested arrays.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == engine && t.IsValueType
                || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) n.Add(Remap(x, map));
                return n;
            }
            // Instances of [Serializable] classes, also inside arrays and lists, are returned as
            // they are, so the original and the copy share one instance. Unity's Instantiate gives
            // the copy its own instance.
            return v;
        }
    }
}

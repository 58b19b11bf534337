// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component and Behaviour, with Unity's
// rules for destroyed objects (equal to null), activation, Find, components and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName;
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives only the name, where Unity's Object.ToString also appends the type in parentheses,
        /// as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) EngineHost.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static Object Instantiate(Object original) => EngineHost.Clone(original, null, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => EngineHost.Clone(original, position, rotation, null);
        public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)EngineHost.Clone(original, position, rotation, null);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true, isAsset, dontDestroyOnLoad;
        Transform tr;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            isAsset = EngineHost.buildingAsset > 0;
            tr = (Transform)Activator.CreateInstance(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            tr.gameObject = this;
            components.Add(tr);
            if (!isAsset) EngineHost.objects.Add(this);
            foreach (Type t in types)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && !destroyed && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        internal bool InScene => !isAsset && !destroyed && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            List<GameObject> before = Subtree().Where(g => g.InScene).ToList();
            activeSelfFlag = value;
            if (value) EngineHost.Activate(this);
            else foreach (GameObject g in before) g.Deactivated();
        }

        internal void Deactivated()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken) { mb.StopAllCoroutines(); if (mb.enabled) EngineHost.Call(mb, "OnDisable"); }
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform c in tr.children.ToArray())
                foreach (GameObject g in c.gameObject.Subtree()) yield return g;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(tr is RectTransform))
            {
                RectTransform rt = new RectTransform { gameObject = this };
                rt.CopyFrom(tr);
                foreach (Transform c in tr.children) c.parentTr = rt;
                rt.children.AddRange(tr.children);
                if (tr.parent != null) tr.parent.children[tr.parent.children.IndexOf(tr)] = rt;
                rt.parentTr = tr.parent;
                components[0] = tr = rt;
                return rt;
            }
            Component comp = EngineHost.Create(type);
            comp.gameObject = this;
            components.Add(comp);
            comp.OnAdded();
            if (EngineHost.deferAwake == 0 && InScene) EngineHost.Wake(comp);
            return comp;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // Active objects only, by name or by a path "A/B" whose parts are the last names of the chain.
        public static GameObject Find(string name)
        {
            // The leading "/" is trimmed, so "/A" matches any active object named A, while in
            // Unity a leading slash limits the match to a root object.
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in EngineHost.objects)
            {
                if (!g.InScene) continue;
                Transform t = g.tr;
                bool ok = true;
                for (int i = parts.Length - 1; i >= 0 && ok; i--, t = t?.parent)
                    ok = t != null && t.name == parts[i];
                if (ok) return g;
            }
            return null;
        }

        /// <summary>
        /// A tag that no object carries gives an empty array in this stub, where Unity throws a
        /// UnityException for a tag that is not defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineHost.objects.Where(g => g.InScene && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform => go.transform;
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        internal virtual void OnAdded() { }
        internal virtual void OnRemoved() { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && go.InScene && mb.awoken) EngineHost.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => isEnabled && go.InScene;
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();

        /// <summary>
        /// A coroutine starts here even when the object is inactive, while Unity logs an error and
        /// does not start it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.stack.Push(routine);
            coroutines.Add(co);
            EngineHost.Step(this, co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Send(methodName));
        public Coroutine StartCoroutine(string methodName, object value) => StartCoroutine((IEnumerator)Send(methodName, value));
        internal void StopAllCoroutines() { foreach (Coroutine co in coroutines) co.done = true; coroutines.Clear(); }

        public void Invoke(string methodName, float time) => invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName));

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Calls a method of the runtime type by name, private ones too, as Unity's messages do.
        internal object Send(string method, params object[] args)
        {
            Type type = GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == method && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                methods[(type, method)] = m;
            }
            if (m == null) return null;
            object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { args.Length > 0 ? args[0] : null });
            return result;
        }
    }
}

// Stand-in for UnityEngine's Object, GameObject and component base classes (plain engine stand-in).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int ids;
        internal readonly int id = ++ids;
        internal bool destroyed;
        string _name;
        internal virtual Object Named => this;
        public string name { get => Named._name; set => Named._name = value; }
        internal static bool Alive(Object o) => o is not null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        /// <summary>
        /// Unity's ToString also appends the type in parentheses; this stub returns the name alone.
        /// </summary>
        public static bool operator ==(Object a, Object b) => a is null ? b is null || b.destroyed : b is null ? a.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u && this == u;
        public override int GetHashCode() => id;
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, true, position, rotation);
        public static void Destroy(Object obj) { if (Alive(obj)) Engine.destroyQueue.Add(obj); }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            // This stub walks up to the root and keeps that whole hierarchy, while Unity accepts
            // only root objects or their components and warns otherwise.
            Transform t = (target as GameObject ?? ((Component)target).go).transform;
            while (t.p is not null) t = t.p;
            t.go.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject g in Engine.objects)
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.comps) if (c is T t) return t;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal override Object Named => go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public bool CompareTag(string tag) => go.tag == tag;
        internal virtual void Activated(bool on) { }
    }

    public class Behaviour : Component
    {
        internal bool on = true;
        public bool enabled { get => on; set { if (on != value) { on = value; Engine.EnabledChanged(this); } } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal MethodInfo[] msgs;
        internal bool awoken, enabledCalled, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();
        public bool useGUILayout { get; set; } = true;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) { Coroutine c = routines.Find(r => r.routine == routine); if (c != null) Engine.Stop(c); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.Stop(routine); }
        public void StopAllCoroutines() { foreach (Coroutine c in routines.ToArray()) Engine.Stop(c); }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done, eof;
        internal double until = -1;
        internal int frame;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true, template, keep;
        public Transform transform { get; internal set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            comps.Add(transform);
            Engine.Created(this);
        }
        public bool activeSelf => self;
        internal bool activeInHierarchy => !destroyed && self && (transform.p is null || transform.p.go.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            Engine.ActiveChanged(this, was);
        }
        public T AddComponent<T>() where T : Component => (T)Engine.Add(this, typeof(T));
        public T GetComponent<T>() { foreach (Component c in comps) if (c is T t) return t; return default; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in comps) if (c is T t) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(l, includeInactive, true, true); return l.Count > 0 ? l[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(l, includeInactive, false, true); return l.ToArray(); }
        void Collect<T>(List<T> l, bool inactive, bool first, bool root)
        {
            if (!inactive && !(root ? activeInHierarchy : self)) return;
            foreach (Component c in comps) if (c is T t) { l.Add(t); if (first) return; }
            foreach (Transform ch in transform.children) { ch.go.Collect(l, inactive, first, false); if (first && l.Count > 0) return; }
        }
        public T GetComponentInParent<T>()
        {
            // This stub checks every ancestor whatever its active state, while Unity's default
            // search skips components on inactive objects.
            for (Transform t = transform; t is not null; t = t.p) { T c = t.go.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// This stub only matches the exact name, while Unity also accepts a slash-separated
        /// hierarchy path.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.Find(g => !g.destroyed && g.name == name && g.activeInHierarchy);
        /// <summary>
        /// A tag that is not defined gives null in this stub, while Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(g => !g.destroyed && g.tag == tag && g.activeInHierarchy);
    }
}

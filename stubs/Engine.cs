// Stand-in for the Unity player loop: frame order, lifecycle messages, coroutines, Instantiate/Destroy and scene loading (host-facing API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static Action<string> OnReport;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly List<Camera> cameras = new List<Camera>();
        static readonly List<HorizontalLayoutGroup> layouts = new List<HorizontalLayoutGroup>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Component> pending = new List<Component>();
        static int templateDepth, quiet;
        static bool loading;
        internal static string activeScene = "", pendingScene;

        internal static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed).ToArray();
        internal static string Path(GameObject go)
        {
            string s = go.name;
            for (Transform t = go.transform.p; t is not null; t = t.p) s = t.go.name + "/" + s;
            return s;
        }
        internal static void Report(string s) => OnReport?.Invoke(s);

        internal static void Boot(string scene, int seed)
        {
            foreach (GameObject g in objects) Kill(g);
            objects.Clear(); behaviours.Clear(); colliders.Clear(); bodies.Clear(); cameras.Clear(); layouts.Clear();
            routines.Clear(); destroyQueue.Clear(); pending.Clear();
            templateDepth = quiet = 0; loading = false; pendingScene = null;
            Physics.Reset(); Time.Reset(); Input.Reset(); Random.Seed(seed);
            Camera.onPreCull = Camera.onPreRender = null;
            AudioListener.volume = 1;
            RenderSettings.fogColor = new Color(0.5f, 0.5f, 0.5f, 1);
            PlayerPrefs.Load();
            LoadScene(scene);
        }

        internal static void Run(float seconds) { for (int n = (int)Math.Round(seconds * 60); n > 0; n--) Frame(); }

        internal static void Frame()
        {
            Time.Advance();
            Input.NewFrame();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && !mb.started && mb.on && mb.go.activeInHierarchy) { mb.started = true; Call(mb, 1); }
            // Physics steps exactly once per frame and no FixedUpdate message is ever sent, unlike
            // Unity, which runs FixedUpdate and physics on a fixed timestep that can step zero or
            // several times in one frame.
            Physics.Step(bodies, colliders);
            Pass(2);
            Resume(false);
            Pass(3);
            foreach (Camera c in cameras.ToArray())
                if (!c.destroyed && c.on && c.go.activeInHierarchy) { Camera.onPreCull?.Invoke(c); Camera.onPreRender?.Invoke(c); }
            foreach (HorizontalLayoutGroup h in layouts)
                if (!h.destroyed && h.on && h.go.activeInHierarchy)
                {
                    // Children are placed from x = 0 by their sizeDelta width alone, with none of
                    // the spacing, padding, alignment or child sizing that Unity's
                    // HorizontalLayoutGroup applies; widths 100 and 50 put the two children at x 0
                    // and 100.
                    float x = 0;
                    foreach (Transform ch in h.transform.children)
                        if (ch.go.self) { ch.lp.x = x; x += ch is RectTransform r ? r.sizeDelta.x : 0; }
                }
            // OnGUI runs once per frame here, whereas Unity calls it at least twice per frame, for
            // the layout and repaint events, and again for each input event.
            Pass(6);
            Resume(true);
            while (destroyQueue.Count > 0)
            {
                Object[] q = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in q) DestroyNow(o);
            }
            objects.RemoveAll(o => o.destroyed); behaviours.RemoveAll(o => o.destroyed); colliders.RemoveAll(o => o.destroyed);
            bodies.RemoveAll(o => o.destroyed); cameras.RemoveAll(o => o.destroyed); layouts.RemoveAll(o => o.destroyed);
            routines.RemoveAll(c => c.done);
            if (pendingScene != null) LoadScene(pendingScene);
        }

        static void Pass(int m)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.msgs[m] != null && !mb.destroyed && mb.started && mb.on && mb.go.activeInHierarchy) Call(mb, m);
        }

        internal static void Focus(bool focus)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.msgs[7] != null && !mb.destroyed && mb.awoken && mb.on && mb.go.activeInHierarchy) Call(mb, 7, focus);
        }

        static void LoadScene(string name)
        {
            pendingScene = null;
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.p is null && !g.keep) DestroyNow(g);
            activeScene = name;
            Time.timeSinceLevelLoad = 0;
            loading = true;
            Scenes[name]();
            loading = false;
            Component[] p = pending.ToArray();
            pending.Clear();
            foreach (Component c in p) if (!c.destroyed && c.go.activeInHierarchy) Wake(c);
        }

        internal static GameObject Prefab(string name, Action<GameObject> build)
        {
            templateDepth++;
            var root = new GameObject(name);
            build(root);
            templateDepth--;
            return root;
        }

        // ---- messages ----
        static readonly string[] names = { "Awake", "Start", "Update", "LateUpdate", "OnEnable", "OnDisable", "OnGUI",
            "OnApplicationFocus", "OnTriggerEnter", "OnTriggerExit", "OnCollisionEnter" };
        static readonly Dictionary<Type, MethodInfo[]> msgCache = new Dictionary<Type, MethodInfo[]>();
        static MethodInfo[] Msgs(Type t)
        {
            if (msgCache.TryGetValue(t, out MethodInfo[] m)) return m;
            m = new MethodInfo[names.Length];
            for (int i = 0; i < m.Length; i++)
            {
                Type[] ps = i == 7 ? new[] { typeof(bool) } : i == 10 ? new[] { typeof(Collision) } : i >= 8 ? new[] { typeof(Collider) } : Type.EmptyTypes;
                for (Type b = t; m[i] == null && b != typeof(MonoBehaviour); b = b.BaseType)
                    m[i] = b.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, ps, null);
            }
            return msgCache[t] = m;
        }
        static void Call(MonoBehaviour mb, int i, object arg = null)
        {
            // Any message whose method returns an IEnumerator is started as a coroutine, including
            // Awake and Update, which Unity will not run as coroutines.
            if (mb.msgs[i]?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null) is IEnumerator e)
                StartCoroutine(mb, e);
        }
        internal static void Send(GameObject g, int msg, object arg)
        {
            if (!g.destroyed) foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, msg, arg);
        }

        // ---- lifecycle ----
        internal static void Created(GameObject g) { if (templateDepth > 0) g.template = true; else objects.Add(g); }

        internal static Component Add(GameObject go, Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t))
            {
                if (t == typeof(RectTransform) && go.transform is not RectTransform)
                {
                    Transform o = go.transform;
                    var n = new RectTransform { go = go, lp = o.lp, lr = o.lr, ls = o.ls, p = o.p, children = o.children };
                    foreach (Transform ch in n.children) ch.p = n;
                    if (o.p is not null) o.p.children[o.p.children.IndexOf(o)] = n;
                    go.comps[0] = go.transform = n;
                    o.destroyed = true;
                }
                return go.transform;
            }
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = go;
            go.comps.Add(c);
            if (c is MonoBehaviour mb) mb.msgs = Msgs(t);
            if (go.template) return c;
            switch (c)
            {
                case MonoBehaviour b: behaviours.Add(b); break;
                case Collider col: colliders.Add(col); break;
                case Rigidbody rb: bodies.Add(rb); break;
                case Camera cam: cameras.Add(cam); break;
                case HorizontalLayoutGroup h: layouts.Add(h); break;
            }
            if (quiet > 0) return c;
            if (loading) pending.Add(c);
            else if (go.activeInHierarchy) Wake(c);
            return c;
        }

        static void Wake(Component c)
        {
            if (c is not MonoBehaviour mb) { c.Activated(true); return; }
            if (!mb.awoken) { mb.awoken = true; Call(mb, 0); }
            if (mb.on && !mb.enabledCalled && !mb.destroyed && mb.go.activeInHierarchy) { mb.enabledCalled = true; Call(mb, 4); }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now && !was) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            if (go.template) return;
            if (loading) { AddPending(go); return; }
            foreach (Component c in go.comps.ToArray()) { if (!go.activeInHierarchy) return; if (!c.destroyed) Wake(c); }
            foreach (Transform ch in go.transform.children.ToArray()) if (ch.go.self && go.activeInHierarchy) Activate(ch.go);
        }
        static void AddPending(GameObject go)
        {
            pending.AddRange(go.comps);
            foreach (Transform ch in go.transform.children) AddPending(ch.go);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.comps.ToArray()) Disable(c);
            foreach (Transform ch in go.transform.children.ToArray()) if (ch.go.self) Deactivate(ch.go);
        }
        static void Disable(Component c)
        {
            if (c is not MonoBehaviour mb) { c.Activated(false); return; }
            mb.StopAllCoroutines();
            if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, 5); }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is not MonoBehaviour mb || mb.destroyed || mb.go.template) return;
            if (!mb.on && mb.enabledCalled) { mb.enabledCalled = false; Call(mb, 5); }
            else if (mb.on && mb.awoken && !mb.enabledCalled && mb.go.activeInHierarchy) { mb.enabledCalled = true; Call(mb, 4); }
        }

        /// <summary>
        /// OnDisable is sent but OnDestroy never is, as it is not among the message names, while
        /// Unity also sends OnDestroy to scripts on a destroyed object.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is Transform t) o = t.go;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy && !g.template) Deactivate(g);
                Kill(g);
                g.transform.Link(null);
            }
            else if (o is Component c)
            {
                Disable(c);
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }
        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.comps) c.destroyed = true;
            foreach (Transform ch in g.transform.children) Kill(ch.go);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e)
        {
            // An inactive owner gets null without any message here, whereas Unity also refuses to
            // start the coroutine but logs an error.
            if (mb.go.template || !mb.go.activeInHierarchy) return null;
            var c = new Coroutine { routine = e, owner = mb };
            mb.routines.Add(c);
            routines.Add(c);
            Step(c);
            return c;
        }
        static void Step(Coroutine c)
        {
            c.frame = Time.frameCount;
            c.eof = false;
            c.until = -1;
            if (!c.routine.MoveNext()) { Stop(c); return; }
            if (c.done) return;
            // Only WaitForSeconds and WaitForEndOfFrame are honoured; any other yielded value, a
            // nested Coroutine or IEnumerator included, resumes on the next frame, whereas Unity
            // waits for a yielded coroutine or enumerator to finish.
            if (c.routine.Current is WaitForSeconds w) c.until = Time.time + w.seconds;
            else if (c.routine.Current is WaitForEndOfFrame) c.eof = true;
        }
        internal static void Stop(Coroutine c) { c.done = true; c.owner.routines.Remove(c); }
        static void Resume(bool eof)
        {
            foreach (Coroutine c in routines.ToArray())
                if (!c.done && c.eof == eof && (eof || c.frame != Time.frameCount) && Time.time >= c.until)
                {
                    if (c.owner.destroyed) Stop(c); else Step(c);
                }
        }

        // ---- Instantiate ----
        internal static T Clone<T>(T original, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).go;
            var map = new Dictionary<Object, Object>();
            quiet++;
            GameObject root = CloneTree(src, null, map);
            quiet--;
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component s)
                {
                    var d = (Component)kv.Value;
                    if (s is Behaviour sb) ((Behaviour)d).on = sb.on;
                    // Script fields are copied only when public, so a non-public field marked
                    // SerializeField is not carried into the clone, unlike Unity's Instantiate,
                    // which copies it.
                    foreach (FieldInfo f in Fields(s.GetType(), s.GetType().Assembly == typeof(Object).Assembly))
                        f.SetValue(d, Conv(f.GetValue(s), map));
                }
            root.name = src.name + "(Clone)";
            if (placed) { root.transform.lp = position; root.transform.lr = rotation.Normalized(); }
            if (root.activeInHierarchy) Activate(root);
            return (T)map[original];
        }
        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, self = s.self };
            map[s] = g;
            if (s.transform is RectTransform) Add(g, typeof(RectTransform));
            Transform st = s.transform, t = g.transform;
            map[st] = t;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            t.Link(parent);
            foreach (Component c in s.comps.ToArray()) if (c is not Transform) map[c] = Add(g, c.GetType());
            foreach (Transform ch in st.children.ToArray()) CloneTree(ch.go, t, map);
            return g;
        }

        static readonly Dictionary<(Type, bool), FieldInfo[]> fieldCache = new Dictionary<(Type, bool), FieldInfo[]>();
        // Unity's serialised state: public fields of scripts and [Serializable] classes; every field of built-in components.
        static FieldInfo[] Fields(Type t, bool all)
        {
            if (fieldCache.TryGetValue((t, all), out FieldInfo[] r)) return r;
            var l = new List<FieldInfo>();
            for (Type b = t; b != null && b != typeof(object) && b != typeof(Component) && b != typeof(Behaviour) && b != typeof(MonoBehaviour) && b != typeof(Transform); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly | (all ? BindingFlags.NonPublic : 0)))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Copyable(f.FieldType)) l.Add(f);
            return fieldCache[(t, all)] = l.ToArray();
        }
        static bool Copyable(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray ? Copyable(t.GetElementType())
            : t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t.GetGenericArguments()[0])
            : t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));
        static object Conv(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Conv(a.GetValue(i), map), i);
                    return na;
                case IList l:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) nl.Add(Conv(e, map));
                    return nl;
            }
            Type t = v.GetType();
            if (t.IsValueType) return v;
            object n = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in Fields(t, false)) f.SetValue(n, Conv(f.GetValue(v), map));
            return n;
        }

        internal static Camera MainCamera() =>
            cameras.Find(c => !c.destroyed && c.on && c.go.tag == "MainCamera" && c.go.activeInHierarchy);
    }
}

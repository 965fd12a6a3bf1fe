// Stand-in for the Unity engine's object model (UnityEngine): objects, components, transforms,
// the MonoBehaviour life cycle, coroutines, scenes and the frame loop. Not Unity: a plain model
// whose fixed-length frames run only when EngineLoop is asked to run them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every live object in EngineLoop.roots and its Transform children. A script gets Awake
    /// when its active object is woken, and Start on the next EngineLoop.Step, which then advances
    /// time, physics, tweens and coroutines. Instantiate copies a GameObject tree by reflection and
    /// points references into the copy. A scene is a registered builder, run at the start of the
    /// frame after LoadScene. Destroyed objects are marked dead, so they compare equal to null and
    /// their coroutines are dropped.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public virtual string name { get; set; }
        internal bool dead;
        internal virtual bool Dead => dead;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.Dead;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Unity also clones a Component, returning the copy's component, and other assets. Here
        /// only a Material or a GameObject is accepted, and anything else fails the cast.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (original is Material m) return new Material { name = m.name + "(Clone)", color = m.color };
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree((GameObject)original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            EngineLoop.Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { activeSelf = src.activeSelf };
            go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1))
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in src.transform.children)
                CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        // Copies the serialized fields (public or [SerializeField]) as Unity does; references into
        // the copied hierarchy point into the copy.
        static void CopyFields(Component src, Object dst, Dictionary<Object, Object> map)
        {
            object Map(object v) => v switch
            {
                Object o when map.TryGetValue(o, out var c) => c,
                Events.UnityEventBase e => e.Clone(Map),
                _ => v
            };
            for (var t = src.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)
                        f.SetValue(dst, Map(f.GetValue(src)));
        }

        /// <summary>
        /// Unity destroys after the current frame's updates and can remove a single component. Here
        /// a GameObject and its children are marked dead at once, and any other argument is
        /// ignored.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject g) EngineLoop.Kill(g);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            var t = (o as GameObject ?? ((Component)o).gameObject).transform;
            while (t.parent) t = t.parent;
            t.gameObject.keep = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool asset, keep;
        public Transform transform;
        public bool activeSelf = true;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            EngineLoop.roots.Add(this);
            foreach (var t in types) AddComponent(t);
        }

        public bool activeInHierarchy =>
            activeSelf && (transform.parent is null ? !asset : transform.parent.gameObject.activeInHierarchy);

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            var c = Attach((Component)Activator.CreateInstance(type, true));
            EngineLoop.Wake(this);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (var child in transform.children) child.gameObject.Collect(found);
        }

        /// <summary>
        /// Unity sends OnDisable and OnEnable when activity changes; here neither is sent.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) EngineLoop.Wake(this);
        }

        public static GameObject Find(string name) =>
            EngineLoop.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal override bool Dead => gameObject is null || gameObject.dead;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Unity calls Start only on an enabled script; nothing here reads enabled, so a disabled
        /// script still gets Start.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            EngineLoop.Advance(c);
            if (!c.done) EngineLoop.routines.Add(c);
            return c;
        }
    }

    public class Transform : Component
    {
        Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (ReferenceEquals(p, parentT)) return;
            Vector3 world = position;
            if (parentT is null) EngineLoop.roots.Remove(gameObject); else parentT.children.Remove(this);
            parentT = p;
            if (p is null) EngineLoop.roots.Add(gameObject); else p.children.Add(this);
            if (worldPositionStays) position = world;
            EngineLoop.Wake(gameObject);
        }

        internal void Unlink()
        {
            if (parentT is null) EngineLoop.roots.Remove(gameObject); else parentT.children.Remove(this);
            parentT = null;
        }

        public void DetachChildren()
        {
            foreach (var child in children.ToArray()) child.parent = null;
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) is null) return null;
            return t;
        }

        public Vector3 lossyScale => parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        // Positions compose by parent position and scale; rotations are kept but not composed.
        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition);
            set
            {
                if (parentT is null) { localPosition = value; return; }
                Vector3 s = parentT.lossyScale, d = value - parentT.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds, until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public static class Time
    {
        /// <summary>
        /// Unity measures deltaTime per frame and makes both values read-only; here every frame
        /// lasts 0.02 seconds unless a caller assigns another length.
        /// </summary>
        public static float deltaTime = 0.02f, time;
    }

    /// <summary>
    /// The frame loop the host and the tests drive: each Step loads a requested scene, starts new
    /// behaviours, then runs physics, tweens and coroutines for one fixed-length frame.
    /// </summary>
    public static class EngineLoop
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<MonoBehaviour> starting = new List<MonoBehaviour>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string nextScene;
        static bool loading;

        public static IEnumerable<GameObject> Roots => roots.ToArray();

        public static IEnumerable<GameObject> All()
        {
            var stack = new Stack<Transform>(roots.Select(g => g.transform).Reverse());
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        /// <summary>Builds objects that are not part of any scene: prefabs and resources.</summary>
        public static GameObject Asset(Func<GameObject> build)
        {
            bool was = loading;
            loading = true;
            try
            {
                var g = build();
                roots.Remove(g);
                g.asset = true;
                return g;
            }
            finally { loading = was; }
        }

        /// <summary>
        /// Unlike Unity's frame, no Update, LateUpdate or FixedUpdate message is sent to any
        /// script.
        /// </summary>
        public static void Step()
        {
            if (nextScene != null) Load();
            for (int i = 0; i < starting.Count; i++)
            {
                var b = starting[i];
                if (b.Dead || !b.gameObject.activeInHierarchy) continue;
                starting.RemoveAt(i--);
                if (Call(b, "Start") is IEnumerator e) b.StartCoroutine(e);
            }
            starting.RemoveAll(b => b.Dead);
            Time.time += Time.deltaTime;
            Physics.Step(Time.deltaTime);
            DG.Tweening.DOTween.Step(Time.deltaTime);
            foreach (var c in routines.ToArray())
                if (!c.done && !c.owner.Dead && Ready(c.wait)) Advance(c);
            routines.RemoveAll(c => c.done || c.owner.Dead);
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.001f; t += Time.deltaTime) Step();
        }

        /// <summary>Forgets every object, coroutine, tween and saved preference (a new run).</summary>
        public static void Reset()
        {
            foreach (var g in roots.ToArray()) Kill(g);
            starting.Clear();
            routines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            PlayerPrefs.values.Clear();
            Random.rng = new System.Random(1);
            nextScene = null;
            Advertisements.Advertisement.ready = true;
        }

        static void Load()
        {
            string name = nextScene;
            nextScene = null;
            foreach (var g in roots.ToArray()) if (!g.keep) Kill(g);
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            foreach (var g in roots.ToArray()) Wake(g);
        }

        internal static void Wake(GameObject g)
        {
            if (loading || !g.activeInHierarchy) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.awoken) continue;
                b.awoken = true;
                starting.Add(b);
                Call(b, "Awake");
            }
            foreach (var child in g.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void Kill(GameObject g)
        {
            if (g.dead) return;
            g.transform.Unlink();
            Bury(g);
        }

        static void Bury(GameObject g)
        {
            g.dead = true;
            foreach (var b in g.components.OfType<MonoBehaviour>())
                if (b.awoken) Call(b, "OnDestroy");
            foreach (var child in g.transform.children) Bury(child.gameObject);
        }

        /// <summary>Calls a script's message (Awake, Start, OnTriggerEnter...) when it has one; an
        /// exception is printed as Unity logs it, and the frame goes on.</summary>
        internal static object Call(object target, string message, params object[] args)
        {
            for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                try { return m.Invoke(target, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            }
            return null;
        }

        static bool Ready(object wait)
        {
            try
            {
                // A yielded WaitForEndOfFrame resumes at the next Step, whereas Unity resumes it
                // at the end of the same frame.
                return wait switch
                {
                    WaitForSeconds w => Time.time + 0.0001f >= w.until,
                    WaitUntil u => u.predicate(),
                    _ => true
                };
            }
            catch (Exception e) { Debug.LogException(e); return false; }
        }

        internal static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                try
                {
                    if (!top.MoveNext()) { c.stack.Pop(); continue; }
                }
                catch (Exception e) { Debug.LogException(e); break; }
                if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = top.Current;
                if (c.wait is WaitForSeconds w) w.until = Time.time + w.seconds;
                return;
            }
            c.done = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the start of the next frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) => EngineLoop.nextScene = sceneName;
    }
}

namespace UnityEngine.AI
{
    // Jump imports this namespace and uses nothing from it.
    public class NavMeshAgent : Behaviour { }
}

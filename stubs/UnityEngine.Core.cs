// Stand-in for the Unity engine: objects, components, transforms and the player loop (Awake, OnEnable,
// Start, Update, OnDisable, coroutines), with Host as the host program's side of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public class Object {
        internal bool destroyed;
        string m_Name = "";
        public virtual string name { get => m_Name; set => m_Name = value; }

        public static bool operator ==(Object a, Object b) {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Instantiate(original, parent, false, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Engine.Instantiate(original, parent, true, (position, rotation));
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        /// <summary>
        /// Marks the root of the hierarchy, so calling this on a child keeps its whole tree; Unity
        /// applies DontDestroyOnLoad only to root objects and warns for a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) => Engine.GameObjectOf(obj).transform.root.gameObject.keep = true;
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.components.OfType<T>().FirstOrDefault(c => (c as Component).gameObject.activeInHierarchy);
    }

    public sealed class GameObject : Object {
        public string tag = "Untagged";
        [SerializeField] bool m_Active = true;
        internal bool keep, asset, rooted;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object", params Type[] components) {
            this.name = name;
            transform = (Transform) Engine.Attach(this, components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            Engine.AddRoot(this);
            foreach (Type t in components.Where(t => t != typeof(RectTransform)))
                AddComponent(t);
        }
        internal GameObject(string name, Transform original) {
            this.name = name;
            transform = (Transform) Engine.Attach(this, original.GetType());
        }

        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && !destroyed &&
            (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : rooted);
        public void SetActive(bool value) {
            if (m_Active == value) return;
            m_Active = value;
            Engine.Sync(this);
        }
        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>() => (T) (object) GetComponent(typeof(T));
        public Component GetComponent(Type t) => components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
        /// <summary>
        /// Includes inactive children and their components, unlike Unity's parameterless
        /// GetComponentsInChildren, which skips components on inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        public T AddComponent<T>() where T : Component => (T) AddComponent(typeof(T));
        public Component AddComponent(Type t) {
            Component c = Engine.Attach(this, t);
            if (c is MonoBehaviour b) Engine.SyncBehaviour(b);
            return c;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public bool CompareTag(string t) => gameObject.tag == t;
    }

    public class Behaviour : Component {
        [SerializeField] bool m_Enabled = true;
        public bool enabled {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour b) Engine.SyncBehaviour(b); }
        }
        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, onEnabled, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator) Engine.Method(GetType(), methodName, 0).Invoke(this, null));
        public void StopAllCoroutines() {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this)) c.done = true;
        }
    }

    public class Transform : Component, IEnumerable {
        [SerializeField] Vector3 m_LocalPosition, m_LocalEuler;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Quaternion localRotation {
            get => m_LocalRotation;
            set { m_LocalRotation = value; m_LocalEuler = value.eulerAngles; }
        }
        /// <summary>Kept as set (wrapped into 0..360), so angles read back as they were written.</summary>
        public Vector3 localEulerAngles {
            get => m_LocalEuler;
            set {
                m_LocalEuler = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360));
                m_LocalRotation = Quaternion.Euler(value);
            }
        }
        public Quaternion rotation {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 position {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 TransformPoint(Vector3 p) {
            Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 l = Quaternion.Inverse(m_LocalRotation) * ((m_Parent == null ? p : m_Parent.InverseTransformPoint(p)) - m_LocalPosition);
            return new Vector3(Div(l.x, m_LocalScale.x), Div(l.y, m_LocalScale.y), Div(l.z, m_LocalScale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Rotate(float x, float y, float z) => localEulerAngles = m_LocalEuler + new Vector3(x, y, z);

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root => m_Parent == null ? this : m_Parent.root;
        public void SetParent(Transform p, bool worldPositionStays = true) {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            m_Parent?.children.Remove(this);
            m_Parent = p;
            if (p == null) Engine.AddRoot(gameObject); else { p.children.Add(this); Engine.RemoveRoot(gameObject); }
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.Sync(gameObject);
        }

        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public Transform GetChild(int index) => children[index];
        /// <summary>A name, or a path of names joined by "/".</summary>
        public Transform Find(string path) {
            Transform t = this;
            foreach (string part in path.Split('/')) {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int resumeFrame;
        internal bool done;
    }
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The player loop: lifecycle calls by name, coroutines, instantiation and scenes.</summary>
    static class Engine {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool building;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void AddRoot(GameObject go) {
            if (go.rooted || go.asset) return;
            go.rooted = true;
            roots.Add(go);
        }
        internal static void RemoveRoot(GameObject go) {
            go.rooted = false;
            roots.Remove(go);
        }

        internal static IEnumerable<GameObject> Live() =>
            roots.ToList().SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).Where(g => g.activeInHierarchy);

        internal static GameObject GameObjectOf(Object o) => o as GameObject ?? (o as Component).gameObject;

        internal static Component Attach(GameObject go, Type t) {
            Component c = (Component) Activator.CreateInstance(t, true);
            c.gameObject = go;
            go.components.Add(c);
            components.Add(c);
            return c;
        }

        internal static MethodInfo Method(Type t, string name, int args) {
            if (methods.TryGetValue((t, name, args), out MethodInfo m)) return m;
            for (Type b = t; b != null && m == null; b = b.BaseType)
                m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(t, name, args)] = m;
        }

        /// <summary>Calls a message by name, as Unity does; an exception is logged and play goes on.</summary>
        internal static object Call(Component c, string name, params object[] args) {
            // Only a method with exactly args.Length parameters is found, so a message such as
            // OnCollisionEnter2D declared without its parameter is not called, whereas Unity also
            // calls that form.
            MethodInfo m = Method(c.GetType(), name, args.Length);
            if (m == null) return null;
            try {
                return m.Invoke(c, args);
            } catch (TargetInvocationException e) {
                Host.errors.Add(e.InnerException);
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Sync(GameObject go) {
            if (building) return;
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour b) SyncBehaviour(b);
            foreach (Transform child in go.transform.children.ToList()) Sync(child.gameObject);
        }

        internal static void SyncBehaviour(MonoBehaviour b) {
            if (building || b.destroyed) return;
            if (b.gameObject.activeInHierarchy && !b.awoken) {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool live = !b.destroyed && b.gameObject.activeInHierarchy;
            if (live && b.enabled && !b.onEnabled) {
                b.onEnabled = true;
                Call(b, "OnEnable");
            } else if ((!live || !b.enabled) && b.onEnabled) {
                b.onEnabled = false;
                Call(b, "OnDisable");
            }
            if (!live) b.StopAllCoroutines();
        }

        internal static T Instantiate<T>(T original, Transform parent, bool world, (Vector3, Quaternion)? place) where T : Object {
            GameObject source = GameObjectOf(original);
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToList()) CopyFields(pair.Key, pair.Value, map);
            if (parent != null) clone.transform.SetParent(parent, false); else AddRoot(clone);
            if (place != null) {
                clone.transform.position = place.Value.Item1;
                clone.transform.rotation = place.Value.Item2;
            }
            Sync(clone);
            return (T) map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
            GameObject go = new GameObject(source.name, source.transform) { tag = source.tag };
            map[source] = go;
            foreach (Component c in source.components)
                map[c] = c is Transform ? go.transform : Attach(go, c.GetType());
            foreach (Transform child in source.transform.children) {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.m_Parent = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields, references into the tree remapped.</summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        /// <summary>
        /// A plain class instance, such as a [Serializable] class or a Dictionary, falls to the
        /// default case and stays shared between original and clone; Unity gives the clone its own
        /// copy of a serializable class and does not copy a Dictionary. Delegates are retargeted to
        /// the clone here, though Unity does not serialize them.
        /// </summary>
        static object CopyValue(object v, Dictionary<Object, Object> map) {
            switch (v) {
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Events.UnityEvent e: return e.Copy(d => (Events.UnityAction) CopyValue(d, map));
                case Delegate d: return d.Target is Object target && map.TryGetValue(target, out Object mt)
                    ? Delegate.CreateDelegate(d.GetType(), mt, d.Method) : d;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    IList list = (IList) Activator.CreateInstance(v.GetType());
                    foreach (object item in l) list.Add(CopyValue(item, map));
                    return list;
                default: return v;
            }
        }

        /// <summary>
        /// Destruction happens at once, unlike Unity, which delays Destroy until the end of the
        /// current frame, so here the object compares equal to null straight after the call.
        /// </summary>
        internal static void Destroy(Object obj) {
            if (obj == null) return;
            if (obj is Component c && !(obj is Transform)) {
                c.destroyed = true;
                if (c is MonoBehaviour b && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                if (c is MonoBehaviour b2 && b2.awoken) Call(b2, "OnDestroy");
                c.gameObject.components.Remove(c);
                components.Remove(c);
                return;
            }
            GameObject go = GameObjectOf(obj);
            go.SetActive(false);
            foreach (Transform child in go.transform.children.ToList()) Destroy(child.gameObject);
            foreach (Component comp in go.components.Where(x => !(x is Transform)).ToList()) Destroy(comp);
            go.transform.parent?.children.Remove(go.transform);
            go.transform.destroyed = true;
            components.Remove(go.transform);
            RemoveRoot(go);
            go.destroyed = true;
        }

        /// <summary>
        /// On an inactive or destroyed owner, the first Step marks the coroutine done without
        /// running any of it, whereas Unity logs an error and does not start it.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs the coroutine until its next wait.</summary>
        static void Step(Coroutine c) {
            while (!c.done) {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try {
                    more = top.MoveNext();
                } catch (Exception e) {
                    Host.errors.Add(e);
                    Debug.LogError(e);
                    c.done = true;
                    return;
                }
                if (!more) {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = y is WaitForSeconds w ? Time.time + w.seconds : y;
                c.resumeFrame = Time.frameCount + 1;
                return;
            }
        }

        /// <summary>
        /// Any yielded value but WaitForSeconds resumes on the next frame, including a Coroutine,
        /// which Unity instead waits on until it ends; the 1e-5 slack lets a wait end on the frame
        /// whose time reaches it despite float rounding.
        /// </summary>
        static bool Ready(Coroutine c) =>
            c.waitFor is float until ? Time.time >= until - 1e-5f : Time.frameCount >= c.resumeFrame;

        /// <summary>
        /// Only Start, Update and coroutines run each frame, unlike Unity, which also calls
        /// FixedUpdate and LateUpdate.
        /// </summary>
        internal static void Frame() {
            for (bool again = true; again;) {
                again = false;
                foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                    if (!b.started && !b.destroyed && b.isActiveAndEnabled && b.awoken) {
                        b.started = true;
                        again = true;
                        Call(b, "Start");
                    }
            }
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "Update");
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && Ready(c)) Step(c);
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Broadcast(string message, params object[] args) {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed && b.isActiveAndEnabled) Call(b, message, args);
        }
    }
}

// Stand-in for Unity's object model and frame loop (UnityEngine): objects, game objects, components, transforms,
// messages, coroutines, Instantiate and Destroy; Host runs the frames that the engine would run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal interface IEngineTick
    {
        void EngineTick(float dt);
    }

    public class Object
    {
        private static int s_NextId = 1;
        private readonly int m_Id = s_NextId++;
        private string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public int GetInstanceID() { return m_Id; }

        public override int GetHashCode() { return m_Id; }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_Destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Host.s_DestroyQueue.Add(obj);
            }
        }

        public static Object Instantiate(Object original)
        {
            return Host.Clone(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Host.Clone(original, position, rotation);
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Host.SceneObjects())
            {
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal float m_WakeTime;
        internal bool m_Done;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Asset;
        private readonly Transform m_Transform;

        /// <summary>
        /// Any string is taken as a tag here, while Unity throws when a tag that is not defined is
        /// assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Host.s_Objects.Add(this);
        }

        public Transform transform { get { return m_Transform; } }

        public GameObject gameObject { get { return this; } }

        internal bool inScene { get { return !m_Destroyed && !m_Transform.root.gameObject.m_Asset; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || !inScene)
                {
                    return false;
                }
                Transform p = m_Transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf != value)
            {
                Host.ChangeActivation(this, delegate { m_ActiveSelf = value; });
            }
        }

        public void SetActiveRecursively(bool value)
        {
            Host.ChangeActivation(this, delegate { SetSelfRecursively(this, value); });
        }

        private static void SetSelfRecursively(GameObject go, bool value)
        {
            go.m_ActiveSelf = value;
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                SetSelfRecursively(child.gameObject, value);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (activeInHierarchy)
            {
                Host.Enable(c);
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            CollectInChildren(this, list);
            return list.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, List<T> list)
        {
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    CollectInChildren(child.gameObject, list);
                }
            }
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options, false); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, options, true); }

        private void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in m_Components.ToArray())
                {
                    if (c is MonoBehaviour && !c.m_Destroyed)
                    {
                        received |= Host.Call(c, methodName, value, hasValue);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.SceneObjects())
            {
                // Only an exact name match on an active object counts here, while Unity's
                // GameObject.Find also takes a slash-separated path through the hierarchy.
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Host.SceneObjects())
            {
                // A tag that was never defined gives null here like an unused one, unlike Unity,
                // which throws for an undefined tag.
                if (go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_Started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    if (m_GameObject.activeInHierarchy && m_Awoken)
                    {
                        Host.Call(this, value ? "OnEnable" : "OnDisable", null, false);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.m_Owner = this;
            co.m_Routine = routine;
            Host.s_Coroutines.Add(co);
            // On an inactive object Step ends the coroutine at once without a message, while Unity
            // refuses to start it and logs an error.
            Host.Step(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Host.s_Coroutines)
            {
                if (co.m_Owner == this)
                {
                    co.m_Done = true;
                }
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Vector3 m_LocalPosition = Vector3.zero;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;
        private Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                Vector3 s = lossyScale;
                Host.ChangeActivation(gameObject, delegate { Attach(value); });
                position = p;
                rotation = r;
                localScale = m_Parent == null ? s : Divide(s, m_Parent.lossyScale);
            }
        }

        internal void Attach(Transform newParent)
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = newParent;
            if (newParent != null)
            {
                newParent.m_Children.Add(this);
            }
        }

        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }
    }

    // What the engine does around the scripts: the scene, the frame loop, prefabs, clones, messages.
    public static class Host
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Object> s_DestroyQueue = new List<Object>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
            s_Objects.Clear();
            s_DestroyQueue.Clear();
            s_Coroutines.Clear();
            Time.Reset();
            Screen.Reset();
            Physics.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            GUILayout.Reset();
            Application.Reset();
            Random.Reset();
            Debug.log.Clear();
            AssetBundle.Reset();
            UICamera.Reset();
            TrackerManager.Reset();
        }

        public static GameObject CreatePrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.m_Asset = true;
            return go;
        }

        public static void Frames(int count, float dt)
        {
            for (int i = 0; i < count; i++)
            {
                Frame(dt);
            }
        }

        public static void Frame(float dt)
        {
            Time.Advance(dt);
            foreach (Behaviour b in Behaviours(false))
            {
                if (!b.m_Started && Live(b))
                {
                    b.m_Started = true;
                    Call(b, "Start", null, false);
                }
            }
            // FixedUpdate and the physics step run exactly once per frame with that frame's dt,
            // while Unity runs them on a fixed timestep, zero or several times in a frame.
            Run("FixedUpdate");
            Guard(delegate { Physics.Step(dt); });
            Run("Update");
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (!co.m_Done && Time.time >= co.m_WakeTime)
                {
                    Step(co);
                }
            }
            s_Coroutines.RemoveAll(delegate (Coroutine co) { return co.m_Done; });
            Run("LateUpdate");
            // Animation and AudioSource advance after LateUpdate here, so LateUpdate reads the
            // times from the previous frame's tick, while Unity updates Animation components
            // between Update and LateUpdate.
            foreach (GameObject go in SceneObjects())
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    IEngineTick tick = c as IEngineTick;
                    Behaviour b = c as Behaviour;
                    if (tick != null && !c.m_Destroyed && go.activeInHierarchy && (b == null || b.m_Enabled))
                    {
                        Guard(delegate { tick.EngineTick(dt); });
                    }
                }
            }
            // OnGUI is called once per frame here, while Unity calls it once per GUI event, at
            // least a layout and a repaint pass each frame.
            Run("OnGUI");
            FlushDestroyed();
            Input.EndFrame();
            GUILayout.EndFrame();
        }

        private static bool Live(Behaviour b)
        {
            return !b.m_Destroyed && b.m_Enabled && b.m_GameObject.activeInHierarchy;
        }

        private static void Run(string message)
        {
            foreach (Behaviour b in Behaviours(true))
            {
                if (Live(b))
                {
                    Call(b, message, null, false);
                }
            }
        }

        private static List<Behaviour> Behaviours(bool started)
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in SceneObjects())
            {
                foreach (Component c in go.m_Components)
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.m_Awoken && (!started || b.m_Started))
                    {
                        list.Add(b);
                    }
                }
            }
            return list;
        }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in s_Objects)
            {
                if (go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list;
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        // Calls a script's message by reflection (any access level, 0 or 1 argument); true when the method exists.
        internal static bool Call(Component c, string methodName, object value, bool hasValue)
        {
            MethodInfo m = Find(c.GetType(), methodName, value, hasValue);
            if (m == null)
            {
                return false;
            }
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
            Guard(delegate
            {
                IEnumerator routine = m.Invoke(c, args) as IEnumerator;
                if (routine != null && c is MonoBehaviour)
                {
                    ((MonoBehaviour)c).StartCoroutine(routine);
                }
            });
            return true;
        }

        private static MethodInfo Find(Type type, string methodName, object value, bool hasValue)
        {
            string key = type.FullName + "." + methodName + (hasValue ? "/1" : "/0") + (value == null ? "" : value.GetType().FullName);
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        found = m;
                        break;
                    }
                    if (ps.Length == 0 && found == null)
                    {
                        found = m;
                    }
                }
            }
            s_Methods[key] = found;
            return found;
        }

        internal static void Step(Coroutine co)
        {
            if (co.m_Owner == null || !co.m_Owner.m_GameObject.activeInHierarchy)
            {
                co.m_Done = true;
                return;
            }
            bool more = false;
            Guard(delegate { more = co.m_Routine.MoveNext(); });
            if (!more)
            {
                co.m_Done = true;
                return;
            }
            WaitForSeconds wait = co.m_Routine.Current as WaitForSeconds;
            // Any yield other than WaitForSeconds, a yielded Coroutine included, resumes at the
            // next frame whose time is later; Unity resumes after a yielded Coroutine only once
            // that coroutine has finished.
            co.m_WakeTime = wait != null ? Time.time + wait.m_Seconds : Time.time + 1e-6f;
        }

        // Awake and OnEnable for a component whose object is active.
        internal static void Enable(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || !c.m_GameObject.activeInHierarchy || c.m_Destroyed)
            {
                return;
            }
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, "Awake", null, false);
            }
            if (b.m_Enabled && c.m_GameObject.activeInHierarchy && !c.m_Destroyed)
            {
                Call(b, "OnEnable", null, false);
            }
        }

        // Applies a change to an object's hierarchy and sends Awake/OnEnable/OnDisable where activity changed.
        internal static void ChangeActivation(GameObject root, Action change)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(root.transform, tree);
            bool[] before = new bool[tree.Count];
            for (int i = 0; i < tree.Count; i++)
            {
                before[i] = tree[i].activeInHierarchy;
            }
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                GameObject go = tree[i];
                if (!before[i] && go.activeInHierarchy)
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        Enable(c);
                    }
                }
                else if (before[i] && !go.activeInHierarchy)
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        Behaviour b = c as Behaviour;
                        if (b != null && b.m_Awoken && b.m_Enabled)
                        {
                            Call(b, "OnDisable", null, false);
                        }
                    }
                    foreach (Coroutine co in s_Coroutines)
                    {
                        if (co.m_Owner != null && co.m_Owner.m_GameObject == go)
                        {
                            co.m_Done = true;
                        }
                    }
                }
            }
        }

        private static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.m_Children.ToArray())
            {
                Collect(child, list);
            }
        }

        private static void FlushDestroyed()
        {
            while (s_DestroyQueue.Count > 0)
            {
                Object obj = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                if (obj.m_Destroyed)
                {
                    continue;
                }
                GameObject go = obj as GameObject;
                Component comp = obj as Component;
                if (go != null)
                {
                    List<GameObject> tree = new List<GameObject>();
                    Collect(go.transform, tree);
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g.m_Components.ToArray())
                        {
                            DestroyComponent(c);
                        }
                    }
                    go.transform.Attach(null);
                    foreach (GameObject g in tree)
                    {
                        g.m_Destroyed = true;
                        s_Objects.Remove(g);
                    }
                }
                else if (comp != null)
                {
                    DestroyComponent(comp);
                    comp.m_GameObject.m_Components.Remove(comp);
                }
                obj.m_Destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.m_Awoken && !c.m_Destroyed)
            {
                if (b.m_Enabled && c.m_GameObject.activeInHierarchy)
                {
                    Call(b, "OnDisable", null, false);
                }
                Call(b, "OnDestroy", null, false);
            }
            c.m_Destroyed = true;
        }

        // Instantiate: copies the hierarchy, the components and their serialized fields; references inside the
        // copied hierarchy point to the copies, as in Unity.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            Component origComp = original as Component;
            GameObject source = origComp != null ? origComp.gameObject : original as GameObject;
            if (source == null)
            {
                // An Object that is neither a GameObject nor a Component comes back itself, not
                // copied, while Unity's Instantiate clones such an asset too.
                return original;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<Component> sources = new List<Component>();
            GameObject copy = CloneTree(source, null, map, sources);
            copy.m_Asset = true;
            copy.name = source.name + "(Clone)";
            foreach (Component src in sources)
            {
                CopyFields(src, (Component)map[src], map);
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            ChangeActivation(copy, delegate { copy.m_Asset = false; });
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject dst = new GameObject(src.name);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.transform.Attach(parent);
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.m_GameObject = dst;
                dst.m_Components.Add(d);
                map[c] = d;
                sources.Add(c);
            }
            foreach (Transform child in src.transform.m_Children)
            {
                CloneTree(child.gameObject, dst.transform, map, sources);
            }
            return dst;
        }

        private static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            Behaviour b = src as Behaviour;
            if (b != null)
            {
                ((Behaviour)dst).m_Enabled = b.m_Enabled;
            }
            bool engineType = src.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public readonly fields pass as serialized here and get copied, while Unity
                    // does not serialize readonly fields, so a Unity clone keeps what its
                    // constructor gives them.
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || (f.Attributes & FieldAttributes.NotSerialized) != 0 || !(engineType || serialized))
                    {
                        continue;
                    }
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType || value is Delegate || value is Type)
            {
                return value;
            }
            object done;
            // An instance reached twice maps to one copy, while Unity inlines plain serialized
            // classes, so two fields sharing one instance get separate copies there.
            if (map.TryGetValue(value, out done))
            {
                return done;
            }
            if (value is Object)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                map[value] = a;
                for (int i = 0; i < array.Length; i++)
                {
                    a.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return a;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList l = (IList)Activator.CreateInstance(value.GetType());
                map[value] = l;
                foreach (object item in list)
                {
                    l.Add(CopyValue(item, map));
                }
                return l;
            }
            // Dictionaries are deep-copied here, while Unity does not serialize dictionaries, so a
            // Unity clone keeps what its constructor gives that field.
            IDictionary dict = value as IDictionary;
            if (dict != null)
            {
                IDictionary d = (IDictionary)Activator.CreateInstance(value.GetType());
                map[value] = d;
                foreach (DictionaryEntry e in dict)
                {
                    d[e.Key] = CopyValue(e.Value, map);
                }
                return d;
            }
            // Any other class instance is copied field by field, private fields included, while
            // Unity copies only classes marked Serializable and only their serialized fields.
            object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
            map[value] = copy;
            for (Type t = value.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(copy, CopyValue(f.GetValue(value), map));
                }
            }
            return copy;
        }
    }
}

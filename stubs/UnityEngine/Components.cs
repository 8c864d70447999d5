// Stand-in for Unity's built-in components and assets (UnityEngine): camera, physics, animation, audio, renderer, WWW: written from the calls the scripts make.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public bool orthographic;
        public float orthographicSize = 5f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType(typeof(Camera)))
                {
                    if (c.enabled && c.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }

        private float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        // x, y in 0..1 across the view; z = distance in front of the camera along its forward.
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(v.z);
            return new Vector3(0.5f + 0.5f * v.x / (h * aspect), 0.5f + 0.5f * v.y / h, v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z);
            return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, nearClipPlane));
            return new Ray(near, orthographic ? transform.forward : near - transform.position);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public class Collision
    {
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public abstract Bounds bounds { get; }

        internal abstract bool Raycast(Ray ray, out float distance);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 min = Corner(0);
                Vector3 max = min;
                for (int i = 1; i < 8; i++)
                {
                    min = Vector3.Min(min, Corner(i));
                    max = Vector3.Max(max, Corner(i));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        private Vector3 Corner(int i)
        {
            Vector3 sign = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
            return transform.TransformPoint(center + Vector3.Scale(size, sign));
        }

        // Slab test in the box's local space; the ray parameter stays the world distance. A ray starting inside misses.
        internal override bool Raycast(Ray ray, out float distance)
        {
            Vector3 s = transform.lossyScale;
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = Vector3.Scale(Quaternion.Inverse(transform.rotation) * ray.direction, new Vector3(1f / s.x, 1f / s.y, 1f / s.z));
            float[] os = { o.x, o.y, o.z };
            float[] ds = { d.x, d.y, d.z };
            float[] es = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
            float enter = float.MinValue;
            float exit = float.MaxValue;
            for (int a = 0; a < 3; a++)
            {
                if (Math.Abs(ds[a]) < 1e-9f)
                {
                    if (Math.Abs(os[a]) > es[a])
                    {
                        enter = float.MaxValue;
                    }
                    continue;
                }
                float t1 = (-es[a] - os[a]) / ds[a];
                float t2 = (es[a] - os[a]) / ds[a];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            distance = enter;
            return enter <= exit && enter >= 0f;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public Vector3 velocity;
        private Vector3 m_Force;

        public void AddForce(Vector3 force) { m_Force += force; }

        /// <summary>
        /// Only force and gravity move the body here, and nothing stops it at other colliders,
        /// whereas Unity's physics resolves collisions between rigidbodies and colliders.
        /// </summary>
        internal void Integrate(float dt)
        {
            if (!isKinematic)
            {
                velocity += (m_Force / mass + (useGravity ? new Vector3(0f, -9.81f, 0f) : Vector3.zero)) * dt;
                transform.position += velocity * dt;
            }
            m_Force = Vector3.zero;
        }
    }

    public static class Physics
    {
        private static HashSet<long> s_Touching = new HashSet<long>();

        public static void Reset() { s_Touching.Clear(); }

        // The default mask leaves out layer 2, "Ignore Raycast".
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask = ~4)
        {
            hit = new RaycastHit();
            hit.distance = distance;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
            {
                float d;
                if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && c.Raycast(ray, out d) && d <= hit.distance)
                {
                    hit.collider = c;
                    hit.distance = d;
                    hit.point = ray.GetPoint(d);
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Pairs are tested only by their world axis-aligned bounds, and only OnTriggerEnter is
        /// sent; unlike Unity, neither collider needs a Rigidbody, and OnTriggerStay, OnTriggerExit
        /// and the collision messages are never sent.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody r in Object.FindObjectsOfType(typeof(Rigidbody)))
            {
                r.Integrate(dt);
            }
            Object[] all = Object.FindObjectsOfType(typeof(Collider));
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = (Collider)all[i];
                    Collider b = (Collider)all[j];
                    if (!a.enabled || !b.enabled || !(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds))
                    {
                        continue;
                    }
                    long key = ((long)Math.Min(a.GetInstanceID(), b.GetInstanceID()) << 32) | (uint)Math.Max(a.GetInstanceID(), b.GetInstanceID());
                    now.Add(key);
                    if (!s_Touching.Contains(key))
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                        b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            s_Touching = now;
        }
    }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;

        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public bool enabled;
        public float time;
        public float speed = 1f;
        public float weight;
        public int layer;
        public AnimationBlendMode blendMode;
        public WrapMode wrapMode;
        internal float m_TargetWeight;
        internal float m_FadeSpeed;
        internal bool m_StopAtZero;

        public float length { get { return clip.length; } }
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
    }

    public class Animation : Behaviour, IEnumerable, IEngineTick
    {
        public AnimationClip clip;
        private List<AnimationState> m_States = new List<AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in m_States)
                {
                    if (s.name == name)
                    {
                        return s;
                    }
                }
                return null;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States)
                {
                    if (s.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

        // The first clip added becomes the default one, as when clips are put on the component in the editor.
        public void AddClip(AnimationClip c, string newName)
        {
            AnimationState s = new AnimationState();
            s.name = newName;
            s.clip = c;
            s.wrapMode = c.wrapMode;
            m_States.Add(s);
            if (clip == null)
            {
                clip = c;
            }
        }

        public bool IsPlaying(string name) { return this[name] != null && this[name].enabled; }

        public void Play() { Play(clip.name); }

        // Stops the other states of its layer; an already playing state goes on without rewinding.
        public void Play(string name)
        {
            AnimationState s = Find(name);
            if (s != null)
            {
                FadeOthers(s, 0f);
                s.enabled = true;
                s.weight = 1f;
                s.m_FadeSpeed = 0f;
            }
        }

        public void CrossFade(string name, float fadeLength = 0.3f)
        {
            AnimationState s = Find(name);
            if (s != null)
            {
                FadeOthers(s, fadeLength);
                FadeTo(s, 1f, fadeLength, false);
            }
        }

        public void Blend(string name, float targetWeight, float fadeLength)
        {
            AnimationState s = Find(name);
            if (s != null)
            {
                FadeTo(s, targetWeight, fadeLength, false);
            }
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States)
            {
                Stop(s);
            }
        }

        public void Stop(string name) { Stop(this[name]); }

        private static void Stop(AnimationState s)
        {
            s.enabled = false;
            s.time = 0f;
            s.m_FadeSpeed = 0f;
        }

        private AnimationState Find(string name)
        {
            AnimationState s = this[name];
            if (s == null)
            {
                Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!");
            }
            return s;
        }

        private void FadeOthers(AnimationState s, float fadeLength)
        {
            foreach (AnimationState o in m_States)
            {
                if (o != s && o.enabled && o.layer == s.layer)
                {
                    if (fadeLength > 0f)
                    {
                        FadeTo(o, 0f, fadeLength, true);
                    }
                    else
                    {
                        Stop(o);
                    }
                }
            }
        }

        private static void FadeTo(AnimationState s, float target, float fadeLength, bool stopAtZero)
        {
            if (!s.enabled)
            {
                s.enabled = true;
                s.weight = 0f;
            }
            s.m_TargetWeight = target;
            s.m_StopAtZero = stopAtZero;
            s.m_FadeSpeed = fadeLength > 0f ? Math.Abs(target - s.weight) / fadeLength : float.MaxValue;
        }

        void IEngineTick.EngineTick(float dt)
        {
            foreach (AnimationState s in m_States)
            {
                if (!s.enabled)
                {
                    continue;
                }
                if (s.m_FadeSpeed > 0f)
                {
                    float step = s.m_FadeSpeed * dt;
                    if (Math.Abs(s.m_TargetWeight - s.weight) <= step)
                    {
                        s.weight = s.m_TargetWeight;
                        s.m_FadeSpeed = 0f;
                        if (s.m_StopAtZero && s.weight == 0f)
                        {
                            Stop(s);
                            continue;
                        }
                    }
                    else
                    {
                        s.weight += s.m_TargetWeight > s.weight ? step : -step;
                    }
                }
                s.time += dt * s.speed;
                // At the clip's end only Loop wraps and ClampForever keeps running; PingPong stops
                // the state here like Once, while Unity plays a PingPong clip forward and backward
                // without end.
                if (s.time >= s.length)
                {
                    if (s.wrapMode == WrapMode.Loop)
                    {
                        s.time = Mathf.Repeat(s.time, s.length);
                    }
                    else if (s.wrapMode != WrapMode.ClampForever)
                    {
                        Stop(s);
                    }
                }
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour, IEngineTick
    {
        public AudioClip clip;
        public bool loop;
        public float time;
        private bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }

        public void Play() { m_Playing = clip != null; }

        public void Pause() { m_Playing = false; }

        public void Stop()
        {
            m_Playing = false;
            time = 0f;
        }

        void IEngineTick.EngineTick(float dt)
        {
            if (m_Playing)
            {
                time += dt;
                if (time >= clip.length)
                {
                    if (loop)
                    {
                        time = Mathf.Repeat(time, clip.length);
                    }
                    else
                    {
                        Stop();
                    }
                }
            }
        }
    }

    // Each renderer has its own material (renderer.material makes an instance in Unity too).
    public class Material
    {
        private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string propertyName, Color c) { m_Colors[propertyName] = c; }

        public Color GetColor(string propertyName)
        {
            Color c;
            m_Colors.TryGetValue(propertyName, out c);
            return c;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material m_Material = new Material();

        public Material material { get { return m_Material; } }

        // A unit mesh: the bounds follow the object's position and scale.
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class ParticleSystem : Component
    {
        private bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }

        public void Play() { m_Playing = true; }

        public void Stop() { m_Playing = false; }
    }

    public class TextAsset : Object
    {
        private string m_Text;

        public TextAsset(string name, string text)
        {
            this.name = name;
            m_Text = text;
        }

        public string text { get { return m_Text; } }
    }

    public class AssetBundle : Object
    {
        private static Dictionary<string, Object> s_Registry = new Dictionary<string, Object>();

        public Object mainAsset { get; private set; }

        // Host: what the bundle file at this path holds (stands in for the asset database).
        public static void Register(string path, Object mainAsset) { s_Registry[Path.GetFullPath(path)] = mainAsset; }

        public static void Reset() { s_Registry.Clear(); }

        internal static AssetBundle Open(string path)
        {
            Object asset;
            if (!s_Registry.TryGetValue(Path.GetFullPath(path), out asset))
            {
                return null;
            }
            AssetBundle bundle = new AssetBundle();
            bundle.name = Path.GetFileNameWithoutExtension(path);
            bundle.mainAsset = asset;
            return bundle;
        }

        /// <summary>
        /// The argument is ignored and only mainAsset is cleared; in Unity, passing true also
        /// destroys the objects loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { mainAsset = null; }
    }

    // Reads file:// URLs at once.
    public class WWW : IDisposable
    {
        public string error { get; private set; }
        public AssetBundle assetBundle { get; private set; }
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path))
            {
                assetBundle = AssetBundle.Open(path);
            }
            else
            {
                error = "Couldn't open file " + path;
            }
        }

        public void Dispose()
        {
        }
    }
}

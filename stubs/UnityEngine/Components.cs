// Stand-in for Unity's UnityEngine engine (no window): rendering, sound, animation, particle, light, camera and
// physics components as plain state holders that keep what the code sets and draw or play nothing.
// Physics.Raycast tests rays against the bounds of active colliders; triggers fire when the bounds of colliders meet.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // ---------- assets ----------

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        [NonSerialized] Dictionary<string, object> props;
        Dictionary<string, object> Props { get { return props ?? (props = new Dictionary<string, object>()); } }

        public Material(Shader shader) { this.shader = shader; }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        T Get<T>(string key, T fallback) { object v; return Props.TryGetValue(key, out v) && v is T ? (T)v : fallback; }
        public bool HasProperty(string propertyName) { return true; }
        public void SetColor(string propertyName, Color color) { Props[propertyName] = color; }
        public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
        public void SetFloat(string propertyName, float value) { Props[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
        public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
        public void SetVector(string propertyName, Vector4 vector) { Props[propertyName] = vector; }
        public Vector4 GetVector(string propertyName) { return Get(propertyName, Vector4.zero); }
        public void SetTexture(string propertyName, Texture texture) { Props[propertyName] = texture; }
        public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "_ST_scale", Vector2.one); }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        [NonSerialized] List<AnimationEvent> eventList = new List<AnimationEvent>();
        public AnimationEvent[] events { get { return eventList.ToArray(); } set { eventList = new List<AnimationEvent>(value ?? new AnimationEvent[0]); } }
        public void AddEvent(AnimationEvent evt) { if (evt != null) eventList.Add(evt); }

        // The art's clips are not shipped: a clip made for an unknown name takes its length and events from the
        // data file Resources/AnimationClips.txt, one clip a line: "<name> <length> [<time>:<function>[:<string>]]..."
        // (a name ending in '*' stands for every name it begins; "<unit>/<name>" is the clip of that unit's prefab only).
        // Names not listed get a one-second clip with no events.
        static Dictionary<string, string[]> table;
        internal static AnimationClip Create(string name, string unit = null)
        {
            AnimationClip clip = new AnimationClip { name = name };
            if (table == null)
            {
                table = new Dictionary<string, string[]>();
                TextAsset data = Resources.Load("AnimationClips", typeof(TextAsset)) as TextAsset;
                if (data != null)
                    foreach (string raw in data.text.Split('\n'))
                    {
                        string line = raw.Trim();
                        if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
                        string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        table[parts[0]] = parts;
                    }
            }
            string[] row;
            if ((unit == null || !table.TryGetValue(unit.Replace("(Clone)", "") + "/" + name, out row)) && !table.TryGetValue(name, out row))
            {
                row = null;
                foreach (KeyValuePair<string, string[]> kv in table)
                    if (kv.Key.EndsWith("*", StringComparison.Ordinal) && name.StartsWith(kv.Key.Substring(0, kv.Key.Length - 1), StringComparison.Ordinal)
                        && (row == null || kv.Key.Length > row[0].Length)) row = kv.Value;
            }
            if (row == null) return clip;
            if (row.Length > 1) clip.length = float.Parse(row[1], System.Globalization.CultureInfo.InvariantCulture);
            for (int i = 2; i < row.Length; i++)
            {
                string[] e = row[i].Split(':');
                clip.AddEvent(new AnimationEvent { time = float.Parse(e[0], System.Globalization.CultureInfo.InvariantCulture), functionName = e.Length > 1 ? e[1] : "", stringParameter = e.Length > 2 ? e[2] : null });
            }
            return clip;
        }
    }

    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public string stringParameter { get; set; }
    }

    // ---------- rendering ----------

    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return mat ?? (mat = new Material((Shader)null) { name = "Default-Material" }); } set { mat = value; } }
        public Material material { get { return sharedMaterial; } set { mat = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
    }

    // Camera at its transform looking along forward; perspective with fieldOfView, or orthographic.
    public class Camera : Behaviour
    {
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public float farClipPlane { get; set; } = 1000f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in Host.FindObjects(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (!c.enabled) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras
        {
            get { return Host.FindObjects(typeof(Camera)).ConvertAll(o => (Camera)o).FindAll(c => c.enabled).ToArray(); }
        }

        float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            float h = HalfHeight(orthographic ? 1f : p.z);
            if (Mathf.Abs(h) < 1e-6f) return new Vector3(0.5f, 0.5f, p.z);
            return new Vector3(0.5f + p.x / (h * aspect) * 0.5f, 0.5f + p.y / h * 0.5f, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(orthographic ? 1f : position.z);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.TransformPoint(local);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }
        public Ray ViewportPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                Vector3 o = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
                return new Ray(o, transform.forward);
            }
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }
    public class AudioListener : Behaviour
    {
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public LightType type { get; set; } = LightType.Point;
    }

    // ---------- sound ----------

    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float panLevel { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }

        public void Play() { playing = true; time = 0f; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { playing = false; time = 0f; }

        void Awake() { if (playOnAwake && clip != null) Play(); }
        void Update()
        {
            if (!playing || clip == null) return;
            time += Time.deltaTime;
            if (time >= clip.length && clip.length > 0f)
            {
                if (loop) time -= clip.length; else { playing = false; time = 0f; }
            }
        }
    }

    // ---------- animation ----------

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class TrackedReference
    {
        public static bool operator ==(TrackedReference x, TrackedReference y) { return ReferenceEquals(x, y); }
        public static bool operator !=(TrackedReference x, TrackedReference y) { return !ReferenceEquals(x, y); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public sealed class AnimationState : TrackedReference
    {
        internal bool playing;
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    // Keeps clips and states by name; Play/CrossFade start a state that runs for its clip's length (looping if wrapMode Loop).
    public class Animation : Behaviour, IEnumerable
    {
        [NonSerialized] Dictionary<string, AnimationState> states;
        [NonSerialized] List<string> queue;
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new Dictionary<string, AnimationState>();
                    queue = new List<string>();
                    if (clip != null) AddClip(clip, clip.name);
                }
                return states;
            }
        }
        // Unknown names get a state with a one-second clip (the clips themselves are not shipped).
        AnimationState State(string name, bool create)
        {
            AnimationState s;
            if (name == null) return null;
            if (States.TryGetValue(name, out s) || !create) return s;
            AddClip(AnimationClip.Create(name, transform.root.name), name);
            return states[name];
        }
        public AnimationState this[string name] { get { return State(name, true); } }
        public AnimationClip GetClip(string name) { AnimationState s = State(name, true); return s != null ? s.clip : null; }
        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            States[newName] = new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode };
        }

        public bool isPlaying { get { foreach (AnimationState s in States.Values) if (s.playing) return true; return false; } }
        public bool IsPlaying(string name) { AnimationState s = State(name, false); return s != null && s.playing; }

        public bool Play() { return clip != null ? Play(clip.name) : false; }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = State(animation, true);
            foreach (AnimationState o in States.Values) if (o != s) o.playing = false;
            queue.Clear();
            s.playing = true;
            s.time = 0f;
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            AnimationState s = State(animation, true);
            if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
            else this.queue.Add(animation);
            return s;
        }
        public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
        public void Stop() { foreach (AnimationState s in States.Values) { s.playing = false; s.time = 0f; } queue.Clear(); }
        public void Stop(string name) { AnimationState s = State(name, false); if (s != null) { s.playing = false; s.time = 0f; } }
        public IEnumerator GetEnumerator() { return new List<AnimationState>(States.Values).GetEnumerator(); }

        void Start() { if (playAutomatically && clip != null && !isPlaying) Play(); }
        void Update()
        {
            bool any = false;
            foreach (AnimationState s in new List<AnimationState>(States.Values))
            {
                if (!s.playing) continue;
                float before = s.time;
                s.time += Time.deltaTime * s.speed;
                // the clip's events between the last frame and this one go to the scripts of this object, as Unity sends them
                if (s.clip != null)
                    foreach (AnimationEvent e in s.clip.events)
                        if (e.time > before && e.time <= s.time || (before == 0f && e.time == 0f))
                        {
                            gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
                            if (!s.playing) break;
                        }
                if (!s.playing) continue;
                WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                if (s.time >= s.length && w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever)
                {
                    s.playing = false;
                    s.time = 0f;
                }
                any |= s.playing;
            }
            if (!any && queue.Count > 0)
            {
                string next = queue[0];
                queue.RemoveAt(0);
                Play(next);
            }
        }
    }

    // ---------- particles ----------

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        [NonSerialized] float playTime;
        [NonSerialized] List<Particle> alive;

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float lifetime { get; set; }
            public float startLifetime { get; set; }
            public float size { get; set; }
            public float rotation { get; set; }
            public Color32 color { get; set; }
        }

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public Color startColor { get; set; } = Color.white;
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startRotation { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public int maxParticles { get; set; } = 1000;
        public float time { get { return playTime; } set { playTime = value; } }
        int Count { get { return alive == null ? 0 : alive.Count; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            playing = true;
            playTime = 0f;
            if (withChildren) foreach (ParticleSystem c in Children()) c.Play(false);
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            playing = false;
            if (withChildren) foreach (ParticleSystem c in Children()) c.Stop(false);
        }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren)
        {
            if (alive != null) alive.Clear();
            if (withChildren) foreach (ParticleSystem c in Children()) c.Clear(false);
        }
        public bool IsAlive(bool withChildren)
        {
            if (playing || Count > 0) return true;
            if (withChildren) foreach (ParticleSystem c in Children()) if (c.IsAlive(false)) return true;
            return false;
        }
        public void Emit(int count)
        {
            if (alive == null) alive = new List<Particle>();
            for (int i = 0; i < count && alive.Count < maxParticles; i++)
                alive.Add(new Particle { position = transform.position, lifetime = startLifetime, startLifetime = startLifetime, size = startSize, rotation = startRotation, color = startColor });
        }
        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(Count, particles.Length);
            for (int i = 0; i < n; i++) particles[i] = alive[i];
            return n;
        }

        List<ParticleSystem> Children()
        {
            List<ParticleSystem> r = new List<ParticleSystem>(GetComponentsInChildren<ParticleSystem>(true));
            r.Remove(this);
            return r;
        }

        void Awake() { if (playOnAwake) playing = true; }
        void Update()
        {
            float dt = Time.deltaTime * playbackSpeed;
            if (alive != null)
                for (int i = alive.Count - 1; i >= 0; i--)
                {
                    Particle p = alive[i];
                    p.lifetime -= dt;
                    p.position += p.velocity * dt;
                    if (p.lifetime <= 0f) alive.RemoveAt(i); else alive[i] = p;
                }
            if (!playing) return;
            playTime += dt;
            if (playTime >= duration + startDelay)
            {
                if (loop) playTime -= duration; else playing = false;
            }
        }
    }

    // ---------- physics ----------

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, LocalSize);
                return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float d;
            // as Unity's, a ray that starts inside the collider does not hit it
            if (!enabled || gameObject == null || !gameObject.activeInHierarchy || bounds.Contains(ray.origin) || !bounds.IntersectRay(ray, out d) || d > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this, normal = -ray.direction };
            return true;
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize
        {
            get
            {
                float d = radius * 2f, h = Mathf.Max(height, d);
                return direction == 0 ? new Vector3(h, d, d) : direction == 2 ? new Vector3(d, d, h) : new Vector3(d, h, d);
            }
        }
    }
    public class CharacterController : Collider
    {
        public Vector3 velocity { get; private set; }
        public CollisionFlags Move(Vector3 motion) { transform.position += motion; velocity = motion / Mathf.Max(Time.deltaTime, 1e-6f); return CollisionFlags.None; }
    }
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            if (mode == ForceMode.Impulse) velocity += force / Mathf.Max(mass, 1e-6f);
            else if (mode == ForceMode.VelocityChange) velocity += force;
            else if (mode == ForceMode.Acceleration) velocity += force * Time.deltaTime;
            else velocity += force / Mathf.Max(mass, 1e-6f) * Time.deltaTime;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Object o in Host.FindObjects(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                RaycastHit h;
                if (c.Raycast(ray, out h, maxDistance)) hits.Add(h);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }

        // The physics step's triggers (the host runs it after FixedUpdate): an enabled trigger and another enabled
        // collider whose bounds meet, one of the two with a Rigidbody (on its object or a parent) or a
        // CharacterController, send OnTriggerEnter, then OnTriggerStay each step, then OnTriggerExit when they part,
        // with the other collider, to both objects (and to a Rigidbody's object above them). As in Unity, a collider
        // disabled, deactivated or destroyed inside a trigger leaves it without OnTriggerExit.
        static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();

        internal static void StepTriggers()
        {
            List<Collider> all = new List<Collider>();
            foreach (Object o in Host.FindObjects(typeof(Collider))) if (((Collider)o).enabled) all.Add((Collider)o);
            all.Sort((a, b) => a.instanceId.CompareTo(b.instanceId));
            Bounds[] box = all.ConvertAll(c => c.bounds).ToArray();
            Component[] body = all.ConvertAll(Body).ToArray();
            Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    if (!all[i].isTrigger && !all[j].isTrigger || body[i] == null && body[j] == null || all[i].go == all[j].go || body[i] != null && body[i] == body[j]) continue;
                    Vector3 a0 = box[i].min, a1 = box[i].max, b0 = box[j].min, b1 = box[j].max;
                    if (a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z)
                        now[((long)all[i].instanceId << 32) | (uint)all[j].instanceId] = new[] { all[i], all[j] };
                }
            Dictionary<long, Collider[]> before = touching;
            touching = now;
            foreach (KeyValuePair<long, Collider[]> p in before)
                if (!now.ContainsKey(p.Key) && In(p.Value[0]) && In(p.Value[1])) SendTrigger("OnTriggerExit", p.Value);
            foreach (KeyValuePair<long, Collider[]> p in now)
                SendTrigger(before.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter", p.Value);
        }

        internal static void ForgetTriggers() { touching = new Dictionary<long, Collider[]>(); }

        static bool In(Collider c) { return c && c.enabled && c.go.activeInHierarchy; }

        static Component Body(Collider c)
        {
            if (c is CharacterController) return c;
            for (Transform t = c.transform; t != null; t = t.parentTf)
            {
                Rigidbody r = (Rigidbody)t.go.GetComponent(typeof(Rigidbody));
                if (r) return r;
            }
            return null;
        }

        static void SendTrigger(string message, Collider[] pair)
        {
            for (int k = 0; k < 2; k++)
            {
                Collider self = pair[k], other = pair[1 - k];
                if (!In(self) || !In(other)) return;
                Host.SendMessageTo(self.go, message, other);
                Component b = Body(self);
                if (b != null && b.go != self.go) Host.SendMessageTo(b.go, message, other);
            }
        }
    }
}

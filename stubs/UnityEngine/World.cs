// Stand-in for Unity's camera, physics, rendering, audio, particles, animator and camera feed. Nothing
// is drawn or heard: each keeps the values it is given, the audio source prints what it plays, the
// animator names its state after the last trigger and runs the animation events the scene gives it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityHost;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        /// <summary>
        /// Read-only and taken from the whole screen here, unlike Unity, where aspect can be set
        /// and otherwise follows the camera's viewport rect.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>A ray from the camera through a screen point (pixels, origin bottom left).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
            Vector3 local = new Vector3(nx * tan * aspect, ny * tan, 1f);
            // The ray starts at the camera's position, unlike Unity, which starts it on the near
            // clip plane.
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal virtual bool Intersect(Ray ray, out float distance) { distance = 0; return false; }
    }

    public sealed class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override bool Intersect(Ray ray, out float distance)
        {
            Vector3 scale = transform.lossyScale;
            float r = m_Radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            Vector3 oc = ray.origin - transform.TransformPoint(m_Center);
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r, disc = b * b - c;
            distance = 0;
            if (disc < 0) return false;
            float sq = (float)Math.Sqrt(disc);
            // With the origin inside the sphere the near root is negative, so the far root is
            // taken and counts as a hit, unlike Unity, where a raycast does not detect a collider
            // it starts inside.
            distance = -b - sq >= 0 ? -b - sq : -b + sq;
            return distance >= 0;
        }
    }

    /// <summary>
    /// Empty here: no mass, velocity or simulation, unlike Unity's Rigidbody.
    /// </summary>
    public sealed class Rigidbody : Component { }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = float.MaxValue;
            foreach (Collider c in Engine.ActiveObjects().Where(g => (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.GetComponents<Collider>()))
            {
                float d;
                if (c.enabled && c.Intersect(ray, out d) && d <= maxDistance && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * d };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Shader : Object { }

    public class Texture : Object { }

    public sealed class Sprite : Object { }

    public sealed class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "Material" : shader.name; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            mainTexture = source.mainTexture;
            renderQueue = source.renderQueue;
            _floats = new Dictionary<string, float>(source._floats);
            _colors = new Dictionary<string, Color>(source._colors);
            _offsets = new Dictionary<string, Vector2>(source._offsets);
        }

        public Shader shader { get; private set; }
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; }

        public void SetFloat(string name, float value) { _floats[name] = value; }
        public float GetFloat(string name) { float v; return _floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetColor(string name, Color value) { _colors[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { _offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return _offsets.TryGetValue(name, out v) ? v : Vector2.zero; }

        public override string ToString()
        {
            return string.Join(" ", _floats.Select(f => f.Key + "=" + f.Value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture))
                .Concat(_offsets.Select(o => o.Key + "=" + o.Value)));
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material m_SharedMaterial;
        private Material _instance;

        public bool receiveShadows { get; set; } = true;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;

        /// <summary>As in Unity, the first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (_instance == null) _instance = new Material(m_SharedMaterial ?? new Material((Shader)null));
                return _instance;
            }
            set { m_SharedMaterial = _instance = value; }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }

        /// <summary>Host's use: a blank placeholder clip of the given length.</summary>
        public static AudioClip Blank(string name, float length) { return new AudioClip { name = name, length = length }; }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        private float _playingUntil = -1f;
        private bool _playing;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        public bool isPlaying
        {
            get { return enabled && gameObject.activeInHierarchy && _playing && (m_Loop || Time.time < _playingUntil); }
        }

        public void Play()
        {
            if (!CanPlay() || m_Clip == null) return;
            _playing = true;
            _playingUntil = Time.time + m_Clip.length;
            Engine.Print("Audio " + name + " plays " + m_Clip.name + (m_Loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (!CanPlay() || clip == null) return;
            _playing = true;
            _playingUntil = Math.Max(_playingUntil, Time.time + clip.length);
            Engine.Print("Audio " + name + " plays " + clip.name);
        }

        public void Stop() { _playing = false; }

        private bool CanPlay() { return enabled && gameObject.activeInHierarchy; }

        /// <summary>Enabling stops what played before; a source with a clip plays it again (play on awake).</summary>
        internal void OnEnabledByEngine()
        {
            _playing = false;
            if (m_Clip != null) Play();
        }
    }

    public sealed class ParticleSystem : Component
    {
        public float emissionRate { get; set; }
        public int emitted { get; private set; }

        /// <summary>
        /// Only counts the requested particles; none are simulated, unlike Unity.
        /// </summary>
        public void Emit(int count) { emitted += count; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) { return state == name; }
    }

    /// <summary>
    /// Keeps its triggers and bools; its state is named after the last trigger. Animation events
    /// (set by the scene) call a method by name on the object's scripts a set time after the animator
    /// is enabled (no trigger named) or after their trigger or bool is set.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        [Serializable]
        public sealed class AnimationEvent
        {
            public string trigger;
            public float time;
            public string functionName;
        }

        [SerializeField] private List<AnimationEvent> m_Events = new List<AnimationEvent>();
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private string _state = "";

        public List<AnimationEvent> events { get { return m_Events; } }
        public string state { get { return _state; } }
        public IEnumerable<string> trueBools { get { return _bools.Where(b => b.Value).Select(b => b.Key); } }

        public void SetTrigger(string name) { _state = name; Fire(name); }

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
            if (value) Fire(name);
        }

        /// <summary>
        /// layerIndex is ignored: every layer reports the one state named after the last trigger,
        /// unlike Unity, which keeps a state per layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = _state }; }

        internal void OnEnabledByEngine() { Fire(null); }

        private void Fire(string trigger)
        {
            foreach (AnimationEvent e in m_Events.Where(e => (string.IsNullOrEmpty(e.trigger) ? null : e.trigger) == trigger))
                Engine.After(e.time, this, () => Engine.SendMessage(gameObject, e.functionName));
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    /// <summary>The phone's camera feed: one back camera of 1280 x 720; no frames are drawn.</summary>
    public sealed class WebCamTexture : Texture
    {
        public WebCamTexture(string deviceName) { name = deviceName; }

        public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "Back Camera", isFrontFacing = false } }; } }

        public int width { get { return 1280; } }
        public int height { get { return 720; } }
        /// <summary>
        /// Fixed at 90 degrees and unmirrored, unlike Unity, which reports what the device gives.
        /// </summary>
        public int videoRotationAngle { get { return 90; } }
        public bool videoVerticallyMirrored { get { return false; } }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

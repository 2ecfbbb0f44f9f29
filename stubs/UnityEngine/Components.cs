// Stand-in for UnityEngine's built-in components and assets (not the real engine): they hold what
// the game writes; nothing is rendered, played or simulated beyond the plain rules noted here.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal int renders;

        public static Camera main { get { return Engine.MainCamera(); } }
        public Rect rect = new Rect(0, 0, 1, 1);
        public Rect pixelRect = new Rect(0, 0, Screen.width, Screen.height);
        public float orthographicSize = 5;
        public void Render() { renders++; }
        public bool RenderToCubemap(Cubemap cubemap, int faceMask) { renders++; return true; }
    }

    public class Light : Behaviour { }
    public class AudioListener : Behaviour { }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class Renderer : Component
    {
        Material[] shared;

        public bool enabled = true;

        public Material material
        {
            get { return materials[0]; }
            set { materials[0] = value; }
        }

        public Material[] materials
        {
            get { if (shared == null) shared = new[] { new Material() }; return shared; }
            set { shared = value; }
        }

        public Bounds bounds { get { return new Bounds { center = transform.position }; } }
    }

    public class MeshRenderer : Renderer { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 centerOfMass;
        public float mass = 1;
        public bool freezeRotation;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Impulse) velocity = velocity + force / mass;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public struct WheelHit
    {
        public Vector3 point;
    }

    // No physics step: the wheel holds what the game writes and turns only at a test's SetRpm.
    public class WheelCollider : Collider
    {
        internal float currentRpm;

        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        public float radius = 0.5f;
        public float rpm { get { return currentRpm; } }

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            return false;
        }
    }

    public class CharacterController : Collider
    {
        public bool SimpleMove(Vector3 speed)
        {
            transform.position = transform.position + new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
            return true;
        }
    }

    // Plays until its clip's length has passed; a looping source plays until stopped. A one-shot
    // is kept as the engine's last one-shot.
    public class AudioSource : Behaviour
    {
        bool playing;
        float startTime;

        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool playOnAwake = true;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Engine.time - startTime < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startTime = Engine.time;
        }

        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { Engine.LastOneShot = clip; Engine.LastOneShotVolume = volumeScale; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Engine.LastOneShot = clip; Engine.LastOneShotVolume = volume; }
    }

    public class AudioClip : Object
    {
        internal float length;
    }

    public class AnimationClip : Object { }

    // A state plays one second per unit of normalizedTime at speed 1 (blank clips have no length of their own).
    public class AnimationState
    {
        internal bool playing;

        public float normalizedTime;
        public float speed = 1;
        public float weight;
        public int layer;
        public WrapMode wrapMode = WrapMode.Once;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
                return s;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states.Values) if (s.playing) return true;
                return false;
            }
        }

        public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.playing; }

        public bool Play()
        {
            foreach (string name in states.Keys) return Play(name);
            return false;
        }

        public bool Play(string name)
        {
            AnimationState s = this[name];
            foreach (AnimationState other in states.Values)
                if (other != s && other.layer == s.layer) { other.playing = false; other.weight = 0; }
            s.playing = true;
            s.weight = 1;
            s.normalizedTime = s.speed < 0 ? 1 : 0;
            return true;
        }

        public void Stop(string name) { AnimationState s = this[name]; s.playing = false; s.normalizedTime = 0; }

        public void CrossFade(string name) { CrossFade(name, 0.3f); }

        public void CrossFade(string name, float fadeLength)
        {
            AnimationState s = this[name];
            foreach (AnimationState other in states.Values)
                if (other != s && other.layer == s.layer) { other.playing = false; other.weight = 0; }
            if (!s.playing) s.normalizedTime = s.speed < 0 ? 1 : 0;
            s.playing = true;
            s.weight = 1;
        }

        public void Blend(string name, float targetWeight, float fadeLength)
        {
            AnimationState s = this[name];
            s.weight = targetWeight;
            s.playing = targetWeight > 0;
        }

        public void SyncLayer(int layer) { }

        internal void Advance(float dt)
        {
            foreach (AnimationState s in states.Values)
            {
                if (!s.playing) continue;
                s.normalizedTime += dt * s.speed;
                bool ended = s.speed >= 0 ? s.normalizedTime >= 1 : s.normalizedTime <= 0;
                if (!ended || s.wrapMode == WrapMode.Loop) continue;
                if (s.wrapMode == WrapMode.ClampForever) s.normalizedTime = s.speed >= 0 ? 1 : 0;
                else { s.playing = false; s.normalizedTime = 0; }
            }
        }
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Color color
        {
            get { Color c; return colors.TryGetValue("_Color", out c) ? c : new Color(1, 1, 1, 1); }
            set { colors["_Color"] = value; }
        }

        public Texture mainTexture
        {
            get { Texture t; textures.TryGetValue("_MainTex", out t); return t; }
            set { textures["_MainTex"] = value; }
        }

        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    // Blank unless a test gives it pixels; rows count from the bottom.
    public class Texture2D : Texture
    {
        internal Color[] pixels;

        public Color GetPixel(int x, int y)
        {
            if (pixels == null || width == 0 || height == 0) return new Color(0, 0, 0, 0);
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }
    }

    public class Cubemap : Texture { }

    // A blank movie: plays for its length, 0 unless made with Engine.Movie.
    public class MovieTexture : Texture
    {
        internal float length;
        bool playing;
        float startTime;

        public bool isPlaying { get { return playing && Engine.time - startTime < length; } }

        public void Play()
        {
            playing = true;
            startTime = Engine.time;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(byte[] data) { this.data = data; }

        public byte[] bytes { get { return data; } }

        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
    }
}

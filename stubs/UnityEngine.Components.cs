// Stand-in for Unity's built-in components and assets (camera, 2D physics, renderers, audio, animator,
// canvas, light, particles, textures); not Unity. Nothing is drawn or heard: the components hold their
// values, audio and hit tests run on the simulated clock and transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public Color backgroundColor = Color.black;

        public static Camera main
        {
            get { return Engine.FindObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        /// <summary>
        /// Only orthographic math is used, and the camera's rotation and its orthographic flag are
        /// ignored; Unity projects through the perspective frustum when orthographic is false.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * UnitsPerPixel, p.y + (position.y - Screen.height / 2f) * UnitsPerPixel, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3((position.x - p.x) / UnitsPerPixel + Screen.width / 2f, (position.y - p.y) / UnitsPerPixel + Screen.height / 2f, position.z - p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal bool Contains(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            Vector3 centre = transform.TransformPoint(offset);
            float halfW = Math.Abs(size.x * s.x) / 2f, halfH = Math.Abs(size.y * s.y) / 2f;
            return Math.Abs(point.x - centre.x) <= halfW && Math.Abs(point.y - centre.y) <= halfH;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        // A zero-length ray is a point test: the enabled box colliders on the mask's layers that hold the
        // point; the one nearest the camera (lowest z), then the newest, is hit.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // Direction and distance are ignored, so even a long ray tests only the origin, and
            // only box colliders count; Unity sweeps the ray along its direction over all 2D
            // collider shapes.
            BoxCollider2D best = null;
            foreach (BoxCollider2D box in Engine.FindObjects(typeof(BoxCollider2D)).Cast<BoxCollider2D>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0 || !box.Contains(origin)) continue;
                if (best == null || box.transform.position.z <= best.transform.position.z) best = box;
            }
            return new RaycastHit2D { collider = best, point = origin };
        }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3[] corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            Vector2 world = cam != null ? (Vector2)cam.ScreenToWorldPoint(screenPoint) : screenPoint;
            return world.x >= corners[0].x && world.x <= corners[2].x && world.y >= corners[0].y && world.y <= corners[2].y;
        }
    }

    public abstract class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public abstract class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public void Apply() { }
        internal void Resize(int w, int h) { width = w; height = h; }
    }

    public class Sprite : Object
    {
        Texture2D _texture;
        internal Sprite() { }
        public Texture2D texture { get { return _texture ?? (_texture = new Texture2D(2, 2) { name = name }); } }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
        public float GetFloat(int nameID) { float v; return _floats.TryGetValue(nameID, out v) ? v : 0f; }
        public void SetFloat(int nameID, float value) { _floats[nameID] = value; }
    }

    public enum AudioClipLoadType { DecompressOnLoad, CompressedInMemory, Streaming }

    // A placeholder clip lasts two seconds at 44.1 kHz unless the host registers another.
    public class AudioClip : Object
    {
        internal AudioClip() : this(2f) { }
        internal AudioClip(float length) { this.length = length; }
        public float length { get; private set; }
        public int frequency { get { return 44100; } }
        public int samples { get { return (int)(length * frequency); } }
        public AudioClipLoadType loadType { get { return AudioClipLoadType.DecompressOnLoad; } }
    }

    public class AudioSource : Behaviour
    {
        bool _playing;
        float _startedAt;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public float panStereo;
        public bool playOnAwake = true;
        public float spatialBlend;
        public float reverbZoneMix = 1f;

        float Elapsed { get { return (Time.unscaledTime - _startedAt) * Math.Abs(pitch); } }

        public bool isPlaying
        {
            get
            {
                if (!_playing || clip == null || Elapsed < 0f) return false;
                return loop || Elapsed < clip.length;
            }
        }

        public float time
        {
            get
            {
                if (!isPlaying) return 0f;
                return loop && clip.length > 0f ? Elapsed % clip.length : Elapsed;
            }
        }

        public int timeSamples { get { return clip == null ? 0 : (int)(time * clip.frequency); } }

        public void Play() { PlayDelayed(0f); }
        public void Play(ulong delay) { PlayDelayed(delay / 44100f); }

        public void PlayDelayed(float delay)
        {
            _playing = true;
            _startedAt = Time.unscaledTime + delay;
        }

        /// <summary>
        /// Nothing is played and isPlaying does not change, while Unity plays the clip over this
        /// source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { _playing = false; }
    }

    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; internal set; } = new AnimationClip[0];
    }

    // Records what the scripts ask of it; it plays no clip, so it calls no animation event.
    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> _names = new Dictionary<int, string>();
        readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();
        internal readonly List<string> history = new List<string>();

        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();

        public static int StringToHash(string name)
        {
            int hash = name.Aggregate(17, (h, c) => unchecked(h * 31 + c));
            _names[hash] = name;
            return hash;
        }

        static string NameOf(int id) { string n; return _names.TryGetValue(id, out n) ? n : id.ToString(); }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { _parameters[id] = value; history.Add(NameOf(id) + "=" + value); }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { object v; return _parameters.TryGetValue(id, out v) && v is bool && (bool)v; }
        /// <summary>
        /// The trigger stays set until ResetTrigger is called, because there is no state machine
        /// here to consume it as Unity's Animator does on a transition.
        /// </summary>
        public void SetTrigger(string name) { _parameters[StringToHash(name)] = true; history.Add(name); }
        public void ResetTrigger(string name) { _parameters.Remove(StringToHash(name)); }
        public void Play(string stateName) { history.Add("state:" + stateName); }
        public void Play(int stateNameHash) { history.Add("state:" + NameOf(stateNameHash)); }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum LightRenderMode { Auto, ForcePixel, ForceVertex }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public LightRenderMode renderMode;
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// withChildren is ignored, so child particle systems are not started as they are in Unity.
        /// </summary>
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { isPlaying = false; }
    }
}

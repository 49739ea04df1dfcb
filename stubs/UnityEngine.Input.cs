// Stand-in for UnityEngine.Input (keys, mouse, touches); not Unity. The host feeds it: a press is
// "down" only in the frame it is fed for, as on a device.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only a subset of Unity's KeyCode members is declared, and each keeps the same numeric value
    /// it has in Unity.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Plus = 43, Minus = 45, Equals = 61,
        A = 97, D = 100, E = 101, Q = 113, S = 115, W = 119,
        KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// This holds only fingerId, position and phase, while Unity's Touch also carries
    /// deltaPosition, deltaTime, tapCount, pressure and more.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
        static readonly List<KeyValuePair<KeyCode, bool>> _fedKeys = new List<KeyValuePair<KeyCode, bool>>();
        static readonly List<Touch> _touches = new List<Touch>();
        static readonly List<Touch> _fedTouches = new List<Touch>();

        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta { get; internal set; }

        internal static void Reset()
        {
            _held.Clear();
            _down.Clear();
            _up.Clear();
            _fedKeys.Clear();
            _touches.Clear();
            _fedTouches.Clear();
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }

        internal static void FeedKey(KeyCode key, bool pressed) { _fedKeys.Add(new KeyValuePair<KeyCode, bool>(key, pressed)); }

        internal static void FeedTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            _fedTouches.RemoveAll(t => t.fingerId == fingerId);
            _fedTouches.Add(new Touch { fingerId = fingerId, position = position, phase = phase });
        }

        internal static Touch? FindTouch(int fingerId)
        {
            foreach (Touch t in _fedTouches.Concat(_touches)) if (t.fingerId == fingerId) return t;
            return null;
        }

        internal static void BeginFrame()
        {
            foreach (KeyValuePair<KeyCode, bool> k in _fedKeys)
            {
                if (k.Value && _held.Add(k.Key)) _down.Add(k.Key);
                if (!k.Value && _held.Remove(k.Key)) _up.Add(k.Key);
            }
            _fedKeys.Clear();
            foreach (Touch fed in _fedTouches)
            {
                _touches.RemoveAll(t => t.fingerId == fed.fingerId);
                _touches.Add(fed);
            }
            _fedTouches.Clear();
        }

        // After a frame a new touch rests, a moved one stays where it went, an ended one is gone.
        internal static void EndFrame()
        {
            _down.Clear();
            _up.Clear();
            mouseScrollDelta = Vector2.zero;
            _touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < _touches.Count; i++)
            {
                Touch t = _touches[i];
                t.phase = TouchPhase.Stationary;
                _touches[i] = t;
            }
        }

        public static bool GetKey(KeyCode key) { return _held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }
        public static bool anyKeyDown { get { return _down.Count > 0; } }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static int touchCount { get { return _touches.Count; } }
        public static Touch GetTouch(int index) { return _touches[index]; }
    }
}

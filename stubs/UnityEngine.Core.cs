// Stand-in for the Unity engine's core (UnityEngine.Object, GameObject, components, the message loop,
// coroutines, time, logging, prefs, resources); not Unity. It plays just enough of the engine for this
// project's scripts to run; StandIn.Host (Host.cs) drives its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId = 1;
        readonly int _id = _nextId++;
        string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object ? this == (Object)other : (other == null && IsNull(this)); }
        public override int GetHashCode() { return _id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.FindObjects(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.FindObjects(typeof(T)).Cast<T>().ToArray();
        }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null, false); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, null, false); }
        /// <summary>
        /// The rotation argument of this overload and the next one is ignored. The clone keeps the
        /// identity rotation that every new transform starts with. Unity, by contrast, gives the
        /// clone the rotation that was passed in.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, null, position, true); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, position, true); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool dontDestroyOnLoad;
        internal readonly bool isAsset;
        Transform _transform;

        public int layer;
        /// <summary>
        /// Any string can be set as the tag and any int as the layer, and neither is checked. Unity
        /// throws when the tag is not defined and reports an error when the layer is outside 0 to
        /// 31.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.AssetMode > 0;
            _transform = new RectTransform();
            _transform.AttachTo(this);
            components.Add(_transform);
            if (!isAsset) Engine.Objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelf_; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelf_) return false;
                Transform p = _transform.parent;
                return p == null ? !isAsset : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            Engine.ChangeActivation(this, () => activeSelf_ = value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1 })
                {
                    if (t != null && GetComponent(t) == null) AddComponent(t);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.AttachTo(this);
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Engine.Collect(this, includeInactive, found);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Messages.FindForSend(mb.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                Messages.Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            // The argument is compared as one whole name, so a name containing '/' only matches an
            // object with that exact name. Unity treats the slashes as a path through the
            // hierarchy.
            return Engine.Objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);
        }
    }

    public class Component : Object
    {
        GameObject _gameObject;

        internal void AttachTo(GameObject go) { _gameObject = go; }

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { _gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (_parent == null) return localScale;
                Vector3 p = _parent.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        /// <summary>
        /// Only position and scale are applied here. The rotation field is never used, so a rotated
        /// parent moves its children as if it were not rotated, unlike Unity.
        /// </summary>
        public Vector3 TransformPoint(Vector3 local)
        {
            Vector3 s = lossyScale;
            return position + new Vector3(local.x * s.x, local.y * s.y, local.z * s.z);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 s = lossyScale, d = world - position;
            return new Vector3(s.x != 0 ? d.x / s.x : 0, s.y != 0 ? d.y / s.y : 0, s.z != 0 ? d.z / s.z : 0);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public int GetSiblingIndex() { return _parent == null ? 0 : _parent.children.IndexOf(this); }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == _parent) return;
            Vector3 worldPos = position, worldScale = lossyScale;
            Engine.ChangeActivation(gameObject, () =>
            {
                if (_parent != null) _parent.children.Remove(this);
                _parent = newParent;
                if (newParent != null) newParent.children.Add(this);
            });
            if (worldPositionStays)
            {
                position = worldPos;
                Vector3 p = _parent == null ? Vector3.one : _parent.lossyScale;
                localScale = new Vector3(p.x != 0 ? worldScale.x / p.x : 0, p.y != 0 ? worldScale.y / p.y : 0, p.z != 0 ? worldScale.z / p.z : 0);
            }
        }

        internal void DetachFromParent()
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = null;
        }
    }

    // Every GameObject carries a RectTransform, so UI scripts find one on any object. Anchors are
    // centred: anchoredPosition is the local x/y.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.Coroutines.Where(c => c.owner == this && c.root == routine).ToList()) c.Stop();
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.Coroutines.Where(c => c.owner == this).ToList()) c.Stop();
        }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.Invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { Engine.Invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking(string methodName) { return Engine.Invokes.Any(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking() { return Engine.Invokes.Any(i => i.owner == this); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            // The instance is named after its type, whereas Unity leaves the name of a created
            // instance empty. Awake and OnEnable are never sent to a ScriptableObject here, while
            // Unity sends both on creation.
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = type.Name;
            return so;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    // ---- attributes (inspector metadata; only RequireComponent and SerializeField carry meaning here)
    public class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    // ---- coroutines
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float _until;
        public WaitForSecondsRealtime(float time) { _until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < _until; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float progress_;

        public virtual bool isDone { get { return done; } }
        public virtual float progress { get { return done ? 1f : progress_; } }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int waitFrame;
        internal bool finished;

        internal void Stop()
        {
            finished = true;
            Engine.Coroutines.Remove(this);
        }
    }

    // ---- time, logging, application
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }

        static float _timeScale = 1f;
        public static float timeScale { get { return _timeScale; } set { _timeScale = Math.Max(0f, value); } }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0f;
            frameCount = 0;
            _timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild { get; internal set; } = true;

        public static void Log(object message) { Engine.Write(LogType.Log, message); }
        /// <summary>
        /// The context object is ignored in this overload and in every other overload that takes
        /// one. The log entry keeps only its type and text.
        /// </summary>
        public static void Log(object message, Object context) { Engine.Write(LogType.Log, message); }
        public static void LogWarning(object message) { Engine.Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Engine.Write(LogType.Warning, message); }
        public static void LogError(object message) { Engine.Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Engine.Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Engine.Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Engine.Write(LogType.Exception, exception); }
        public static void LogFormat(string format, params object[] args) { Engine.Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Engine.Write(LogType.Warning, string.Format(format, args)); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { Engine.Write(LogType.Warning, string.Format(format, args)); }
    }

    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor,
        WebGLPlayer, WSAPlayerX86, WSAPlayerX64, WSAPlayerARM, PS4, XboxOne, tvOS, Switch
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// These values are fixed. Whatever machine this runs on, it reports a Linux player that is
        /// playing and not in the editor, and the identifier is a constant.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static string version { get; internal set; } = "1.0";
        public static string identifier { get { return "com.example.bombdefusal"; } }
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get { return PlayerPrefs.Folder; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
            // No browser is opened. The URL is only logged and appended to a list that can be read
            // after the run.
            Engine.OpenedUrls.Add(url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
            // The process is not ended here. This sets a flag that the frame driver must check,
            // and prefs are saved first.
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in device"; } }

        // Stable for this machine, as a device's identifier is.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        /// <summary>
        /// The body is empty, so the cursor image never changes, unlike in Unity.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    // ---- prefs: a real store, kept as JSON in a file under Application.persistentDataPath
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> _values = new Dictionary<string, JsonElement>();
        static string _folder;

        internal static string Folder
        {
            get
            {
                // If Load was never called with a folder, prefs go to a temp folder named with the
                // current process id. A later process then reads none of them back, whereas Unity
                // keeps prefs in one place per application.
                if (_folder == null) Load(Path.Combine(Path.GetTempPath(), "standin-prefs-" + Environment.ProcessId));
                return _folder;
            }
        }

        static string FilePath { get { return Path.Combine(Folder, "playerprefs.json"); } }

        internal static void Load(string folder)
        {
            _folder = folder;
            Directory.CreateDirectory(folder);
            _values = new Dictionary<string, JsonElement>();
            if (File.Exists(FilePath))
            {
                _values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
            }
        }

        static void Set(string key, object value) { _values[key] = JsonSerializer.SerializeToElement(value); }

        public static void SetInt(string key, int value) { Set(key, new object[] { "int", value }); }
        public static void SetFloat(string key, float value) { Set(key, new object[] { "float", value }); }
        public static void SetString(string key, string value) { Set(key, new object[] { "string", value }); }

        static bool TryGet(string key, string kind, out JsonElement value)
        {
            value = default(JsonElement);
            JsonElement stored;
            if (!_values.TryGetValue(key, out stored) || stored[0].GetString() != kind) return false;
            value = stored[1];
            return true;
        }

        public static int GetInt(string key, int defaultValue) { JsonElement v; return TryGet(key, "int", out v) ? v.GetInt32() : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key, float defaultValue) { JsonElement v; return TryGet(key, "float", out v) ? v.GetSingle() : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static string GetString(string key, string defaultValue) { JsonElement v; return TryGet(key, "string", out v) ? v.GetString() : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static bool HasKey(string key) { return _values.ContainsKey(key); }
        public static void DeleteKey(string key) { _values.Remove(key); }
        public static void DeleteAll() { _values.Clear(); }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(_values));
        }
    }

    // ---- resources
    public class TextAsset : Object
    {
        readonly string _text;
        public TextAsset(string text) { _text = text; }
        public string text { get { return _text; } }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        internal static void Reset() { _loaded.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object registered;
            if (Engine.Assets.TryGetValue(path, out registered))
            {
                return systemTypeInstance.IsInstanceOfType(registered) ? registered : null;
            }
            string key = systemTypeInstance.FullName + ":" + path;
            Object cached;
            if (_loaded.TryGetValue(key, out cached)) return cached;

            Object result = null;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                result = new TextAsset(File.ReadAllText(file));
            }
            else if (systemTypeInstance == typeof(Sprite) || systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(AudioClip))
            {
                // Art is not shipped: a blank placeholder stands for it.
                result = (Object)Activator.CreateInstance(systemTypeInstance, true);
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract)
            {
                // This branch yields a fresh instance with default field values for any path,
                // whether or not a file exists there. Unity returns null when there is no asset at
                // the path.
                result = ScriptableObject.CreateInstance(systemTypeInstance);
            }
            if (result == null) return null;
            result.name = Path.GetFileName(path);
            _loaded[key] = result;
            return result;
        }

        /// <summary>
        /// The body is empty, so nothing is released.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { done = true };
        }
    }

    // ---- the message loop, object registry and coroutine scheduler behind the classes above
    internal sealed class InvokeCall
    {
        internal MonoBehaviour owner;
        internal string method;
        internal float at;
        internal float repeat;
    }

    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> _cache = new Dictionary<(Type, string, int), MethodInfo>();

        // Unity finds a message method by name whatever its visibility; the most derived one wins.
        internal static MethodInfo Find(Type type, string name, Type[] parameters)
        {
            var key = (type, name, parameters.Length);
            MethodInfo m;
            if (_cache.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
                if (m != null) break;
            }
            _cache[key] = m;
            return m;
        }

        internal static MethodInfo FindForSend(Type type, string name, object value)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) return m;
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
                }
            }
            return null;
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, Type.EmptyTypes);
            if (m != null) Invoke(mb, m, null);
        }

        internal static void Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }

    public sealed class LogEntry
    {
        public LogType type;
        public string message;
        public override string ToString() { return type == LogType.Log ? message : type + ": " + message; }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> Invokes = new List<InvokeCall>();
        internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        internal static readonly Dictionary<Type, int> ScriptOrder = new Dictionary<Type, int>();
        internal static readonly List<LogEntry> Log = new List<LogEntry>();
        internal static readonly List<string> OpenedUrls = new List<string>();
        static readonly List<Object> _destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> _delayedDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<MonoBehaviour> _pendingAwake = new List<MonoBehaviour>();
        static readonly List<AudioSource> _pendingPlay = new List<AudioSource>();
        static float _fixedAccumulator;

        internal static int AssetMode;
        internal static int BuildDepth;
        internal static bool QuitRequested;
        internal static bool EchoLog = true;

        internal static void Reset()
        {
            // A new run of the app: the old world is dropped without messages, as when a process ends.
            foreach (GameObject go in Objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            Objects.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Assets.Clear();
            ScriptOrder.Clear();
            Log.Clear();
            OpenedUrls.Clear();
            _destroyQueue.Clear();
            _delayedDestroy.Clear();
            _pendingAwake.Clear();
            _pendingPlay.Clear();
            _fixedAccumulator = 0f;
            AssetMode = 0;
            BuildDepth = 0;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Resources.Reset();
        }

        internal static void Write(LogType type, object message)
        {
            string text = message is Exception ? message.ToString() : (message == null ? "Null" : message.ToString());
            LogEntry entry = new LogEntry { type = type, message = text };
            Log.Add(entry);
            if (EchoLog) Console.WriteLine(entry.ToString());
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject go)
        {
            return go.components.OfType<MonoBehaviour>().Where(b => !b.destroyed).ToList();
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in Objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, found);
        }

        internal static void ComponentAdded(Component c)
        {
            // An audio source built into a scene or prefab with its clip plays on awake, as its Play On Awake asks.
            if (c is AudioSource && BuildDepth > 0 && !c.gameObject.isAsset) _pendingPlay.Add((AudioSource)c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || c.gameObject.isAsset) return;
            if (BuildDepth > 0) { _pendingAwake.Add(mb); return; }
            if (c.gameObject.activeInHierarchy) AwakeAndEnable(mb);
        }

        static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy && !mb.onEnableCalled)
            {
                mb.onEnableCalled = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Messages.Call(mb, "OnDisable");
        }

        internal static void EndBuild()
        {
            if (--BuildDepth > 0) return;
            foreach (AudioSource source in _pendingPlay.Where(a => a.playOnAwake && a.clip != null && a.enabled && a.gameObject.activeInHierarchy)) source.Play();
            _pendingPlay.Clear();
            List<MonoBehaviour> pending = _pendingAwake.ToList();
            _pendingAwake.Clear();
            foreach (MonoBehaviour mb in pending)
            {
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) AwakeAndEnable(mb);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) AwakeAndEnable(mb);
            else Disable(mb);
        }

        // Applies a change that may switch activeInHierarchy, then sends Awake/OnEnable/OnDisable where it did.
        internal static void ChangeActivation(GameObject root, Action change)
        {
            List<GameObject> tree = Subtree(root).ToList();
            Dictionary<GameObject, bool> before = tree.ToDictionary(g => g, g => g.activeInHierarchy);
            change();
            if (root.isAsset) return;
            foreach (GameObject go in tree)
            {
                bool now = go.activeInHierarchy;
                if (now == before[go]) continue;
                foreach (MonoBehaviour mb in Behaviours(go))
                {
                    if (now)
                    {
                        if (BuildDepth > 0 && !mb.awoken) continue;
                        AwakeAndEnable(mb);
                    }
                    else
                    {
                        // Deactivating stops coroutines, as in Unity.
                        foreach (Coroutine c in Coroutines.Where(c => c.owner == mb).ToList()) c.Stop();
                        Disable(mb);
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0f) _delayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!_destroyQueue.Contains(obj)) _destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> tree = Subtree(go).ToList();
                foreach (GameObject g in tree)
                {
                    foreach (MonoBehaviour mb in Behaviours(g)) { StopAll(mb); Disable(mb); }
                }
                foreach (GameObject g in tree)
                {
                    foreach (MonoBehaviour mb in Behaviours(g)) { if (mb.awoken) Messages.Call(mb, "OnDestroy"); }
                }
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                    Objects.Remove(g);
                }
                go.transform.DetachFromParent();
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null)
                {
                    StopAll(mb);
                    Disable(mb);
                    if (mb.awoken) Messages.Call(mb, "OnDestroy");
                }
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine c in Coroutines.Where(c => c.owner == mb).ToList()) c.Stop();
            Invokes.RemoveAll(i => i.owner == mb);
        }

        // ---- Instantiate: clones a hierarchy, copying serialized fields; references into the original point at the clone
        internal static Object Clone(Object original, Transform parent, Vector3? position, bool worldPosition)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
            // An original that is neither a GameObject nor a Component, such as a
            // ScriptableObject, is returned as the same instance. Unity makes a new copy in that
            // case.
            if (source == null) return original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            BuildDepth++;
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component) Serialization.CopyFields(pair.Key, pair.Value, map);
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            if (worldPosition && position.HasValue) copy.transform.position = position.Value;
            EndBuild();
            return original is Component ? map[original] : copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelf_ = source.activeSelf_;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            // Only localPosition, localScale and sizeDelta are carried over from the source
            // transform. Rotation, anchors and offsets keep their defaults on the clone, while
            // Unity copies them as well.
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.AttachTo(copy);
                copy.components.Add(cc);
                map[c] = cc;
                if (c is Behaviour) ((Behaviour)cc).enabled = ((Behaviour)c).enabled;
                ComponentAdded(cc);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // ---- coroutines and invokes
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            Coroutine c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            Coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.waitingOn = null;
            while (!c.finished)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Stop();
                    return;
                }
                if (c.finished) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.Stop(); return; }
                    continue;
                }
                object value = top.Current;
                IEnumerator nested = value as IEnumerator;
                if (nested != null)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingOn = value;
                c.waitFrame = Time.frameCount;
                WaitForSeconds wait = value as WaitForSeconds;
                if (wait != null) c.resumeAt = Time.time + wait.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.waitingOn;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).finished;
            if (Time.frameCount <= c.waitFrame) return false;
            if (w is WaitForSeconds) return Time.time >= c.resumeAt;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in Coroutines.ToList())
            {
                if (c.finished) continue;
                if (c.owner.destroyed) { c.Stop(); continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            Invokes.Add(new InvokeCall { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in Invokes.OrderBy(i => i.at).ToList())
            {
                if (!Invokes.Contains(call) || call.at > Time.time) continue;
                if (call.owner.destroyed) { Invokes.Remove(call); continue; }
                if (call.repeat > 0f) call.at += call.repeat;
                else Invokes.Remove(call);
                MethodInfo m = Messages.Find(call.owner.GetType(), call.method, Type.EmptyTypes);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
                    continue;
                }
                Messages.Invoke(call.owner, m, null);
            }
        }

        // ---- one frame
        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && mb.enabled && mb.awoken) list.Add(mb);
                }
            }
            // Scripts run by their execution order (0 unless set), then in the order they were made.
            return ScriptOrder.Count == 0 ? list : list.OrderBy(mb => ScriptOrder.TryGetValue(mb.GetType(), out int order) ? order : 0).ToList();
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.started && mb.isActiveAndEnabled) Messages.Call(mb, message);
            }
        }

        internal static void Frame(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.realtimeSinceStartup += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Input.BeginFrame();

            List<MonoBehaviour> unstarted;
            while ((unstarted = Running().Where(mb => !mb.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour mb in unstarted)
                {
                    if (mb.started || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    Messages.Call(mb, "Start");
                }
            }

            _fixedAccumulator += Time.deltaTime;
            while (_fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                CallAll("FixedUpdate");
            }

            CallAll("Update");
            RunCoroutines(false);
            RunInvokes();
            CallAll("LateUpdate");
            RunCoroutines(true);
            Input.EndFrame();

            foreach (KeyValuePair<Object, float> pending in _delayedDestroy.Where(p => p.Value <= Time.time).ToList())
            {
                _delayedDestroy.Remove(pending);
                ScheduleDestroy(pending.Key, 0f);
            }
            while (_destroyQueue.Count > 0)
            {
                Object obj = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            SceneManagement.SceneManager.ApplyPendingLoad();
        }

        internal static void SendToAll(string message, object value)
        {
            foreach (MonoBehaviour mb in Running())
            {
                MethodInfo m = Messages.Find(mb.GetType(), message, new[] { value.GetType() });
                if (m != null) Messages.Invoke(mb, m, new[] { value });
            }
        }

        // Drops every root that DontDestroyOnLoad does not keep, as a scene change does.
        internal static void UnloadScene()
        {
            foreach (GameObject go in Objects.ToList())
            {
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
            }
            foreach (KeyValuePair<Object, float> pending in _delayedDestroy.ToList())
            {
                if (pending.Key.destroyed) _delayedDestroy.Remove(pending);
            }
            Time.timeSinceLevelLoad = 0f;
        }
    }

    // Which fields Unity would serialize, and how Instantiate copies them.
    internal static class Serialization
    {
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    yield return f;
                }
            }
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false)
                && !t.IsGenericType;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                object value;
                if (TryCopy(f.FieldType, f.GetValue(from), map, 0, out value)) f.SetValue(to, value);
            }
        }

        static bool TryCopy(Type type, object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (value == null || type.IsValueType || type == typeof(string)) return true;
            if (value is Object)
            {
                Object mapped;
                if (map.TryGetValue((Object)value, out mapped)) result = mapped;
                return true;
            }
            if (depth > 7) return false;
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object item;
                    if (TryCopy(type.GetElementType(), source.GetValue(i), map, depth + 1, out item)) copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList source = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object element in source)
                {
                    object item;
                    TryCopy(type.GetGenericArguments()[0], element, map, depth + 1, out item);
                    copy.Add(item);
                }
                result = copy;
                return true;
            }
            if (IsSerializableClass(value.GetType()))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                foreach (FieldInfo f in Fields(value.GetType()))
                {
                    object item;
                    if (TryCopy(f.FieldType, f.GetValue(value), map, depth + 1, out item)) f.SetValue(copy, item);
                }
                result = copy;
                return true;
            }
            return false;
        }
    }
}

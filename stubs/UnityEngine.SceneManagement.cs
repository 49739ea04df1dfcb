// Stand-in for UnityEngine.SceneManagement and UnityEngine.Events; not Unity. Scenes are not files here:
// the host registers each scene's root components (StandIn.Host.RegisterScene) and a load builds them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;

        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool IsValid() { return handle != 0; }
    }

    internal sealed class SceneDefinition
    {
        internal string name;
        internal int buildIndex;
        internal Type[] rootTypes;
        internal Action setup;
    }

    internal sealed class SceneLoadOperation : AsyncOperation
    {
        internal SceneDefinition scene;
        /// <summary>
        /// Every async load here takes exactly two frames of ApplyPendingLoad before it can
        /// activate, with progress 0.45 after the first and 0.9 after the second. In Unity the
        /// number of frames depends on the loading work.
        /// </summary>
        internal int framesLeft = 2;
    }

    public static class SceneManager
    {
        internal static readonly List<SceneDefinition> Registered = new List<SceneDefinition>();
        internal static readonly List<string> History = new List<string>();
        static Scene _active;
        static int _nextHandle = 1;
        static SceneDefinition _pending;
        static SceneLoadOperation _pendingAsync;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        internal static void Reset()
        {
            Registered.Clear();
            History.Clear();
            _active = default(Scene);
            _pending = null;
            _pendingAsync = null;
            sceneLoaded = null;
            activeSceneChanged = null;
        }

        /// <summary>
        /// Before the first load this returns an invalid default Scene, whereas a running Unity
        /// player always has an active scene.
        /// </summary>
        public static Scene GetActiveScene() { return _active; }

        static SceneDefinition Find(string name, int index)
        {
            SceneDefinition def = name != null ? Registered.FirstOrDefault(s => s.name == name) : Registered.FirstOrDefault(s => s.buildIndex == index);
            if (def == null)
            {
                Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            }
            return def;
        }

        public static void LoadScene(string sceneName) { _pending = Find(sceneName, -1) ?? _pending; }
        public static void LoadScene(int sceneBuildIndex) { _pending = Find(null, sceneBuildIndex) ?? _pending; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            SceneDefinition def = Find(sceneName, -1);
            if (def == null) return null;
            _pendingAsync = new SceneLoadOperation { scene = def };
            return _pendingAsync;
        }

        // Runs at the end of a frame, as a scene change does in Unity.
        internal static void ApplyPendingLoad()
        {
            if (_pendingAsync != null)
            {
                SceneLoadOperation op = _pendingAsync;
                if (op.framesLeft > 0)
                {
                    op.framesLeft--;
                    op.progress_ = op.framesLeft == 0 ? 0.9f : 0.45f;
                }
                else if (op.allowSceneActivation)
                {
                    _pendingAsync = null;
                    Load(op.scene);
                    op.done = true;
                }
            }
            if (_pending != null)
            {
                SceneDefinition def = _pending;
                _pending = null;
                Load(def);
            }
        }

        internal static void Load(SceneDefinition def)
        {
            Scene old = _active;
            Engine.UnloadScene();
            _active = new Scene { handle = _nextHandle++, name = def.name, buildIndex = def.buildIndex };
            History.Add(def.name);
            Debug.Log("Scene loaded: " + def.name);
            StandIn.Host.Build(def);
            if (sceneLoaded != null) sceneLoaded(_active, LoadSceneMode.Single);
            if (activeSceneChanged != null) activeSceneChanged(old, _active);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { _listeners.Add(call); }
        public void RemoveListener(UnityAction call) { _listeners.Remove(call); }
        public void Invoke() { foreach (UnityAction a in _listeners.ToList()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { _listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { _listeners.Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in _listeners.ToList()) a(arg0); }
    }
}

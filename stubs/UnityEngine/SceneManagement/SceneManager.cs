// Stand-in for UnityEngine.SceneManagement: scenes are built in code by builders registered under their
// names; a load happens at the end of the frame, destroying every root not kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }

        /// <summary>The scene's root objects, not those kept by DontDestroyOnLoad.</summary>
        public GameObject[] GetRootGameObjects()
        {
            // The Scene value asked is ignored, so every one gives the same roots; Unity returns
            // only the roots of that scene.
            return EngineLoop.Roots.Where(r => !r._dontDestroyOnLoad).ToArray();
        }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        private static readonly List<string> _order = new List<string>();
        private static string _pending;
        private static AsyncOperation _pendingOperation;
        private static Scene _active = new Scene { name = "", buildIndex = -1 };

        /// <summary>Registers the builder of a scene; it runs each time the scene loads.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!_builders.ContainsKey(name))
            {
                _order.Add(name);
            }
            _builders[name] = build;
        }

        public static Scene GetActiveScene() => _active;

        public static void LoadScene(string sceneName)
        {
            Request(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Request(sceneName);
        }

        private static AsyncOperation Request(string sceneName)
        {
            if (sceneName == null || !_builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            _pending = sceneName;
            _pendingOperation = new AsyncOperation();
            return _pendingOperation;
        }

        internal static void ProcessPendingLoad()
        {
            if (_pending == null)
            {
                return;
            }
            var name = _pending;
            var operation = _pendingOperation;
            _pending = null;
            _pendingOperation = null;
            foreach (var root in EngineLoop.Roots.ToList())
            {
                if (!root._dontDestroyOnLoad)
                {
                    EngineLoop.DestroyImmediate(root);
                }
            }
            // The build index is the scene's position in the order of first registration, not an
            // entry in build settings.
            _active = new Scene { name = name, buildIndex = _order.IndexOf(name) };
            EngineLoop.Build(_builders[name]);
            operation.isDone = true;
        }

        internal static void Reset()
        {
            _pending = null;
            _pendingOperation = null;
            _active = new Scene { name = "", buildIndex = -1 };
        }
    }
}

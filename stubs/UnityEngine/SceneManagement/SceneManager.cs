// Stand-in for the Unity engine: scenes. Loading a scene destroys the objects of the scenes before it,
// but those kept by DontDestroyOnLoad, asks the host to fill the new scene, then raises sceneLoaded and
// sends OnLevelWasLoaded.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        private readonly int _handle;

        internal Scene(int handle)
        {
            _handle = handle;
        }

        public string name
        {
            get { return SceneManager.NameOf(_handle); }
        }

        public static bool operator ==(Scene a, Scene b) { return a._handle == b._handle; }
        public static bool operator !=(Scene a, Scene b) { return a._handle != b._handle; }
        public override bool Equals(object other) { return other is Scene && ((Scene)other)._handle == _handle; }
        public override int GetHashCode() { return _handle; }
    }

    public static class SceneManager
    {
        internal static int _activeHandle = 1;
        private static int _nextHandle = 2;
        private static readonly System.Collections.Generic.Dictionary<int, string> _names = new System.Collections.Generic.Dictionary<int, string>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static Action<string> Filler;

        static SceneManager()
        {
            _names[1] = "";
        }

        internal static string NameOf(int handle)
        {
            string name;
            return _names.TryGetValue(handle, out name) ? name : null;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(_activeHandle);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Request(sceneName, mode, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            Request(sceneName, mode, op);
            return op;
        }

        // The engine loads a scene at the end of the frame in which it was asked for.
        private static void Request(string sceneName, LoadSceneMode mode, AsyncOperation op)
        {
            if (Engine.InFrame)
            {
                Engine.EndOfFrame += () => Load(sceneName, mode, op);
            }
            else
            {
                Load(sceneName, mode, op);
            }
        }

        internal static void Load(string sceneName, LoadSceneMode mode, AsyncOperation op)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Engine.GameObjects().Where(g => (object)g.transform.parent == null && !g._keepOnLoad).ToArray())
                {
                    Engine.DestroyNow(go);
                }
                _names.Clear();
            }
            int newHandle = _nextHandle++;
            _names[newHandle] = sceneName;
            int saved = _activeHandle;
            _activeHandle = newHandle;
            if (Filler != null)
            {
                Filler(sceneName);
            }
            if (mode == LoadSceneMode.Additive)
            {
                _activeHandle = saved;
            }
            if (op != null)
            {
                op.Complete();
            }
            if (sceneLoaded != null)
            {
                sceneLoaded(new Scene(newHandle), mode);
            }
            // The engine's older message, with the scene's build index; there is no build list here, so the
            // index is that of a scene outside it.
            Engine.SendToAll("OnLevelWasLoaded", -1);
        }

        internal static void Reset()
        {
            _names.Clear();
            _activeHandle = 1;
            _names[1] = "";
            sceneLoaded = null;
        }
    }
}

// Stand-in for the Unity engine: the host's part. The program that plays the engine's part sets the
// resources folder and the data path, says how a scene is filled, loads a scene, runs frames and presses keys.
using System;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Starts afresh: no objects, time at zero, a data folder (a new temporary one when null).
        public static void Start(string resourcesFolder, string dataPath, Action<string> sceneFiller)
        {
            Engine.Reset();
            Application._platform = RuntimePlatform.LinuxPlayer;
            WebServer.Reset();
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
            Resources.Reset();
            Resources._folder = resourcesFolder;
            Application._persistentDataPath = dataPath;
            Application._quitRequested = false;
            if (dataPath != null)
            {
                Directory.CreateDirectory(dataPath);
            }
            PlayerPrefs.Forget();
            SceneManagement.SceneManager.Filler = sceneFiller;
        }

        // The platform that Application.platform answers (LinuxPlayer by default).
        public static void SetPlatform(RuntimePlatform platform)
        {
            Application._platform = platform;
        }

        // Where every web request goes, whatever address the code names (127.0.0.1 and the address's own port by default).
        public static void SetWebServer(string host, int port)
        {
            WebServer.Host = host;
            WebServer.Port = port;
        }

        public static void LoadScene(string sceneName)
        {
            SceneManagement.SceneManager.Load(sceneName, SceneManagement.LoadSceneMode.Single, null);
        }

        public static void RunFrames(int count, float deltaTime)
        {
            for (int i = 0; i < count && !Application._quitRequested; i++)
            {
                Engine.Frame(deltaTime);
            }
        }

        // What the engine does when the application ends: OnApplicationQuit, then PlayerPrefs are saved.
        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static void PressKey(KeyCode key)
        {
            Input.Press(key, true);
        }

        public static void ReleaseKey(KeyCode key)
        {
            Input.Press(key, false);
        }
    }
}

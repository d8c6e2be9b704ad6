// Stand-in for the Unity engine: Application (paths, platform, quit, the log).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17,
        tvOS = 31
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        English = 10,
        Russian = 30,
        Unknown = 42
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static string _persistentDataPath;
        internal static bool _quitRequested;
        internal static RuntimePlatform _platform = RuntimePlatform.LinuxPlayer;

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    // A new temporary folder is made whenever the path is unset, unlike Unity's
                    // fixed per-app folder.
                    _persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(_persistentDataPath);
                }
                return _persistentDataPath;
            }
        }

        // The name of the active scene (the engine's older name for it).
        public static string loadedLevelName
        {
            get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
        }

        public static RuntimePlatform platform
        {
            get { return _platform; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static string identifier
        {
            get { return "game"; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void Quit()
        {
            // Only the request is recorded; Unity closes the player.
            _quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only logs the link; Unity opens it.
            Debug.Log("OpenURL " + url);
        }

        internal static void Write(LogType type, string message)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(message, "", type);
            }
        }
    }
}

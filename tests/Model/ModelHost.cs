using System;
using System.IO;
using Mivezo.App;
using Mivezo.Configuration;
using UnityEngine;

namespace Tests.Model
{
    /// <summary>
    /// Launches the app as the splash scene does: a fresh engine over the game's resources and the
    /// given data folder, then the model's Load.
    /// </summary>
    internal static class ModelHost
    {
        private static string _resources;

        public static string ResourcesFolder
        {
            get
            {
                if (_resources == null)
                {
                    DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
                    while (!Directory.Exists(Path.Combine(dir.FullName, "src", "Resources")))
                    {
                        dir = dir.Parent;
                    }
                    _resources = Path.Combine(dir.FullName, "src", "Resources");
                }
                return _resources;
            }
        }

        public static string NewDataFolder()
        {
            return Path.Combine(Path.GetTempPath(), "model-test-" + Guid.NewGuid().ToString("N"));
        }

        public static AppModel Launch(string dataFolder)
        {
            Start(ResourcesFolder, dataFolder);
            AppController.Instance.Load();
            return AppController.Instance.Model;
        }

        /// <summary>
        /// Quits the running app (it saves) and launches it again on the same data folder.
        /// </summary>
        public static AppModel Relaunch(string dataFolder)
        {
            EngineHost.Quit();
            return Launch(dataFolder);
        }

        /// <summary>
        /// A fresh engine; the singletons of a previous launch are ended first, as a new process
        /// would not have them.
        /// </summary>
        public static void Start(string resourcesFolder, string dataFolder)
        {
            if (AppController.IsAlive)
            {
                UnityEngine.Object.DestroyImmediate(AppController.Instance.gameObject);
            }
            if (GameConfiguration.IsAlive)
            {
                UnityEngine.Object.DestroyImmediate(GameConfiguration.Instance.gameObject);
            }
            EngineHost.Start(resourcesFolder, dataFolder, null);
        }
    }
}

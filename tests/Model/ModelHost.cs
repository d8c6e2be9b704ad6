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
        public static string ResourcesFolder
        {
            get { return Program.FindResources(); }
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
        /// A fresh engine, as a new process: the objects of a previous launch are gone.
        /// </summary>
        public static void Start(string resourcesFolder, string dataFolder)
        {
            EngineHost.Start(resourcesFolder, dataFolder, null);
        }
    }
}

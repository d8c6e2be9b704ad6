using System;
using System.Reflection;
using CytaVan.Core;
using CytaVan.Core.Facebook;
using CytaVan.Scene;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Game.UI;

namespace Mivezo.App
{
    /// <summary>
    /// Holds the app's model for every scene. Load builds it at the app's start; it is saved on
    /// each change and once more when the app quits.
    /// </summary>
    public class AppController : DonDestroyMonoSingleton<AppController>
    {
        private AppModel _model;

        /// <summary>
        /// The app's model, or null before Load.
        /// </summary>
        public AppModel Model
        {
            get { return _model; }
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            FacebookController.OnRewardSuccess += OnFacebookRewardSuccess;
        }

        protected override void OnReleaseResource()
        {
            FacebookController.OnRewardSuccess -= OnFacebookRewardSuccess;
        }

        public void Load()
        {
            _model = AppModel.Load();
            // The announcement setting reads the shop model through this controller, so it comes
            // after the model is set.
            _model.StartObserving(AnnouncementSetting.Deserialize());
            // The app's singletons, marked [AppSingleton], start with the app once its model is loaded.
            foreach (Type type in typeof(AppController).Assembly.GetTypes())
            {
                if (!type.IsAbstract && type.IsDefined(typeof(AppSingletonAttribute), true))
                {
                    type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null, null);
                }
            }
        }

        /// <summary>
        /// The level of the scene being played, or else the level of the mission setting's
        /// mission; null when neither is a level.
        /// </summary>
        public LevelItem GetCurrentGameLevel()
        {
            if (_model == null)
            {
                return null;
            }
            SceneController scene = FindObjectOfType<SceneController>();
            LevelItem level = scene != null ? _model.GetLevelItem(scene.GetType()) : null;
            return level ?? _model.GetLevelItem(_model.MissionSetting.Mission);
        }

        // A Facebook action's reward is paid in gold, as much as FacebookController gives for it.
        private void OnFacebookRewardSuccess(FacebookRewardType rewardType)
        {
            _model.Wallet.Gold += FacebookController.GetRewardCost(rewardType);
        }

        private void OnApplicationQuit()
        {
            if (_model != null)
            {
                _model.Save();
            }
        }
    }
}

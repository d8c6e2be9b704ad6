/*
 * Ties an assistant's health recovery to game events. SetAssistant subscribes to the assistant's
 * damage event, and each hit or app pause runs GoToHospital, which either stores a future
 * restoration time or heals at once, then saves. Resuming the app or reloading the scene calls
 * ResetAssistant, which heals the stored entry without saving.
 */
using UnityEngine;
using Mivezo.Scene.Game;
using CytaVan.Core;
using Mivezo.Domain.Game.Units;
using System;
using Mivezo.Configuration;
using Mivezo.Notifications;
using Mivezo.Domain.Game.HealthRestoration;
using Mivezo.App;
using Mivezo.UI.Game;
using Mivezo.Scene;

namespace Mivezo.Game.Units.Ally.Assistant
{
    public class AssistantStateObserver : MonoBehaviour
    {
        private AssistantController _assistant { get; set; }

        /// <summary>
        /// Returns null instead of touching the singleton when GameConfiguration is not alive, so
        /// GoToHospital and ResetAssistant both check for null before using it.
        /// </summary>
        private RestoreHealthConfiguration healthRestoreManager
        {
            get
            {
                if(MonoSingleton<GameConfiguration>.IsAlive)
                    return MonoSingleton<GameConfiguration>.Instance.RestoreHealthConfigurationManager;
                return null;
            }
        }

        private void OnEnable()
        {
            SceneLoader.OnSceneReload += OnSceneReloadHandler;
        }

        private void OnDisable()
        {
            // Covers the case where SetAssistant was never called; only the current assistant's
            // subscription is removed.
            if (_assistant != null)
            {
                _assistant.OnDamageRecievedEvent -= OnDamageRecievedEventHandler;
            }
            SceneLoader.OnSceneReload -= OnSceneReloadHandler;
        }

        /// <summary>
        /// GoToHospital reads _assistant directly, so this must be called before any pause or
        /// damage event reaches it.
        /// </summary>
        public void SetAssistant(AssistantController controller)
        {
            _assistant = controller;
            _assistant.OnDamageRecievedEvent += OnDamageRecievedEventHandler;
        }

        private const float MINIMAL_HEALTH_PERCENT = 0.85f;
        public void GoToHospital()
        {
            var missionSettings = MonoSingleton<AppController>.Instance.Model.MissionSetting;
            var config = MonoSingleton<GameConfiguration>.Instance;
            var healthConfig = healthRestoreManager;

            if (missionSettings == null || config == null || healthConfig == null)
                return;
            var followerLevel = missionSettings.Assistant.Level;
            var followerConfig = config.UnitConfigurationManager.GetAlliesConfigurationLevel(_assistant.Type, followerLevel);

            // This is the fraction of health lost. With MaxHealth 100 and Health 10 it is 0.9, and
            // with restorationTimeInMinutes 30 the restore time becomes 27 minutes from now in
            // UTC.
            var lostHealthProcent = (_assistant.Model.MaxHealth - _assistant.Model.Health) / _assistant.Model.MaxHealth;
            var restoreTime = lostHealthProcent * followerConfig.restorationTimeInMinutes;
            var newPlayTime = DateTime.UtcNow.AddMinutes(restoreTime);

            var healthData = healthConfig.GetHealthConfiguration(_assistant.Type);
            
            // At 0.85 or more lost, the recovery time is stored and saved. Below that, an entry
            // not yet fully restored is healed immediately and saved; for example, Health 50 of
            // 100 gives 0.5 and an instant heal.
            if(lostHealthProcent >= MINIMAL_HEALTH_PERCENT)
            {
                healthData.TimeWhenObjectIsRestored = newPlayTime;
                healthConfig.Save();
            }
            else if (!healthData.IsFullyRestored)
            {
                healthData.Heal();
                healthConfig.Save();
            }
        }

        private void ResetAssistant()
        {
            // Unlike GoToHospital this heals without saving.
            var healthConfig = healthRestoreManager;
            if (healthConfig == null || _assistant == null)
                return;
            healthConfig.GetHealthConfiguration(_assistant.Type).Heal();
        }

        /// <summary>
        /// Pausing records the recovery state, and resuming heals only the in-memory entry.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                GoToHospital();
            }
            else
            {
                ResetAssistant();
            }
        }

        private void OnSceneReloadHandler()
        {
            Debug.Log("reset assistant due reload");
            ResetAssistant();
        }

        /// <summary>
        /// The damage amount and attacker are ignored; every hit re-evaluates recovery.
        /// </summary>
        private void OnDamageRecievedEventHandler(float damage, Attacker attacker)
        {
            GoToHospital();
        }
    }
}

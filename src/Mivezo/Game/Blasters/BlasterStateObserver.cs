/*
 * Drains energy from the player's equipped blaster and saves the shop's blaster list. Activate
 * stores the controller and reads the shared list from the shop model. Unless the level is one of
 * four excluded scenes, it subscribes to damage events when the matching blaster is bought,
 * unlocked and breakable. Each qualifying hit lowers Energy by one, and at zero or below a restore
 * time is written to the health-restore configuration. The list is written as JSON on disable,
 * scene change and pause.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using CytaVan.Domain.Game.BlasterState;
using Mivezo.Analytics;
using Mivezo.Configuration;
using Mivezo.Domain;
using Mivezo.Domain.Game.HealthRestoration;
using Mivezo.Domain.Shops;
using Mivezo.Domain.Game.Units;
using Mivezo.Scene;
using Mivezo.Scene.Game;
using Mivezo.Game.Units;
using Mivezo.Domain.Game.Achievements;
using Mivezo.Domain.Game;
using Mivezo.Control;
using Mivezo.Domain.Game.UI;
using Mivezo.App;

using CytaVan.Core;
using CytaVan.Utils;

namespace Mivezo.Game.Blasters
{
    public class BlasterStateObserver : MonoBehaviour
    {
        const string BLASTER_CONFIG_NAME = "Blasters.cfg";

        internal class ObservedBlaster
        {
            public BlasterLevels blasterConfig;
            public BlasterItem blasterItem;

            /// <summary>
            /// Looks up the level-specific parameters once, so restorationTimeInMinutes matches the
            /// blaster's Type and Level at construction.
            /// </summary>
            public ObservedBlaster (BlasterItem blaster)
            {
                this.blasterItem = blaster;
                blasterConfig = GameConfiguration.Instance.BlasterConfigManager.GetBlasterParams (blasterItem.Type, blasterItem.Level);
            }
        }

        #region Fields
        private Unit _unitModel;
        private HumanoidController _observableController;
        /// <summary>
        /// Stays null when no shop blaster matches the controller's BlasterType, and the damage
        /// handler then returns at once.
        /// </summary>
        private BlasterStateObserver.ObservedBlaster _observedBlaster;
        private List<BlasterItem> _blasters;
        #endregion

        #region Properties and Events
        private RestoreHealthConfiguration healthRestoreManager { get { return GameConfiguration.Instance.RestoreHealthConfigurationManager; } }
        #endregion

        #region Event Handlers
        private void OnEnable ()
        {
            Mivezo.Scene.SceneLoader.OnSceneChangedEvent += OnSceneChangedHandler;
        }

        private void OnDisable ()
        {
            Mivezo.Scene.SceneLoader.OnSceneChangedEvent -= OnSceneChangedHandler;

            // The check is needed because OnDisable can run before Activate has stored a
            // controller.
            if (_observableController != null)
            {
                _observableController.OnDamageRecievedEvent -= OnControllerRecieveDamageHandler;
            }
            // This returns early when Activate never loaded the list.
            SaveBlasterConfiguration ();
        }
        #endregion

        #region Public
        public void Activate (HumanoidController observableController)
        {
            _observableController = observableController;
            LoadBlasterConfiguration ();

            // Excluded levels still load the list, so later saves write it, but no damage
            // subscription is made.
            if (!IsObservableLevel ())
            {
                return;
            }

            if (_blasters != null && _blasters.Count > 0)
            {
                SetHandlingBlaster ();

                if (_observedBlaster == null)
                {
                    return;
                }

                // canBreak comes from the type-wide configuration, not from the level-specific
                // blasterConfig.
                bool canBreak = GameConfiguration.Instance.BlasterConfigManager.GetBlusterConfiguration (_observedBlaster.blasterItem.Type).canBreak;
                if (_observedBlaster.blasterItem.IsBought && !_observedBlaster.blasterItem.IsLocked && canBreak)
                {
                    _observableController.OnDamageRecievedEvent += OnControllerRecieveDamageHandler;
                }
            }
        }
        #endregion

        #region Methods
        private void SetHandlingBlaster ()
        {
            // Find returns the first entry whose Type equals the controller's BlasterType, or null
            // if none does.
            BlasterItem blaster = _blasters.Find (a => a.Type == _observableController.BlasterType);

            if (blaster != null)
            {
                _observedBlaster = new ObservedBlaster (blaster);
            }
        }

        private bool IsObservableLevel ()
        {
            LevelItem _level = AppController.Instance.GetCurrentGameLevel ();
            if (_level.Scene == typeof(ShaneTutor_0_1) || _level.Scene == typeof(ScorchedSparksTutorial_1_1) || _level.Scene == typeof(QuietLawn_2_1) || _level.Scene == typeof(QuietLawn_2_2))
            {
                return false;
            }

            return true;
        }
        #endregion

        #region Handlers
        private void OnControllerRecieveDamageHandler (float damage, Attacker attacker)
        {
            if (_observedBlaster == null)
            {
                return;
            }

            // Only attackers whose slugType is not EnemySlug drain energy. Each such hit costs
            // exactly one unit, whatever the damage amount.
            if (attacker.slugType != SlugType.EnemySlug)
            {
                _observedBlaster.blasterItem.Energy--;
                // Example: with Energy 1, a qualifying hit leaves 0, and with
                // restorationTimeInMinutes 30 the restore time becomes UTC now plus 30 minutes.
                // Because the test is <= 0, later hits keep lowering Energy below zero and reset
                // the restore time each time.
                if (_observedBlaster.blasterItem.Energy <= 0)
                {
                    var blasterHealthData = healthRestoreManager.GetHealthConfiguration (_observedBlaster.blasterItem.Type);
                    DateTime restoreTime = DateTime.UtcNow.AddMinutes (_observedBlaster.blasterConfig.restorationTimeInMinutes);
                    blasterHealthData.TimeWhenObjectIsRestored = restoreTime;

                    healthRestoreManager.Save ();
                }
            }
        }

        private void OnSceneChangedHandler ()
        {
            SaveBlasterConfiguration ();
        }

        /// <summary>
        /// Unity calls this on pause and resume, and only the pause side saves.
        /// </summary>
        private void OnApplicationPause (bool isPaused)
        {
            if (isPaused)
            {
                SaveBlasterConfiguration ();
            }
        }
        #endregion

        #region Config
        private void LoadBlasterConfiguration ()
        {
            _blasters = AppController.Instance.Model.ShopModel.Blasters;
        }

        private void SaveBlasterConfiguration ()
        {
            if (_blasters == null)
            {
                return;
            }

            // Serializes the whole shared list, including Energy changed by the damage handler,
            // into Blasters.cfg under persistentDataPath.
            string json = JsonConvert.SerializeObject (_blasters);
            IOSystem.SaveStrings (Application.persistentDataPath, BLASTER_CONFIG_NAME, json, false, true);
        }
        #endregion
    }
}

/*
 * Handles the slugs warning popup's buttons by driving the EquipStoreView in the scene through
 * SendMessage. Check opens the store section of the first equipped slug that is not fully
 * restored, checking defence before special, and closes the popup only when it finds one. Start
 * forwards the start command to the store and always closes the popup.
 */
namespace Mivezo.UI.Popup
{
    using CytaVan.Core;
    using CytaVan.UI;

    using Mivezo.App;
    using Mivezo.Configuration;
    using Mivezo.Domain.Game.HealthRestoration;
    using Mivezo.UI.Shops;
    
    using System;

    using UnityEngine;

    public class PopupSlugsWarningController : UIController<PopupSlugsWarningView>
    {
        /// <summary>
        /// Read from GameConfiguration on every access.
        /// </summary>
        private RestoreHealthConfiguration healthRestoreManager
        {
            get { return GameConfiguration.Instance.RestoreHealthConfigurationManager; }
        }

        protected override void _OnEnable()
        {
            base._OnEnable();

            View.OnCheckClickEvent += OnCheckClickHandler;
            View.OnStartClickEvent += OnStartClickHandler;
        }

        protected override void _OnDisable()
        {
            base._OnDisable();

            View.OnCheckClickEvent -= OnCheckClickHandler;
            View.OnStartClickEvent -= OnStartClickHandler;
        }

        private void OnCheckClickHandler()
        {
            var modelMission = MonoSingleton<AppController>.Instance.Model.MissionSetting;
            var gameStore = UnityEngine.Object.FindObjectOfType<EquipStoreView>();

            // Defence is checked first; when it needs restoring, the special slug is not looked
            // at.
            if (modelMission.DefenceSlug != null && !healthRestoreManager.GetHealthConfiguration(modelMission.DefenceSlug.Type).IsFullyRestored)
            {
                gameStore.SendMessage("OnBtnSlugsDefenseClick");
                View.Close();

                return;
            }

            // If neither slug is equipped or both are fully restored, nothing is sent and the
            // popup stays open.
            if (modelMission.SpecialSlug != null && !healthRestoreManager.GetHealthConfiguration(modelMission.SpecialSlug.Type).IsFullyRestored)
            {
                gameStore.SendMessage("OnBtnSlugsSpecialClick");
                View.Close();

                return;
            }
        }

        private void OnStartClickHandler()
        {
            var gameStore = UnityEngine.Object.FindObjectOfType<EquipStoreView>();

            gameStore.SendMessage("OnBtnStartClick");
            View.Close();
        }
    }
}

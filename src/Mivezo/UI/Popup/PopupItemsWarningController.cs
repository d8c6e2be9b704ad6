/*
 * Controls a warning popup whose OK button sends the player to a tab of the equipment store. Each
 * enable subscribes to the view's OK event and picks the target from the current mission's
 * blaster: the weapon tab if its health is not fully restored, else the attack-slug tab. OK runs
 * that action, then hides the view.
 */
namespace Mivezo.UI.Popup
{
    using CytaVan.Core;
    using CytaVan.UI.Windows;
    using CytaVan.UI;
    using Mivezo.App;
    using Mivezo.App.Saving;
    using Mivezo.Configuration;
    using Mivezo.Domain.App.Settings;
    using Mivezo.Domain.Game.HealthRestoration;
    using Mivezo.UI.Shops;
    using System;
    using UnityEngine;
    using Mivezo.Domain.Shops;

    public class PopupItemsWarningController : UIController<PopupItemsWarningView>
    {
        private Action _transitionAction;

        /// <summary>
        /// Read from the global game configuration on each access.
        /// </summary>
        private RestoreHealthConfiguration healthRestoreManager
        {
            get { return GameConfiguration.Instance.RestoreHealthConfigurationManager; }
        }

        protected override void _OnEnable()
        {
            base._OnEnable();

            View.OnOkClickEvent += OnOkClick;

            SetPopupState();
        }

        protected override void _OnDisable()
        {
            base._OnDisable();

            View.OnOkClickEvent -= OnOkClick;
        }

        private void SetPopupState()
        {
            MissionSetting missionSetting = AppController.Instance.Model.MissionSetting;
            BlasterItem blaster = missionSetting.Blaster;
            SlugItem attackSlug = missionSetting.AttackSlug;

            // Found when the popup is enabled and captured by the lambdas below; if no
            // EquipStoreView exists, pressing OK calls SendMessage on null and throws. SendMessage
            // targets methods by name, so these strings must match method names on that object.
            EquipStoreView equipStoreView = FindObjectOfType<EquipStoreView>();

            if (!healthRestoreManager.GetHealthConfiguration(blaster.Type).IsFullyRestored)
            {                
                _transitionAction = () => equipStoreView.SendMessage("OnBtnWeaponClickExternal");
            }
            else
            {
                _transitionAction = () => equipStoreView.SendMessage("OnBtnSlugsAtackClick");
            }
        }

        /// <summary>
        /// The null check covers an OK press before SetPopupState has set the action; the view is
        /// hidden either way.
        /// </summary>
        private void OnOkClick()
        {
            if(_transitionAction != null)
            {
                _transitionAction();
            }

            View.gameObject.SetActive(false);
        }
    }
}

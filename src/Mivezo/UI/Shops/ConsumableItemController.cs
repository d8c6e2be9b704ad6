/*
 * Connects a shop consumable view to the shop model. ShowConsumable records which consumable type
 * the item represents and forwards it to the view, and the view's buy event triggers a purchase of
 * that type. The buy handler is attached in OnEnable and detached in OnDisable, so it fires only
 * while the object is active.
 */
using CytaVan.Core;
using CytaVan.Extensions;
using CytaVan.UI;
using CytaVan.Utils;
using DG.Tweening;
using Mivezo.Configuration;
using Mivezo.Domain;
using Mivezo.Domain.Popup;
using Mivezo.Domain.Tutorial;
using Mivezo.UI.Popup;
using Mivezo.Domain.Game.HealthRestoration;
using Mivezo.Utils;
using UnityEngine;
using Mivezo.Domain.Shops;
using Mivezo.Level.Data;

namespace Mivezo.UI.Shops
{
    public class ConsumableItemController : UIController<ConsumableItemView>
    {
        private PopupGuideAnnouncementView _popupContainer;
        /// <summary>
        /// Stays None until ShowConsumable is called; while it is None, OnEnable skips the view
        /// refresh.
        /// </summary>
        private ConsumableType _modelValue = ConsumableType.None;
        private RestoreHealthConfiguration healthRestoreManager;
        private ShopModel _shopModel;

        #region Monobehaviour Events

        protected override void OnCreate()
        {
            base.OnCreate();
            healthRestoreManager = MonoSingleton<GameConfiguration>.Instance.RestoreHealthConfigurationManager;
            _shopModel = MonoSingleton<App.AppController>.Instance.Model.ShopModel;
        }

        private void OnEnable()
        {
            View.OnBtnBuyItem += OnBtnBuy;
            if (_modelValue != ConsumableType.None)
            {
                View.UpdateConsumable();
            }
        }

        private void OnDisable()
        {
            // Unsubscribing here stops repeated enable/disable cycles from stacking handlers on
            // the view event.
            View.OnBtnBuyItem -= OnBtnBuy;
        }
        #endregion Monobehaviour Events

        public void ShowConsumable(ConsumableType type)
        {
            _modelValue = type;
            View.ShowConsumable(type);
        }

        private void Update()
        {
        }

        /// <summary>
        /// Looks the consumable up from the stored type when the button is pressed, then passes it
        /// with the fixed value 5 to the model's buy method.
        /// </summary>
        private void OnBtnBuy()
        {
            ShopModel model = MonoSingleton<App.AppController>.Instance.Model.ShopModel;
            ConsumableItem item = model.GetConsumable(_modelValue);
            model.OnBuyConsumable(item, 5);
        }
    }
}

/*
 * Fills one shop entry for a consumable item and keeps its owned count current. ShowConsumable
 * must run first: it stores the type and fills the preview sprite, owned count, localized title
 * and description, and small-pack price. Later calls to UpdateConsumable read the shop model again
 * for that stored type. A buy click hands off to the OnBtnBuyItem callback and then refreshes the
 * count, and the info button switches the panel between its description and menu states.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CytaVan.Core;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Shops;
using Mivezo.UI.MapMenu;
using CytaVan.Domain;
using CytaVan.UI;
using CytaVan.UI.Window;

namespace Mivezo.UI.Shops
{
    public class ConsumableItemView : UIView
    {
        /// <summary>
        /// This field is set by ShowConsumable and read by UpdateConsumable to find the matching
        /// shop entry.
        /// </summary>
        protected ConsumableType _itemValue;
        public Action OnBtnBuyItem;
        #region ui
        [SerializeField]
        private GameObject _information;
        [SerializeField]
        private GameObject _menu;
        /// <summary>
        /// This starts false, so the first info click shows the description and hides the menu.
        /// </summary>
        private bool _curInfoState = false;
        [SerializeField]
        private TextMesh _consumableCountCurrent;
        [SerializeField]
        private TextMesh _consumableCountExtra;
        [SerializeField]
        private TextMesh _consumableCountTitle;
        [SerializeField]
        private TextMesh _title;
        [SerializeField]
        private TextMesh _price;
        [SerializeField]
        private TextMesh _description;
        [SerializeField]
        private tk2dSprite _itemConsumablePreview;
        [SerializeField]
        private tk2dButton _smallPackButtonBtnBuy;
        #endregion
        public tk2dButton SmallPackButtonBtnBuy
        {
            get
            {
                return _smallPackButtonBtnBuy;
            }
        }
        /// <summary>
        /// The getter returns the stored type boxed as object.
        /// </summary>
        public object ItemValue
        {
            get { return _itemValue; }
        }

        public void ShowConsumable(ConsumableType type)
        {
            _itemValue = type;
            var consumableProperties = MonoSingleton<GameConfiguration>.Instance.ConsumableConfigurationManager.GetConsumableProperties(type);
            var shopConsumable = MonoSingleton<AppController>.Instance.Model.ShopModel.GetConsumable(type);
            _itemValue = type;

            // Any type not named below keeps the health sprite as its default.
            string spriteName = "item_consumable_health";
            if (type == ConsumableType.Health)
            {
                spriteName = "item_consumable_health";
            }
            else if (type == ConsumableType.ArmorBoost)
            {
                spriteName = "item_consumable_armor";
            }
            else if (type == ConsumableType.SpeedBoost)
            {
                spriteName = "item_consumable_speed";
            }
            else if (type == ConsumableType.SlugFood)
            {
                spriteName = "item_consumable_slugfood";
            }
            _itemConsumablePreview.SetSprite(spriteName);
            List<ConsumableItem> consumables = MonoSingleton<AppController>.Instance.Model.ShopModel.Consumables;
            // Only the first entry with a matching type is used. If none matches, the count label
            // keeps its earlier text.
            foreach (ConsumableItem i in consumables)
            {
                if (i.Type == type)
                {
                    _consumableCountCurrent.text = i.Count.ToString();
                    break;
                }
            }

            _consumableCountTitle.text = MonoSingleton<Localization>.Instance.GetValueByKey("menu_title_your_balance");
            // The extra-amount label is always "+5" and does not depend on the item's
            // configuration.
            _consumableCountExtra.text = "+5";
            _title.text = MonoSingleton<Localization>.Instance.GetValueByKey(consumableProperties.baseData.title);
            _description.text = MonoSingleton<Localization>.Instance.GetValueByKey(consumableProperties.baseData.description);
            // Only the small-pack price is shown, whatever the type.
            _price.text = consumableProperties.priceData.smallPackPrice.ToString();
        }

        public void UpdateConsumable()
        {
            List<ConsumableItem> consumables = MonoSingleton<AppController>.Instance.Model.ShopModel.Consumables;
            foreach (ConsumableItem i in consumables)
            {
                if (i.Type == _itemValue)
                {
                    _consumableCountCurrent.text = i.Count.ToString();
                    break;
                }
            }
        }

        public void OnBtnBuyClick()
        {
            if (OnBtnBuyItem != null)
                OnBtnBuyItem();
            // The refresh runs after the callback, so any change the callback makes to the shop
            // model shows up in the count.
            UpdateConsumable();
        }

        public void OnInfoBtnClick()
        {
            // The two panels are always set to opposite states, so exactly one of them is visible.
            _curInfoState = !_curInfoState;
            _information.SetActive(_curInfoState);
            _menu.SetActive(!_curInfoState);
        }

    }
}

/*
 * Draws one item tile in a special pack. Each Show method sets ItemValue, picks a sprite and
 * label, and switches the consumable, force and currency groups so only one of them is visible.
 * Gear tiles show a force rate. Armor and blaster read the level from the player's shop-model
 * item, while slug and ally use the level passed in. Consumable and gold tiles show "+count".
 * OnBtnBuyClick raises OnBtnBuyItem when a handler is set.
 */
using System;
using UnityEngine;
using CytaVan.UI;
using CytaVan.Core;
using Mivezo.Configuration;
using Mivezo.Domain.Shops;
using Mivezo.UI.Utils;
using Mivezo.App;

namespace Mivezo.UI.Shops
{
    public class SpecialPackItemElementView : UIView
    {
        [SerializeField]
         private GameObject _consumable;
        [SerializeField]
        private GameObject _force;
        [SerializeField]
        private GameObject _currency;
        [SerializeField]
        private TextMesh _consumableCount;
        [SerializeField]
        private TextMesh _forceCount;
        [SerializeField]
        private TextMesh _currencyCount;

        /// <summary>
        /// Blaster icons use their own sprite, while armor, slug and ally share _itemOtherPreview.
        /// The Show methods toggle between the two.
        /// </summary>
        [SerializeField]
        private tk2dSprite _itemBlasterPreview;
        [SerializeField]
        private tk2dSprite _itemOtherPreview;
        [SerializeField]
        private tk2dSprite _itemConsumablePreview;
        [SerializeField]
        private tk2dSprite _itemCurrencyPreview;

        /// <summary>
        /// A plain delegate field, so assigning it replaces every earlier handler.
        /// </summary>
        public Action OnBtnBuyItem;
        protected object _itemValue;
        private SlugType _slugType;
        private BlasterType _blasterType;
        private ArmorType _armorType;
        private AllyType _allyType;

        public SpecialPackItemElementView()
        {
        }

        public object ItemValue
        {
            get { return _itemValue; }
        }

        public void ShowArmor(ArmorType type)
        {
            _armorType = type;
            _itemValue = type;
            ArmorConfig config = MonoSingleton<GameConfiguration>.Instance.ArmorConfigManager.GetArmorConfiguration(type);
            // The force rate uses this owned item's Level, so the tile shows the player's current
            // stats for that armor, not a level taken from the pack.
            ArmorItem item = MonoSingleton<AppController>.Instance.Model.ShopModel.GetArmor(type);

            _itemOtherPreview.SetSprite(config.uiIcon);
            _forceCount.text = MonoSingleton<GameConfiguration>.Instance.ArmorConfigManager.GetArmorParams(type, item.Level).forceRate.ToString();

            _consumable.SetActive(false);
            _force.SetActive(true);
            _currency.SetActive(false);

            _itemOtherPreview.gameObject.SetActive(true);
            _itemBlasterPreview.gameObject.SetActive(false);
        }

        public void ShowBlaster(BlasterType type)
        {
            _blasterType = type;
            _itemValue = type;
            BlasterConfig config = MonoSingleton<GameConfiguration>.Instance.BlasterConfigManager.GetBlusterConfiguration(type);
            BlasterItem item = MonoSingleton<AppController>.Instance.Model.ShopModel.GetBlaster(type);

            _itemBlasterPreview.SetSprite(config.uiIcon);
            _forceCount.text = MonoSingleton<GameConfiguration>.Instance.BlasterConfigManager.GetBlasterParams(type, item.Level).forceRate.ToString();

            _consumable.SetActive(false);
            _force.SetActive(true);
            _currency.SetActive(false);

            _itemOtherPreview.gameObject.SetActive(false);
            _itemBlasterPreview.gameObject.SetActive(true);
        }

        public void ShowSlug(SlugType type, int level)
        {
            _slugType = type;
            _itemValue = type;
            SlugConfig config = MonoSingleton<GameConfiguration>.Instance.SlugConfigManager.GetSlugConfiguration(type);
            // A missing config is only logged and the method continues, because the force rate and
            // sprite here come from GetSlugParams and SpriteNamesHelper.
            if (config == null)
            {
                Debug.LogWarning(type);
            }
            SlugItem item = MonoSingleton<AppController>.Instance.Model.ShopModel.GetSlug(type);

            // The tile sprite name is taken from the icon name with every "icon" replaced by
            // "item", so a name like abc_icon becomes abc_item.
            var itemResource = SpriteNamesHelper.GetSlugSpriteName(type);
            itemResource = itemResource.Replace("icon", "item");

            // Unlike armor and blasters, the force rate comes from the level argument, so the
            // pack's upgrade level is shown.
            _forceCount.text = MonoSingleton<GameConfiguration>.Instance.SlugConfigManager.GetSlugParams(type, level).forceRate.ToString();
            _itemOtherPreview.SetSprite(itemResource);

            _consumable.SetActive(false);
            _force.SetActive(true);
            _currency.SetActive(false);
            _itemOtherPreview.gameObject.SetActive(true);
            _itemBlasterPreview.gameObject.SetActive(false);
        }

        public void ShowAlly(AllyType type, int level)
        {
            _allyType = type;
            _itemValue = type;
            HumanoidConfig config = MonoSingleton<GameConfiguration>.Instance.UnitConfigurationManager.GetAlliesConfig(type);
            AssistantItem item = MonoSingleton<AppController>.Instance.Model.ShopModel.Assistants.Find(assistant => assistant.Type == type);

            var itemResource = SpriteNamesHelper.GetAssistantSpriteName(type);
            itemResource = itemResource.Replace("icon", "item");

            _itemOtherPreview.SetSprite(itemResource);
            _forceCount.text = MonoSingleton<GameConfiguration>.Instance.UnitConfigurationManager.GetAlliesConfigurationLevel(type,level).forceRate.ToString();

            _consumable.SetActive(false);
            _force.SetActive(true);
            _currency.SetActive(false);
            _itemOtherPreview.gameObject.SetActive(true);
            _itemBlasterPreview.gameObject.SetActive(false);
        }

        public void ShowConsumable(ConsumableType type, int count)
        {
            _itemValue = type;
            // The health sprite is the default and is used for HealthIncrease and for any type not
            // listed below.
            var resource = "item_consumable_health";

            if(type == ConsumableType.HealthIncrease)
            {
                resource = "item_consumable_health";
            }
            else if(type == ConsumableType.ArmorBoost)
            {
                resource = "item_consumable_armor";
            }
            else if(type == ConsumableType.SpeedBoost)
            {
                resource = "item_consumable_speed";
            }
            else if(type == ConsumableType.SlugFood)
            {
                resource = "item_consumable_slugfood";
            }

            _itemConsumablePreview.SetSprite(resource);
            // The count is shown with a plus sign, so 5 appears as "+5".
            _consumableCount.text = "+" + count.ToString();

            _consumable.SetActive(true);
            _force.SetActive(false);
            _currency.SetActive(false);
        }

        public void ShowGold(int count)
        {
            // Gold has no enum value, so ItemValue is cleared to null.
            _itemValue = null;
            // The sprite depends on the amount: 10000 and over uses 08, 5000 to 9999 uses 04, 2500
            // to 4999 uses 03, 1 to 2499 uses 02, and 0 or less keeps 01. For example, 3000 gives
            // item_coins_03.
            var resource = "item_coins_01";

            if(count >= 10000)
            {
                resource = "item_coins_08";
            }
            else if(count >= 5000)
            {
                resource = "item_coins_04";
            }
            else if(count >= 2500)
            {
                resource = "item_coins_03";
            }
            else if(count > 0)
            {
                resource = "item_coins_02";
            }

            _itemCurrencyPreview.SetSprite(resource);
            _currencyCount.text = "+" + count.ToString();

            _consumable.SetActive(false);
            _force.SetActive(false);
            _currency.SetActive(true);
        }

        public void OnBtnBuyClick()
        {
            if(OnBtnBuyItem != null)
            {
                OnBtnBuyItem();
            }
        }
    }
}

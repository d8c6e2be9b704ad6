/*
 * Card view for one special pack. Title writes to both the title text and its shadow text, Price
 * sets the price text, and Acquired stores a flag. ShowItems hides every element slot in
 * _ItemsList, then activates one slot per pack item in order and has it draw that item. Item names
 * are resolved to enums through the config managers. The flag chooses between the buy and acquired
 * buttons. OnBtnBuyClick raises OnBtnBuyItem, which the controller subscribes to.
 */
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.Configuration;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    public class SpecialPackItemView : UIView
    {
        [SerializeField]
        private TextMesh _title;
        [SerializeField]
        private TextMesh _titleSh;
        [SerializeField]
        private TextMesh _price;
        [SerializeField]
        private SpecialPackItemsList _ItemsList;
        [SerializeField]
        private GameObject _btnBuy;
        [SerializeField]
        private GameObject _btnAcquired;
        [SerializeField]
        private GameObject _newBadge;

        /// <summary>
        /// Only stored here; the buttons change only when ShowItems runs next.
        /// </summary>
        bool _acquired = false;

        public Action OnBtnBuyItem;

        public SpecialPackItemView()
        {
        }

        public string Title
        {
            set
            {
                _title.text = value;
                _titleSh.text = value;
            }
        }

        public string Price
        {
            set
            {
                _price.text = value;
            }
        }

        public bool Acquired
        {
            set
            {
                _acquired = value;
            }
            get
            {
                return _acquired;
            }

        }

        public void ShowItems(List<SpecialPacksItem> list)
        {
            // A list with more than 10 items returns at once and leaves the whole card unchanged,
            // buttons included.
            if (list.Count > 10)
            {
                return;
            }
            // All slots are hidden first so that slots used by an earlier, larger pack do not stay
            // visible.
            for (int i = 0; i < _ItemsList.list.Count; i++)
            {
                _ItemsList.list[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < list.Count; i++)
            {
                // Items and slots are paired by index, so the pack must not have more items than
                // _ItemsList.list has slots.
                SpecialPackItemElementView child = _ItemsList.list[i];
                child.gameObject.SetActive(true);
                SpecialPacksItem data = list[i];
                // An item type not matched below leaves its slot active with whatever it showed
                // before.
                if (data.Type == SpecialItemType.Slug)
                {
                    SlugType type = MonoSingleton<GameConfiguration>.Instance.SlugConfigManager.GetSlugTypeByName(data.ItemValue);
                    // Only slug and ally entries pass ItemLevel to the element; the other types
                    // show their own level or a count.
                    child.ShowSlug(type, data.ItemLevel);
                }
                else if (data.Type == SpecialItemType.Blaster)
                {
                    BlasterType type = MonoSingleton<GameConfiguration>.Instance.BlasterConfigManager.GetBlasterTypeByName(data.ItemValue);
                    child.ShowBlaster(type);
                }
                else if (data.Type == SpecialItemType.Armor)
                {
                    ArmorType type = MonoSingleton<GameConfiguration>.Instance.ArmorConfigManager.GetArmorTypeByName(data.ItemValue);
                    child.ShowArmor(type);
                }
                else if (data.Type == SpecialItemType.Ally)
                {
                    AllyType type = MonoSingleton<GameConfiguration>.Instance.UnitConfigurationManager.GetAssistantTypeByName(data.ItemValue);
                    child.ShowAlly(type, data.ItemLevel);
                }
                else if (data.Type == SpecialItemType.Consumable)
                {
                    ConsumableType type = MonoSingleton<GameConfiguration>.Instance.ConsumableConfigurationManager.GetConsumableTypeByName(data.ItemValue);
                    child.ShowConsumable(type, data.Count);
                }
                else if (data.Type == SpecialItemType.Gold)
                {
                    child.ShowGold(data.Count);
                }
            }
            // The buttons follow _acquired, so Acquired must be set before ShowItems is called.
            _btnBuy.gameObject.SetActive(!_acquired);
            _btnAcquired.gameObject.SetActive(_acquired);
        }

        public void ShowBadge(bool state)
        {
            _newBadge.SetActive(state);
        }
        public void OnBtnBuyClick()
        {
            if (OnBtnBuyItem != null)
            {
                OnBtnBuyItem();
            }
        }


    }
}

/*
 * Controls one special-pack card. ShowItems sends the pack config's localized name, price, bought
 * flag and item list to the view. While enabled, the view's buy event calls OnBtnBuy. OnBtnBuy
 * asks the shop model to buy the pack. If the purchase succeeds, it grants every listed item for
 * free by type: armor, allies and slugs are taken and upgraded to the item's level, blasters are
 * taken, gold is added to the wallet and consumables are added by count. Armor, ally, blaster and
 * slug are also set on the mission setting. The card is then redrawn with the resulting bought
 * state.
 */
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Shops;
using System;
using System.Linq;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    public class SpecialPackItemController : UIController<SpecialPackItemView>
    {
        SpecialPacksConfig _config;
        public SpecialPackItemController()
        {
        }

        void OnEnable()
        {
            // The buy handler is subscribed on enable and unsubscribed on disable, so a disabled
            // card never reacts to buy clicks.
            this.View.OnBtnBuyItem += OnBtnBuy;
        }

        void OnDisable()
        {
            this.View.OnBtnBuyItem -= OnBtnBuy;
        }

        /// <summary>
        /// Acquired is set before View.ShowItems because the view reads that flag to choose between
        /// the buy button and the acquired button.
        /// </summary>
        public void ShowItems(SpecialPacksConfig config)
        {
            _config = config;
            View.Title = Localization.GetValue(config.Name, string.Empty);
            View.Price = config.Price.ToString();
            View.Acquired = config.IsBought;
            View.ShowItems(config.Items);
        }
        void Update()
        {

        }
        void OnBtnBuy()
        {
            var shopModel = MonoSingleton<AppController>.Instance.Model.ShopModel;
            var missionModel = MonoSingleton<AppController>.Instance.Model.MissionSetting;

            // Grants happen only when OnBuySpecialPack returns true. Items are handled in list
            // order, each resolved from its ItemValue name to an enum by the matching config
            // manager.
            if (shopModel.OnBuySpecialPack(shopModel.GetSpecialPack(_config.Id)))
            {
                foreach (var temp in _config.Items)
                {
                    if (temp.Type == SpecialItemType.Armor)
                    {
                        var armorType = MonoSingleton<GameConfiguration>.Instance.ArmorConfigManager.GetArmorTypeByName(temp.ItemValue);
                        // The item looked up here is the one placed on the mission setting after
                        // the free take and upgrade.
                        var armorItem = MonoSingleton<AppController>.Instance.Model.ShopModel.GetArmor(armorType);
                        shopModel.OnTakeArmorFree(shopModel.GetArmor(armorType));
                        shopModel.OnUpgradeArmorFree(shopModel.GetArmor(armorType), temp.ItemLevel);
                        missionModel.Armor = armorItem;
                    }
                    else if (temp.Type == SpecialItemType.Ally)
                    {
                        var allyType = MonoSingleton<GameConfiguration>.Instance.UnitConfigurationManager.GetAssistantTypeByName(temp.ItemValue);
                        // The ally is the first assistant in the shop model whose Type matches.
                        var assistantItem = MonoSingleton<AppController>.Instance.Model.ShopModel.Assistants.Find(x => x.Type == allyType);
                        shopModel.OnTakeAssistantFree(shopModel.GetAssistant(allyType));
                        shopModel.OnUpgradeAssistantFree(shopModel.GetAssistant(allyType), temp.ItemLevel);
                        missionModel.Assistant = assistantItem;
                    }
                    else if (temp.Type == SpecialItemType.Blaster)
                    {
                        var blasterType = MonoSingleton<GameConfiguration>.Instance.BlasterConfigManager.GetBlasterTypeByName(temp.ItemValue);
                        var blasterItem = MonoSingleton<AppController>.Instance.Model.ShopModel.GetBlaster(blasterType);
                        // Blasters get no upgrade step, so any ItemLevel on a blaster entry has no
                        // effect here.
                        shopModel.OnTakeBlasterFree(shopModel.GetBlaster(blasterType));
                        missionModel.Blaster = blasterItem;
                    }
                    else if (temp.Type == SpecialItemType.Slug)
                    {
                        var slugType = MonoSingleton<GameConfiguration>.Instance.SlugConfigManager.GetSlugTypeByName(temp.ItemValue);
                        var slugItem = MonoSingleton<AppController>.Instance.Model.ShopModel.GetSlug(slugType);
                        shopModel.OnTakeSlugFree(shopModel.GetSlug(slugType));
                        shopModel.OnUpgradeSlugFree(shopModel.GetSlug(slugType), temp.ItemLevel);
                        missionModel.SetSlug(slugItem);
                    }
                    else if (temp.Type == SpecialItemType.Gold)
                    {
                        // Gold is added straight to the wallet by Count; no shop-model call is
                        // involved.
                        MonoSingleton<AppController>.Instance.Model.Wallet.Gold += temp.Count;
                    }
                    else if (temp.Type == SpecialItemType.Consumable)
                    {
                        var consumableType = MonoSingleton<GameConfiguration>.Instance.ConsumableConfigurationManager.GetConsumableTypeByName(temp.ItemValue);
                        var consumableItem = shopModel.GetConsumable(consumableType);

                        Debug.Log("SpecialPackItemController::OnBtnBuy consumableType = " + consumableType.ToString());
                        Debug.Log("SpecialPackItemController::OnBtnBuy consumableItem != null " + (consumableItem != null));
                            
                        
                        // A consumable is granted only if the shop model has an entry for the
                        // type; otherwise it is skipped, and only the two log lines above record
                        // it.
                        if (consumableItem != null)
                        {
                            shopModel.OnTakeConsumableFree(consumableItem, temp.Count);
                        }
                    }
                }

                // The local config is marked bought so the redraw below shows the acquired button.
                _config.IsBought = true;
            }
            else
                _config.IsBought = shopModel.GetSpecialPack(_config.Id).IsBought;

            ShowItems(_config);

        }

    }
}

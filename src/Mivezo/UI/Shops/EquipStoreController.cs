using System;
using System.Collections;
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Shops;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// Opens the shop's tabs at an item: an item asked for from another scene (a ShopTask left
    /// for the shop), from the shop's announcements, or the equipped item of a slot that a warning
    /// sends the player to. The tab of the item's kind opens (the slugs tab on the item's category)
    /// and its list scrolls to the item, which becomes the selected one.
    /// </summary>
    public class EquipStoreController : UIController<EquipStoreView>
    {
        [SerializeField]
        private List<ShopTabController> _tabs = new List<ShopTabController>();

        protected override void OnStart()
        {
            StartCoroutine(TakeShopTask());
        }

        protected override void _OnEnable()
        {
            View.OnSlugsCategoryEvent += OnSlugsCategory;
            View.OnEquippedWeaponEvent += OnEquippedWeapon;
        }

        protected override void _OnDisable()
        {
            View.OnSlugsCategoryEvent -= OnSlugsCategory;
            View.OnEquippedWeaponEvent -= OnEquippedWeapon;
        }

        /// <summary>
        /// An item asked for before the shop loaded is shown once the shop has opened its first
        /// tab, a frame after it starts.
        /// </summary>
        private IEnumerator TakeShopTask()
        {
            yield return null;

            ShopTask task = FindObjectOfType<ShopTask>();
            if (task != null)
            {
                object itemValue = task.ItemValue;
                Destroy(task.gameObject);
                OpenTabAtItem(itemValue);
            }
        }

        /// <summary>
        /// The item is named by its kind's enum value (an ArmorType, BlasterType, SlugType,
        /// AllyType, ConsumableType or EnemyType).
        /// </summary>
        public void OpenTabAtItem(object itemValue)
        {
            Type tabType = TabTypeOf(itemValue);
            ShopTabController tab = GetTab(tabType);
            if (tab == null)
            {
                Debug.LogWarning("EquipStoreController::OpenTabAtItem no tab for " + itemValue);
                return;
            }

            SlugsTabController slugs = tab as SlugsTabController;
            if (slugs != null)
            {
                ShopModel shop = MonoSingleton<AppController>.Instance.Model.ShopModel;
                OpenSlugs(slugs, SlugsTabController.CategoryOf(shop, (SlugType)itemValue));
            }
            else
            {
                View.ShowTab(tabType);
            }

            ShopItemsTabController itemsTab = tab as ShopItemsTabController;
            if (itemsTab != null && itemsTab.TargetItem(itemValue))
            {
                itemsTab.SetScrollToIssue();
            }
        }

        /// <summary>
        /// The slugs of that category, at the slug the mission takes in that slot if it has one.
        /// </summary>
        private void OnSlugsCategory(SlugsTabController.Category category)
        {
            MissionSetting mission = MonoSingleton<AppController>.Instance.Model.MissionSetting;
            SlugItem equipped;
            switch (category)
            {
                case SlugsTabController.Category.Defence:
                    equipped = mission.DefenceSlug;
                    break;
                case SlugsTabController.Category.Special:
                    equipped = mission.SpecialSlug;
                    break;
                default:
                    equipped = mission.AttackSlug;
                    break;
            }

            if (equipped != null)
            {
                OpenTabAtItem(equipped.Type);
                return;
            }

            SlugsTabController slugs = GetTab(typeof(SlugsTabController)) as SlugsTabController;
            if (slugs != null)
            {
                OpenSlugs(slugs, category);
            }
        }

        /// <summary>
        /// The slugs tab on that category: one opening lists it from the top, one already open
        /// lists it anew.
        /// </summary>
        private void OpenSlugs(SlugsTabController slugs, SlugsTabController.Category category)
        {
            if (slugs.CurrentCategory == category)
            {
                View.ShowTab(typeof(SlugsTabController));
                return;
            }

            bool open = slugs.gameObject.activeSelf;
            slugs.CurrentCategory = category;
            if (!open)
            {
                slugs.View.LastScrollValue = Vector2.zero;
            }
            View.ShowTab(typeof(SlugsTabController));
            if (open)
            {
                slugs.UpdateCategory();
            }
        }

        private void OnEquippedWeapon()
        {
            OpenTabAtItem(MonoSingleton<AppController>.Instance.Model.MissionSetting.Blaster.Type);
        }

        private ShopTabController GetTab(Type tabType)
        {
            return tabType != null ? _tabs.Find(tab => tab != null && tab.GetType() == tabType) : null;
        }

        private static Type TabTypeOf(object itemValue)
        {
            if (itemValue is ArmorType)
            {
                return typeof(ArmorsTabController);
            }
            if (itemValue is BlasterType)
            {
                return typeof(BlastersTabController);
            }
            if (itemValue is SlugType)
            {
                return typeof(SlugsTabController);
            }
            if (itemValue is AllyType)
            {
                return typeof(AssistantsTabController);
            }
            if (itemValue is ConsumableType)
            {
                return typeof(BoostsTabController);
            }
            if (itemValue is EnemyType)
            {
                return typeof(FoesTabController);
            }
            return null;
        }
    }
}

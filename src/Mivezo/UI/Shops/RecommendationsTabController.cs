/*
 * Builds a shop tab that lists the items recommended for the current level and shows a detail
 * facade for whichever item the player selects. ApplyModel reads the level's first recommendation
 * config and finds each configured item in the shop model. It marks that item with a recommended
 * upgrade level and required flag, records it in one of four per-kind lists, and hands the new
 * item controllers to the view's scroll controller. OnObjectSelected then activates the armor,
 * blaster, slug or ally facade that matches the selected controller's type and feeds it the item
 * model. On disable, the recorded items get their marks reset and all facades are hidden.
 */
using System.Collections.Generic;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Shops;
using Mivezo.Graphic.Facades;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    using Core = CytaVan.Core;

    public class RecommendationsTabController : ShopTabController
    {
        /// <summary>
        /// Detail panels assigned in the Inspector. SetFacade leaves at most one of the four
        /// active, and OnObjectSelected fills the active one with the selected item's model.
        /// </summary>
        [SerializeField]
        private ArmorItemFacade _armorFacade;
        [SerializeField]
        private BlasterItemFacade _blasterFacade;
        [SerializeField]
        private SlugItemFacade _slugFacade;
        [SerializeField]
        private AssistantItemFacade _allyFacade;

        /// <summary>
        /// Items that ApplyModel marked, kept per kind so that ClearRecommendations can set their
        /// RecommendedLevel back to -1 and IsRequired back to false.
        /// </summary>
        private List<SlugItem> _recSlugs = new List<SlugItem>();
        private List<ArmorItem> _recArmors = new List<ArmorItem>();
        private List<BlasterItem> _recBlasters = new List<BlasterItem>();
        private List<AssistantItem> _recAllies = new List<AssistantItem>();

        protected override void _OnEnable()
        {
        
            base._OnEnable();
      
        }

        protected override void _OnDisable()
        {

            // Marks are undone first, then the base disable runs, and finally
            // SetFacade(ItemType.None) hides all four facades so no detail panel stays active
            // while the tab is disabled.
            ClearRecommendations();
            base._OnDisable();
            SetFacade(ItemType.None);
        }

        public override void ApplyModel(object model)
        {
        
            // Only a ShopModel builds the recommendation list; any other model goes straight to
            // base.ApplyModel.
            if (model is ShopModel)
            {
                ShopModel shopModel = model as ShopModel;
                var missionInfo = Core.MonoSingleton<AppController>.Instance.Model.MissionSetting;
                List<string> recommendationsIds = null;

                // Daily missions are recognised by a case-sensitive "Daily" substring in the
                // mission name. For them the level comes from the current daily's Logic rather
                // than from the mission itself; either way, the level's scene name keys the
                // recommendations lookup.
                if (missionInfo.Mission.Name.Contains("Daily"))
                {
                    recommendationsIds = Core.MonoSingleton<GameConfiguration>.Instance.LevelsConfigurationManager.GetLevelRecommendationsList(Core.MonoSingleton<AppController>.Instance.Model.GetLevelItem(Scene.Daily.DailySceneManager.GetDaily().Logic).Scene.Name);

                }
                else
                {
                    recommendationsIds = Core.MonoSingleton<GameConfiguration>.Instance.LevelsConfigurationManager.GetLevelRecommendationsList(Core.MonoSingleton<AppController>.Instance.Model.GetLevelItem(missionInfo.Mission).Scene.Name);
                }

                // An empty list logs a warning and returns early, so the scroll list is not
                // rebuilt and base.ApplyModel is not called for this model.
                if (recommendationsIds.Count == 0)
                {
                    Debug.LogWarning("Recommendations list for current level " + Core.MonoSingleton<AppController>.Instance.Model.GetLevelItem(missionInfo.Mission).Scene.Name + " is empty!");
                    return;
                }

                // Only the first recommendation id for the level is used; any further ids are
                // ignored.
                RecommendationConfig recConfig = Core.MonoSingleton<GameConfiguration>.Instance.RecommendationConfiguration.GetRecommendationById(recommendationsIds[0]);

                Transform parentTransform = View.ShopItemsScrollScontroller.transform;
                List<ShopItemController> items = new List<ShopItemController>();


                List<BlasterItem> blasters = shopModel.Blasters;
                List<ArmorItem> armors = shopModel.Armors;
                List<AssistantItem> allyes = shopModel.Assistants;
                // Attack, defence and special slugs are merged into one list so that a single Find
                // can resolve a slug recommendation from any of the three groups.
                List<SlugItem> slugs = new List<SlugItem>();

                slugs.AddRange(shopModel.AttackSlugs);
                slugs.AddRange(shopModel.DefenceSlugs);
                slugs.AddRange(shopModel.SpecialSlugs);

                // Two passes run over the same config: this one takes entries with IsRequired
                // false, and the second takes the required ones, so optional items come first in
                // the scroll list. For entries [A required, B optional, C optional], the resulting
                // order is B, C, A.
                for (int i = 0; i < recConfig.Items.Count; i++)
                {

                    if (recConfig.Items[i].IsRequired)
                    {

                        continue;
                    }

                    switch (recConfig.Items[i].Type)
                    {
                        case ItemType.Ally:

                            // Matching compares the item's Type name with ItemValue by exact,
                            // case-sensitive string equality, so the config must spell the enum
                            // member name exactly.
                            var allyItem = allyes.Find(item => item.Type.ToString() == recConfig.Items[i].ItemValue);
                            // The found item gets the config's upgrade level and required flag, is
                            // recorded for the later reset, and is wrapped in a controller
                            // parented under the scroll view.
                            allyItem.RecommendedLevel = recConfig.Items[i].UpgradeLevel;
                            allyItem.IsRequired = recConfig.Items[i].IsRequired;
                            _recAllies.Add(allyItem);
                            items.Add((ShopItemController)ShopItemController.Create<AssistansItemController>(allyItem, parentTransform));
                            break;
                        case ItemType.Armor:
                         
                            var armorItem = armors.Find(item => item.Type.ToString() == recConfig.Items[i].ItemValue);
                            armorItem.RecommendedLevel = recConfig.Items[i].UpgradeLevel;
                            armorItem.IsRequired = recConfig.Items[i].IsRequired;
                            _recArmors.Add(armorItem);
                            items.Add((ShopItemController)ShopItemController.Create<ArmorItemController>(armorItem, parentTransform));
                            break;
                        case ItemType.Blaster:
                          
                            var blasterItem = blasters.Find(item => item.Type.ToString() == recConfig.Items[i].ItemValue);
                            blasterItem.RecommendedLevel = recConfig.Items[i].UpgradeLevel;
                            blasterItem.IsRequired = recConfig.Items[i].IsRequired;
                            _recBlasters.Add(blasterItem);
                            items.Add((ShopItemController)ShopItemController.Create<BlasterItemController>(blasterItem, parentTransform));
                            break;
                        case ItemType.Slug:
                        
                            var slugItem = slugs.Find(item => item.Type.ToString() == recConfig.Items[i].ItemValue);
                            slugItem.RecommendedLevel = recConfig.Items[i].UpgradeLevel;
                            slugItem.IsRequired = recConfig.Items[i].IsRequired;
                            _recSlugs.Add(slugItem);
                            items.Add((ShopItemController)ShopItemController.Create<SlugsItemController>(slugItem, parentTransform));
                            break;
                        // Other item types, such as Consumable, are skipped and produce no
                        // controller.
                        default:
                            break;
                    }
                }

                for (int i = 0; i < recConfig.Items.Count; i++)
                {

                    // Mirror of the first pass that takes only entries whose IsRequired is true;
                    // each branch below matches its counterpart above.
                    if (!recConfig.Items[i].IsRequired)
                    {

                        continue;
                    }

                    switch (recConfig.Items[i].Type)
                    {
                        case ItemType.Ally:

                            var allyItem = allyes.Find(item => item.Type.ToString() == recConfig.Items[i].ItemValue);
                            allyItem.RecommendedLevel = recConfig.Items[i].UpgradeLevel;
                            allyItem.IsRequired = recConfig.Items[i].IsRequired;
                            _recAllies.Add(allyItem);
                            items.Add((ShopItemController)ShopItemController.Create<AssistansItemController>(allyItem, parentTransform));
                            break;
                        case ItemType.Armor:
                         
                            var armorItem = armors.Find(item => item.Type.ToString() == recConfig.Items[i].ItemValue);
                            armorItem.RecommendedLevel = recConfig.Items[i].UpgradeLevel;
                            armorItem.IsRequired = recConfig.Items[i].IsRequired;
                            _recArmors.Add(armorItem);
                            items.Add((ShopItemController)ShopItemController.Create<ArmorItemController>(armorItem, parentTransform));
                            break;
                        case ItemType.Blaster:
                          
                            var blasterItem = blasters.Find(item => item.Type.ToString() == recConfig.Items[i].ItemValue);
                            blasterItem.RecommendedLevel = recConfig.Items[i].UpgradeLevel;
                            blasterItem.IsRequired = recConfig.Items[i].IsRequired;
                            _recBlasters.Add(blasterItem);
                            items.Add((ShopItemController)ShopItemController.Create<BlasterItemController>(blasterItem, parentTransform));
                            break;
                        case ItemType.Slug:
                        
                            var slugItem = slugs.Find(item => item.Type.ToString() == recConfig.Items[i].ItemValue);
                            slugItem.RecommendedLevel = recConfig.Items[i].UpgradeLevel;
                            slugItem.IsRequired = recConfig.Items[i].IsRequired;
                            _recSlugs.Add(slugItem);
                            items.Add((ShopItemController)ShopItemController.Create<SlugsItemController>(slugItem, parentTransform));
                            break;
                        default:
                            break;
                    }
                }

                // The scroll controller receives the combined list, with optional items followed
                // by required ones.
                View.ShopItemsScrollScontroller.ApplyModel(items);
            }

            base.ApplyModel(model);
        }

        protected override int GetUnlockedItemsCount(object model)
        {
       
            // The tab reports zero unlocked items, whatever model it is given.
            return 0;
        }

        protected override void OnObjectSelected(ShopItemController item)
        {
            // A null selection returns before base.OnObjectSelected runs, so nothing changes.
            if (item == null)
            {
                return;
            }

            base.OnObjectSelected(item);

            // The facade is chosen by the controller's runtime type, checked in this order. A
            // controller of none of these four types causes no facade change in this method.
            if (item is ArmorItemController)
            {
                SetFacade(ItemType.Armor);
                _armorFacade.ApplyModel(item.Model);
            }
            else if (item is BlasterItemController)
            {
                SetFacade(ItemType.Blaster);
                _blasterFacade.ApplyModel(item.Model);
            }
            else if (item is SlugsItemController)
            {
                SetFacade(ItemType.Slug);
                _slugFacade.ApplyModel(item.Model);
            }
            else if (item is AssistansItemController)
            {
                SetFacade(ItemType.Ally);
                _allyFacade.ApplyModel(item.Model);
            }
        }

        private void SetFacade(ItemType type)
        {
            switch (type)
            {
                case ItemType.Ally:
                    _allyFacade.gameObject.SetActive(true);

                    break;
                case ItemType.Armor:
                    _armorFacade.gameObject.SetActive(true);
                    break;
                case ItemType.Blaster:
                    _blasterFacade.gameObject.SetActive(true);
                    break;
                case ItemType.Slug:
                    _slugFacade.gameObject.SetActive(true);
                    break;
                case ItemType.Consumable:
                case ItemType.None:
                default:
                    break;
            }

            // These four assignments settle the final state: only the facade matching type stays
            // active, and None or Consumable leaves all four hidden.
            _allyFacade.gameObject.SetActive(type == ItemType.Ally);
            _slugFacade.gameObject.SetActive(type == ItemType.Slug);
            _armorFacade.gameObject.SetActive(type == ItemType.Armor);
            _blasterFacade.gameObject.SetActive(type == ItemType.Blaster);
        }

        protected override void OnReleaseResource()
        {
       
            base.OnReleaseResource();
        }

        private void ClearRecommendations()
        {
  
            // For every item recorded by ApplyModel, RecommendedLevel is set to -1 and IsRequired
            // is cleared.
            foreach (var armor in _recArmors)
            {

                armor.RecommendedLevel = -1;
                armor.IsRequired = false;
            }

            foreach (var blaster in _recBlasters)
            {
                blaster.RecommendedLevel = -1;
                blaster.IsRequired = false;
            }

            foreach (var slug in _recSlugs)
            {
                slug.RecommendedLevel = -1;
                slug.IsRequired = false;
            }

            foreach (var ally in _recAllies)
            {
                ally.RecommendedLevel = -1;
                ally.IsRequired = false;
            }
        }
    }
}

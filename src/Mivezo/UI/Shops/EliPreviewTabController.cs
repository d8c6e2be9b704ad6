/*
 * Builds the preview tab's list from the mission setting rather than the shop model. ApplyModel
 * creates one list item per piece the mission has set, hands the list to the view's scroll
 * controller, then defers to the base. When an item is selected, OnObjectSelected picks the facade
 * that matches the item controller's class, shows that facade alone and applies the item's model
 * to it.
 */
using System.Collections.Generic;
using Mivezo.Configuration;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Shops;
using Mivezo.Graphic.Facades;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// The shop's preview tab: what Eli takes on the mission (blaster, armor, the slugs of the
    /// three slots and the assistant, those set), the selected one detailed in the facade of its
    /// kind. Its model is the mission setting.
    /// </summary>
    public class EliPreviewTabController : ShopTabController
    {
        [SerializeField]
        private ArmorItemFacade _armorFacade;
        [SerializeField]
        private BlasterItemFacade _blasterFacade;
        [SerializeField]
        private SlugItemFacade _slugFacade;
        [SerializeField]
        private AssistantItemFacade _allyFacade;

        public override void ApplyModel(object model)
        {
            // A model that is not a MissionSetting leaves the list as it is; the base still
            // receives the model.
            MissionSetting mission = model as MissionSetting;
            if (mission != null)
            {
                Transform parent = View.ShopItemsScrollScontroller.transform;
                List<ShopItemController> items = new List<ShopItemController>();

                // Blaster, armor and assistant count as unset when their Type is None, and are
                // read through Type without a null check. Slugs mark an empty slot with null
                // instead.
                if (mission.Blaster.Type != BlasterType.None)
                {
                    items.Add(ShopItemController.Create<BlasterItemController>(mission.Blaster, parent));
                }
                if (mission.Armor.Type != ArmorType.None)
                {
                    items.Add(ShopItemController.Create<ArmorItemController>(mission.Armor, parent));
                }
                // The order attack, defence, special fixes where the slugs sit in the list; with
                // only attack and special set, two slug items follow the armor.
                foreach (SlugItem slug in new SlugItem[] { mission.AttackSlug, mission.DefenceSlug, mission.SpecialSlug })
                {
                    if (slug != null)
                    {
                        items.Add(ShopItemController.Create<SlugsItemController>(slug, parent));
                    }
                }
                if (mission.Assistant.Type != AllyType.None)
                {
                    items.Add(ShopItemController.Create<AssistansItemController>(mission.Assistant, parent));
                }

                // Each item is created with parent as its transform before the list is applied; a
                // mission with nothing set gives an empty list.
                View.ShopItemsScrollScontroller.ApplyModel(items);
            }

            base.ApplyModel(model);
        }

        protected override void OnObjectSelected(ShopItemController item)
        {
            // A null selection changes nothing: the base is not told and the facades stay as they
            // are.
            if (item == null)
            {
                return;
            }

            base.OnObjectSelected(item);

            // An item of any other class leaves facade null, so every facade is hidden and none
            // receives a model.
            ItemFacade facade = null;
            if (item is ArmorItemController)
            {
                facade = _armorFacade;
            }
            else if (item is BlasterItemController)
            {
                facade = _blasterFacade;
            }
            else if (item is SlugsItemController)
            {
                facade = _slugFacade;
            }
            else if (item is AssistansItemController)
            {
                facade = _allyFacade;
            }

            // Only the facade of the selected item's kind is shown.
            foreach (ItemFacade each in new ItemFacade[] { _armorFacade, _blasterFacade, _slugFacade, _allyFacade })
            {
                if (each != null)
                {
                    each.gameObject.SetActive(each == facade);
                }
            }

            if (facade != null)
            {
                facade.ApplyModel(item.Model);
            }
        }
    }
}

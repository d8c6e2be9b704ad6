/*
 * Fills in the armors tab's part of the shop tab base. It supplies the facade that details an
 * item, one list item for each armor in the model, and the armor's type as an item's value.
 */
using System.Collections.Generic;
using Mivezo.Domain.Shops;
using Mivezo.Graphic.Facades;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// The shop's armors tab: the shop model's armors, the selected one detailed in the facade.
    /// </summary>
    public class ArmorsTabController : ShopItemsTabController
    {
        [SerializeField]
        private ArmorItemFacade _facade;

        protected override ItemFacade Facade
        {
            get { return _facade; }
        }

        protected override List<ShopItemController> CreateItems(ShopModel model, Transform parent)
        {
            // The list keeps the order of model.Armors, and an empty Armors gives an empty list.
            List<ShopItemController> items = new List<ShopItemController>();
            foreach (ArmorItem item in model.Armors)
            {
                items.Add(ShopItemController.Create<ArmorItemController>(item, parent));
            }
            return items;
        }

        protected override object ItemValueOf(object item)
        {
            return ((ArmorItem)item).Type;
        }
    }
}

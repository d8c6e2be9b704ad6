/*
 * Gives the shared ShopItemsTabController base what the blasters tab needs: the facade that
 * details the selected blaster, one list item per blaster of the shop model, and the BlasterType
 * by which an item is named.
 */
using System.Collections.Generic;
using Mivezo.Domain.Shops;
using Mivezo.Graphic.Facades;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// The shop's blasters tab: the shop model's blasters, the selected one detailed in the facade.
    /// </summary>
    public class BlastersTabController : ShopItemsTabController
    {
        [SerializeField]
        private BlasterItemFacade _facade;

        protected override ItemFacade Facade
        {
            get { return _facade; }
        }

        /// <summary>
        /// Creates one BlasterItemController per entry of model.Blasters, in the model's order,
        /// under parent; an empty Blasters list gives an empty list.
        /// </summary>
        protected override List<ShopItemController> CreateItems(ShopModel model, Transform parent)
        {
            List<ShopItemController> items = new List<ShopItemController>();
            foreach (BlasterItem item in model.Blasters)
            {
                items.Add(ShopItemController.Create<BlasterItemController>(item, parent));
            }
            return items;
        }

        /// <summary>
        /// Throws InvalidCastException for anything other than a BlasterItem.
        /// </summary>
        protected override object ItemValueOf(object item)
        {
            return ((BlasterItem)item).Type;
        }
    }
}

/*
 * Gives the shared ShopItemsTabController base what the assistants tab needs: the facade that
 * details the selected assistant, one list item per assistant of the shop model, and the AllyType
 * by which an item is named.
 */
using System.Collections.Generic;
using Mivezo.Domain.Shops;
using Mivezo.Graphic.Facades;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// The shop's assistants tab: the shop model's assistants, the selected one detailed in the facade.
    /// </summary>
    public class AssistantsTabController : ShopItemsTabController
    {
        /// <summary>
        /// Assigned in the scene; Facade returns it as is, so the base gets null when it is unset.
        /// </summary>
        [SerializeField]
        private AssistantItemFacade _facade;

        protected override ItemFacade Facade
        {
            get { return _facade; }
        }

        /// <summary>
        /// Creates one AssistansItemController per entry of model.Assistants, in the model's order,
        /// under parent; an empty Assistants list gives an empty list.
        /// </summary>
        protected override List<ShopItemController> CreateItems(ShopModel model, Transform parent)
        {
            List<ShopItemController> items = new List<ShopItemController>();
            foreach (AssistantItem item in model.Assistants)
            {
                items.Add(ShopItemController.Create<AssistansItemController>(item, parent));
            }
            return items;
        }

        /// <summary>
        /// Throws InvalidCastException for anything other than an AssistantItem.
        /// </summary>
        protected override object ItemValueOf(object item)
        {
            return ((AssistantItem)item).Type;
        }
    }
}

using System.Collections.Generic;
using Mivezo.Domain.Shops;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// A shop tab that lists one kind of the shop model's items and details the selected one in
    /// its facade (the item's dashboard and info). The tab can be told an item to scroll to.
    /// </summary>
    public abstract class ShopItemsTabController : ShopTabController
    {
        protected abstract ItemFacade Facade { get; }

        /// <summary>
        /// The tab's items of the shop model, in the order the list shows them, each as an item of
        /// the list under the parent.
        /// </summary>
        protected abstract List<ShopItemController> CreateItems(ShopModel model, Transform parent);

        /// <summary>
        /// The kind (the enum value) of an item of the tab, as the shop's callers name items.
        /// </summary>
        protected abstract object ItemValueOf(object item);

        public override void ApplyModel(object model)
        {
            ShopModel shopModel = model as ShopModel;
            if (shopModel != null)
            {
                View.ShopItemsScrollScontroller.ApplyModel(CreateItems(shopModel, View.ShopItemsScrollScontroller.transform));
            }

            base.ApplyModel(model);
        }

        protected override void OnObjectSelected(ShopItemController item)
        {
            if (item == null)
            {
                return;
            }

            base.OnObjectSelected(item);

            if (Facade != null)
            {
                Facade.ApplyModel(item.Model);
            }
        }

        /// <summary>
        /// Makes the item of that kind the one to scroll to. False when the tab does not list it.
        /// </summary>
        public bool TargetItem(object itemValue)
        {
            List<ShopItemController> items = View.ShopItemsScrollScontroller.Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (Equals(ItemValueOf(items[i].Model), itemValue))
                {
                    _toViewValue = i;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Scrolls the list to the item targeted, which becomes the selected one.
        /// </summary>
        public override bool SetScrollToIssue()
        {
            if (_toViewValue < 0)
            {
                return false;
            }

            // The view jumps to an unlocked row above 0; row 0 is reached as a saved position.
            View.LastUnlockedValue = _toViewValue;
            if (_toViewValue == 0)
            {
                View.LastScrollValue = Vector2.zero;
            }
            _toViewValue = -1;
            View.GotoLastScrollValue();
            return true;
        }
    }
}

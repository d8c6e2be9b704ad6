using System.Collections.Generic;
using Mivezo.Domain.Shops;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// The shop's boosts tab: one card a consumable of the shop model, in the model's order, each
    /// sold in packs.
    /// </summary>
    public class BoostsTabController : ShopTabController
    {
        [SerializeField]
        private List<ConsumableItemController> _items = new List<ConsumableItemController>();

        public override void ApplyModel(object model)
        {
            ShopModel shopModel = model as ShopModel;
            if (shopModel != null)
            {
                // Cards beyond the consumables are hidden.
                for (int i = 0; i < _items.Count; i++)
                {
                    bool shown = i < shopModel.Consumables.Count;
                    _items[i].gameObject.SetActive(shown);
                    if (shown)
                    {
                        _items[i].ShowConsumable(shopModel.Consumables[i].Type);
                    }
                }
            }

            base.ApplyModel(model);
        }
    }
}

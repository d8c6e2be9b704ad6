using System.Collections.Generic;
using CytaVan.Core;
using Mivezo.Configuration;
using Mivezo.Domain.Shops;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// The shop's foes tab, shown for the safe base's duels: one card a foe of the shop model, in
    /// the model's order; equipping a card makes its foe the duel's.
    /// </summary>
    public class FoesTabController : ShopTabController
    {
        [SerializeField]
        private List<ArenaItemController> _items = new List<ArenaItemController>();

        public override void ApplyModel(object model)
        {
            ShopModel shopModel = model as ShopModel;
            if (shopModel != null)
            {
                UnitConfigurationManager units = MonoSingleton<GameConfiguration>.Instance.UnitConfigurationManager;

                // Cards beyond the foes are hidden.
                for (int i = 0; i < _items.Count; i++)
                {
                    bool shown = i < shopModel.Foes.Count;
                    _items[i].gameObject.SetActive(shown);
                    if (shown)
                    {
                        FoeItem foe = shopModel.Foes[i];
                        _items[i].ShowEnemy(units.GetEnemyTypeByName(foe.Type), foe);
                    }
                }
            }

            base.ApplyModel(model);
        }
    }
}

using Mivezo.UI.Shops;
using UnityEngine;

namespace Mivezo.Graphic.Facades
{
    /// <summary>
    /// The shop's panel of an armor: its dashboard (state, price, equip) and its info panel.
    /// </summary>
    public class ArmorItemFacade : ItemFacade
    {
        [SerializeField]
        private ArmorInfoController _info;

        protected override void OnApplyModel(object model)
        {
            if (_info != null)
            {
                _info.ApplyModel(model);
            }
        }
    }
}

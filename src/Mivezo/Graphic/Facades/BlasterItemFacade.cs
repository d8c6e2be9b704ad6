using Mivezo.UI.Shops;
using UnityEngine;

namespace Mivezo.Graphic.Facades
{
    /// <summary>
    /// The shop's panel of a blaster: its dashboard (state, price, equip) and its info panel.
    /// </summary>
    public class BlasterItemFacade : ItemFacade
    {
        [SerializeField]
        private BlasterInfoController _info;

        protected override void OnApplyModel(object model)
        {
            if (_info != null)
            {
                _info.ApplyModel(model);
            }
        }
    }
}

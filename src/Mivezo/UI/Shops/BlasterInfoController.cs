/*
 * Forwards a blaster item to BlasterInfoView. ApplyModel ignores other types, sets IsBackpack to
 * false on the passed object itself, keeps it, and asks the view to render it.
 */
using CytaVan.UI;
using Mivezo.Domain.App.Battle;
using Mivezo.Domain.Shops;

namespace Mivezo.UI.Shops
{
    public class BlasterInfoController : UIController<BlasterInfoView>
    {
        private BlasterItem _model;

        public BlasterInfoController() : base() { }

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }

        public void ApplyModel(object model)
        {
            if(model is BlasterItem)
            {
                _model = model as BlasterItem;
                _model.IsBackpack = false;
                View.ApplyModel(_model);
            }
        }
    }
}

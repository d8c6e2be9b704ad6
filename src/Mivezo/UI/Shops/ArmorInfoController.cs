/*
 * Forwards an armor item to ArmorInfoView. ApplyModel ignores any other type, including null,
 * keeps the ArmorItem and has the view render it.
 */
using CytaVan.UI;
using Mivezo.Domain.App.Battle;
using Mivezo.Domain.Shops;

namespace Mivezo.UI.Shops
{
    public class ArmorInfoController : UIController<ArmorInfoView>
    {
        private ArmorItem _model;

        public ArmorInfoController() : base() { }

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }

        public void ApplyModel(object model)
        {
            if(model is ArmorItem)
            {
                _model = model as ArmorItem;
                View.ApplyModel(_model);
            }
        }
    }
}

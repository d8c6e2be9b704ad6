/*
 * Forwards an assistant item to AllyInfoView. ApplyModel ignores anything that is not an
 * AssistantItem, including null. Otherwise it sets IsBackpack to false on the passed object
 * itself, keeps it, and has the view render it.
 */
using CytaVan.UI;
using Mivezo.Domain.App.Battle;
using Mivezo.Domain.Shops;

namespace Mivezo.UI.Shops
{
    public class AllyInfoController : UIController<AllyInfoView>
    {
        private AssistantItem _model;

        public AllyInfoController() : base() { }

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }

        public void ApplyModel(object model)
        {
            if(model is AssistantItem)
            {
                _model = model as AssistantItem;
                _model.IsBackpack = false;
                View.ApplyModel(_model);
            }
        }
    }
}

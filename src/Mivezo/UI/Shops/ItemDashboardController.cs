using CytaVan.UI;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// The dashboard of the shop item a tab shows: its view draws the item given to it.
    /// </summary>
    public class ItemDashboardController : UIController<ItemDashboardView>
    {
        public void ApplyModel(object model)
        {
            View.ApplyModel(model);
        }
    }
}

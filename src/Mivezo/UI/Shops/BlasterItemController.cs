namespace Mivezo.UI.Shops
{
    /// <summary>
    /// An item of a shop tab's list that shows a blaster of the shop model (BlasterItem).
    /// </summary>
    public class BlasterItemController : ShopItemController
    {
    }
}

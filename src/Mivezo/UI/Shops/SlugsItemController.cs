namespace Mivezo.UI.Shops
{
    /// <summary>
    /// An item of a shop tab's list that shows a slug of the shop model (SlugItem).
    /// </summary>
    public class SlugsItemController : ShopItemController
    {
    }
}

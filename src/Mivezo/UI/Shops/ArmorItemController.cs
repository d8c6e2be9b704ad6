namespace Mivezo.UI.Shops
{
    /// <summary>
    /// An item of a shop tab's list that shows an armor of the shop model (ArmorItem).
    /// </summary>
    public class ArmorItemController : ShopItemController
    {
    }
}

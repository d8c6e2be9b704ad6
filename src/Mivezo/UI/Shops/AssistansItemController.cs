namespace Mivezo.UI.Shops
{
    /// <summary>
    /// An item of a shop tab's list that shows an assistant of the shop model (AssistantItem).
    /// </summary>
    public class AssistansItemController : ShopItemController
    {
    }
}

using Mivezo.UI.Shops;

namespace Mivezo.Graphic.Facades
{
    /// <summary>
    /// The shop's panel of a slug: its dashboard (state, price, equip).
    /// </summary>
    public class SlugItemFacade : ItemFacade
    {
    }
}

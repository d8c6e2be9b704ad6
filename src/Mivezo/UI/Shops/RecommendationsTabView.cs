namespace Mivezo.UI.Shops
{
    /// <summary>
    /// View компонента отвечающего за управление предложениями выбора для игрока
    /// </summary>
    public class RecommendationsTabView : ShopTabView
    {
    }
}

/*
 * Thin controller that passes a RecommendationDataContainer to its view and, when disabled, clears
 * the view's level markers and recommendation badge before the base disable logic runs.
 */
using CytaVan.UI;
using CytaVan.Core;
using Mivezo.Scene.Game;

using Mivezo.Domain.Game.UI;

namespace Mivezo.UI.Shops
{
    public class RecommendedUpgradeController : UIController<RecommendedUpgradeView>
    {
        public void SetRecommendedUpgrade(RecommendationDataContainer data)
        {
            this.View.ApplyModel(data);
        }

        protected override void _OnDisable()
        {
            this.View.Deactivate();
            base._OnDisable();
        }
    }
}

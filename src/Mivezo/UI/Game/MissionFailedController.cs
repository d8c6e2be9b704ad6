using CytaVan.Core;
using CytaVan.Core.Ads;
using CytaVan.Plugins;
using CytaVan.UI;
using Mivezo.Game.Mission;

namespace Mivezo.UI.Game
{
    /// <summary>
    /// The failed mission's panel: it offers a respawn for watching a rewarded ad, as many times a
    /// level as the ads allow; the player comes back when the ad was watched to its end.
    /// </summary>
    public class MissionFailedController : UIController<PanelMissionFailedView>
    {
        private const string SCREEN_NAME = "MissionFailed";

        private void OnBtnRespawnClick()
        {
            AdsManager ads = DonDestroyMonoSingleton<AdsManager>.Instance;
            if (View.UseAdsRespawnCount >= ads.RespawnForAdsLimitPerLevel || !ads.IncentivizeAdsAvailable())
            {
                return;
            }
            ads.RewardSuccessEvent = Respawn;
            ads.RewardFailEvent = null;
            ads.ShowIncentivizedAds(SCREEN_NAME);
        }

        private void Respawn()
        {
            View.UseAdsRespawnCount++;
            DonDestroyMonoSingleton<AnalyticsManager>.Instance.RespawnOnLevelForAds(View.UseAdsRespawnCount);
            MissionExecutor executor = FindObjectOfType<MissionExecutor>();
            if (executor != null)
            {
                executor.Respawn();
            }
            InGameController inGame = FindObjectOfType<InGameController>();
            if (inGame != null)
            {
                inGame.OnRespawn();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}

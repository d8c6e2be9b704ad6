namespace CytaVan.Core.Ads
{
    /// <summary>
    /// An ad network as AdsManager uses it: interstitial and video ads, and rewarded ads whose
    /// outcome comes through RewardSuccessEvent or RewardFailEvent.
    /// </summary>
    public interface IAds
    {
        void Initialize();

        System.Action RewardSuccessEvent { get; set; }

        System.Action RewardFailEvent { get; set; }

        bool IncentivizeAdsAvailable { get; }

        bool VideoAdsAvailable { get; }

        bool InterstitialAdsAvailable { get; }

        /// <summary>
        /// True when an ad is showing.
        /// </summary>
        bool ShowIncentivizedAds();

        void ShowAds(string screenName);
    }
}

/*
 * Implements IAds as a component that never offers an ad: every availability property and
 * ShowIncentivizedAds return false, and Initialize and OnDestroy do nothing.
 */
using UnityEngine;

namespace CytaVan.Core.Ads
{
    public class AdMobIAds : MonoBehaviour, IAds
    {
        private const string _adUnitId = "";

        bool _isInterstitionalLoaded = false;

        public void Initialize()
        {
        }

        public System.Action RewardSuccessEvent
        {
            get { return null; }
            // Assigned handlers are dropped and reads return null, so no reward callback
            // registered through this class is ever invoked.
            set {}
        }

        public System.Action RewardFailEvent
        {
            get { return null; }
            set {}
        }

        public bool ShowIncentivizedAds()
        {
            return false;
        }

        public void ShowAds(string screenName)
        {
            // InterstitialAdsAvailable always returns false, so each call logs and re-runs the
            // empty Initialize.
            if(!InterstitialAdsAvailable)
            {
                Debug.Log ("AdMobIAds::ShowAds Interstitial is not ready yet.");
                Initialize ();
            }
        }

        public bool IncentivizeAdsAvailable
        {
            get{ return false; }
        }

        public bool VideoAdsAvailable
        {
            get{ return false; }
        }
        public bool InterstitialAdsAvailable
        {
            get{ return false;}
        }

        void OnDestroy()
        {
        }
    }
}

/*
 * Adapts the Appodeal SDK to the IAds interface for rewarded videos and interstitials. Initialize
 * disables several networks, starts the SDK for both ad types and registers this object as the
 * rewarded-video listener. The Show methods check Appodeal.isLoaded before calling show. Results
 * come back through the listener callbacks: a finished video runs RewardSuccessEvent, and a close
 * reported with a false flag runs RewardFailEvent. Both of those paths clear the success delegate,
 * so callers must set it again before every rewarded show. Game audio is muted while a rewarded
 * video is on screen.
 */
using UnityEngine;

using System;

using AppodealAds.Unity;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

using CytaVan.Plugins;

namespace CytaVan.Core.Ads
{
    /// <summary>
    /// Because this is a MonoBehaviour it must sit on a GameObject, and that same instance is the
    /// listener Appodeal calls back.
    /// </summary>
    public class AppodealIAds : MonoBehaviour, IAds , IRewardedVideoAdListener
    {
        private const int INTERSTITIAL_AD_TYPE = 3;
        private const int REWARDED_AD_TYPE = 128;

        /// <summary>
        /// Single-use handler, nulled after it runs in onRewardedVideoFinished and also nulled by
        /// ReportRewardFail.
        /// </summary>
        private Action GetRewardSuccessEvent;

        /// <summary>
        /// Unlike the success handler, this one is never cleared here, so it stays until it is
        /// replaced through RewardFailEvent.
        /// </summary>
        private Action GetRewardFailEvent;

        string appKey = "YOUR_APPODEAL_APP_KEY";        

        public void Initialize()
        {
            Appodeal.disableLocationPermissionCheck();
            Appodeal.disableNetwork("inmobi");
            Appodeal.disableNetwork("startapp");
            Appodeal.disableNetwork("amazon_ads");
            Appodeal.disableNetwork("flurry");
            Appodeal.disableNetwork("admob");

            // The two type constants are OR-ed into one mask so a single initialize call covers
            // rewarded and interstitial ads; isLoaded and show take each constant on its own.
            Appodeal.initialize(appKey, REWARDED_AD_TYPE | INTERSTITIAL_AD_TYPE);     

            // Without this registration the onRewardedVideo methods below are never called, so
            // neither reward event would fire.
            Appodeal.setRewardedVideoCallbacks(this);       
        }

        public Action RewardSuccessEvent
        {
            get
            {
                return GetRewardSuccessEvent;
            }
            set
            {
                GetRewardSuccessEvent = value;
            }
        }

        public Action RewardFailEvent
        {
            get
            {
                return GetRewardFailEvent;
            }
            set
            {
                GetRewardFailEvent = value;
            }
        }

        public bool CanShowAd
        {
            set { }
        }

        public bool IncentivizeAdsAvailable
        {
            get
            {
                return Appodeal.isLoaded(REWARDED_AD_TYPE);
            }
        }

        public bool VideoAdsAvailable
        {
            get
            {
                // Video availability is answered with the interstitial type, so it always matches
                // InterstitialAdsAvailable.
                return Appodeal.isLoaded(INTERSTITIAL_AD_TYPE);
            }
        }

        public bool InterstitialAdsAvailable
        {
            get
            {
                return Appodeal.isLoaded(INTERSTITIAL_AD_TYPE);
            }
        }

        #region IAds implementation

        /// <summary>
        /// Returns false without showing anything when no rewarded video is loaded; true only means
        /// show was requested, and the reward outcome arrives later through the callbacks.
        /// </summary>
        public bool ShowIncentivizedAds()
        {
            if (IncentivizeAdsAvailable)
            {
                Appodeal.show(REWARDED_AD_TYPE);
                return true;
            }
            return false;
        }

        public void ShowAds(string screenName = "")
        {
            if (InterstitialAdsAvailable)
            {
                // The analytics event is logged only when an interstitial is actually loaded,
                // right before it is shown.
                AnalyticsManager.Instance.ShowInterstitialAds(screenName);
                Appodeal.show(INTERSTITIAL_AD_TYPE);
            }
        }

        #endregion

        public void onRewardedVideoLoaded()
        {
            Debug.Log("Rewarded Video loaded");
        }
        public void onRewardedVideoFailedToLoad()
        {
            Debug.Log("Rewarded Video failed to load");
        }
        public void onRewardedVideoShown()
        {            
            // Mutes all game audio through the global listener volume; the close and finish
            // callbacks set it to 1, not back to any earlier value.
            AudioListener.volume = 0;
        }
        public void onRewardedVideoClosed(bool b)
        {
            AudioListener.volume = 1;

            // A false flag counts as an unearned reward; with true nothing runs here, because the
            // reward is delivered in onRewardedVideoFinished.
            if (!b)
            {
                ReportRewardFail();
            }
        }

        private void ReportRewardFail()
        {
            // Dropping the success handler first means a later finish callback for the same show
            // cannot also pay out.
            GetRewardSuccessEvent = null;

            if (GetRewardFailEvent != null)
            {
                GetRewardFailEvent.Invoke();
            }
        }
        public void onRewardedVideoFinished(int amount, string name)
        {
            AudioListener.volume = 1;

            if (GetRewardSuccessEvent != null)
            {
                GetRewardSuccessEvent.Invoke();
            }

            AnalyticsManager.Instance.TrackAppsFlyerAdsAttribution();

            // Cleared after invoking, so a second finish callback, or a later ad shown without a
            // new handler, gives no reward.
            GetRewardSuccessEvent = null;
        }
    }
}

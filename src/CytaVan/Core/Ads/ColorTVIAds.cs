/*
 * Adapts the ColorTV SDK to the IAds interface and adds button handlers that request specific
 * placements. Showing takes two steps: the show methods and the OnShow handlers only call LoadAd,
 * and the AdLoaded callback then calls ShowAd if _canShowAd is set. StartSDK wires the SDK
 * callbacks to this object. A currency callback marks the reward as earned and runs
 * RewardSuccessEvent. Close, expiry or error end the showing state and run RewardFailEvent, and
 * close does so only if no reward came first.
 */
using UnityEngine;
using UnityEngine.UI;
using CytaVan.Plugins;

using System;

using ColorTvPlugin;

namespace CytaVan.Core.Ads
{
    public class ColorTVIAds : MonoBehaviour, IAds
    {
		const string DISCOVERY_CENTER_PLACEMENT = "Pause";
		const string APP_FEATURE_PLACEMENT = "InAppPurchase";
		const string DIRECT_ENGAGEMENT_PLACEMENT = "StageOpen";
		const string VIDEO_PLACEMENT = "BetweenLevels";
		const string RANDOM_AD_PLACEMENT = "MainMenu";

        public string AndroidAppId = "";
        public string AppleTVAppId = "YOUR_COLORTV_APPLETV_APP_ID";

		/// <summary>
		/// Set from AndroidAppId in Initialize and passed to ColorTv.Init by StartSDK, so it must
		/// be filled before StartSDK runs.
		/// </summary>
		string ChosenAppId = "";

        /// <summary>
        /// Unlike the Appodeal adapter, this handler is not cleared after use, so it runs on every
        /// currency callback until it is replaced.
        /// </summary>
        private Action GetRewardSuccessEvent;

        private Action GetRewardFailEvent;

        /// <summary>
        /// Backs all three availability properties; nothing in this class changes it, so they all
        /// report true.
        /// </summary>
        private bool _isVideoAdsAvailable = true;
        private bool _isIncentivizeAdsAvailable = false;
        private bool _isInterstitialAdsAvailable = false;
        private bool _canShowAd = true;
        /// <summary>
        /// True from the moment ShowIncentivizedAds requests a load until close, expiry or error;
        /// while set, it blocks a second load.
        /// </summary>
        private bool _adsShowing = false;
        /// <summary>
        /// Set by OnCurrencyEarned and read and then reset by OnAdClosed, so the close callback
        /// knows whether the ad already paid out.
        /// </summary>
        private bool _rewardEarned = false;

        /// <summary>
        /// Setting this false lets loads go on but stops OnAdLoaded from displaying them; only
        /// ShowIncentivizedAds sets it back to true, ShowAds does not.
        /// </summary>
        public bool CanShowAd
        {
            set
            {
                this._canShowAd = value;
            }
        }

        #region IAds implementation

        public void Initialize()
        {
            Debug.Log("ColorTVIAds::Initialize");
            
			// Always uses the Android id here.
			ChosenAppId = AndroidAppId;

			StartSDK();
        }

		// Use this for initialization
		public void StartSDK ()
		{
			Debug.Log("ColorTVIAds::StartSDK");

			print("Starting SDK");

			// output logs to Unity console
			ColorTv.SetDebugMode(true);

			// register to App ID for SDK and initialize all placements
			ColorTv.Init(ChosenAppId);

			// connect SDK callback functions to this class
			ColorTvCallbacks.CurrencyEarned += OnCurrencyEarned;
			// Handlers are added with +=, so StartSDK should run once; each extra call makes every
			// callback run one more time.
			ColorTvCallbacks.AdLoaded += OnAdLoaded;
			ColorTvCallbacks.AdClosed += OnAdClosed;
			ColorTvCallbacks.AdError += OnError;
			ColorTvCallbacks.AdExpired += OnAdExpired;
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

        public bool IncentivizeAdsAvailable
        {
            get
            {
                return _isVideoAdsAvailable;
            }
        }

        public bool VideoAdsAvailable
        {
            get
            {
                return _isVideoAdsAvailable;
            }
        }

        public bool InterstitialAdsAvailable
        {
            get
            {
                return _isVideoAdsAvailable;
            }
        }

        public bool ShowIncentivizedAds()
        {
			// A show already in progress counts as success without another LoadAd, so repeated
			// taps do not stack requests.
			if (_adsShowing)
			{
				return true;
			}
				
			if (IncentivizeAdsAvailable)
            {
				_adsShowing = true;

				// Only requests the ad; OnAdLoaded displays it once the SDK reports it ready,
				// which needs _canShowAd to be true.
				ColorTv.LoadAd (APP_FEATURE_PLACEMENT);
                _canShowAd = true;
            }

			// True whenever a load was requested here or one was already pending.
			return _adsShowing;
        }

        public void ShowAds(string screenName = "")
        {
            if (VideoAdsAvailable)
            {
				AnalyticsManager.Instance.ShowVideoAds(screenName);
				// Uses the same placement as rewarded requests, and the callbacks ignore
				// placement, so this ad can still trigger RewardSuccessEvent or RewardFailEvent.
				ColorTv.LoadAd(APP_FEATURE_PLACEMENT);
            }
        }

        #endregion

		/// <summary>
		/// Each button handler below loads one named placement; whether the ad appears still
		/// depends on _canShowAd in OnAdLoaded.
		/// </summary>
		public void OnShowDiscoveryCenter ()
		{
			print ("Show Discovery Center button pressed");

			ColorTv.LoadAd (DISCOVERY_CENTER_PLACEMENT);
		}


		public void OnShowAppFeature ()
		{
			print ("Show App Feature button pressed");

			ColorTv.LoadAd (APP_FEATURE_PLACEMENT);
		}


		public void OnShowDirectEngagement ()
		{
			print ("Show Direct Engagement button pressed");

			ColorTv.LoadAd (DIRECT_ENGAGEMENT_PLACEMENT);
		}


		public void OnShowVideo ()
		{
			print ("Show Video button pressed");

			ColorTv.LoadAd (VIDEO_PLACEMENT);
		}


		public void OnShowRandomAd ()
		{
			print ("Show Random Ad button pressed");

			ColorTv.LoadAd (RANDOM_AD_PLACEMENT);
		}

		//callback when ad is available to display
		public void OnAdLoaded (string placementId)
		{
			Debug.Log ("Ad is available for placement: " + placementId);

            // Any placement that finishes loading is shown, not only the one a show method asked
            // for.
            if (_canShowAd)
            {
			    ColorTv.ShowAd (placementId);
            }
		}

		//callback when ad is closed
		public void OnAdClosed (string placementId)
		{
            // Cleared before the handlers run, so code inside RewardFailEvent can start another
            // incentivized show.
            _adsShowing = false;

			Debug.Log("ColorTVIAds::Ad has been closed for placement: " + placementId);

            // RewardFailEvent runs on close only when OnCurrencyEarned has not already run
            // RewardSuccessEvent for this ad.
            if (!_rewardEarned && GetRewardFailEvent != null)
            {
                GetRewardFailEvent.Invoke();
            }
            // Reset here so the next ad starts unearned; the expiry and error callbacks do not
            // reset it.
            _rewardEarned = false;
		}

		//callback when ad expires
		public void OnAdExpired (string placementId)
		{
            _adsShowing = false;

			Debug.Log("ColorTVIAds::Ad has expired for placement: " + placementId);

            // Expiry fails the reward without checking _rewardEarned.
            if (GetRewardFailEvent != null)
            {
                GetRewardFailEvent.Invoke();
            }
		}

		//callback when an error occurs
		public void OnError (ColorTvError error)
		{
            // Any SDK error ends the pending show and fails the reward, whatever its placement.
            _adsShowing = false;

			Debug.Log("ColorTVIAds::Ad error occured for placement: " + error.PlacementId + ", with error code: " + error.ErrorCode + " and error message: " + error.ErrorMessage);

            if (GetRewardFailEvent != null)
            {
                GetRewardFailEvent.Invoke();
            }
		}

		//callback when a user earned a currency reward
		public void OnCurrencyEarned (ColorTvCurrency coins)
		{
			Debug.Log("ColorTVIAds::User has been awarded for placement " + coins.Placement + ": " + coins.Amount + " x " + coins.Type);

            // Set before the success handler runs so the close that follows does not also report
            // failure.
            _rewardEarned = true;

            if (GetRewardSuccessEvent != null)
            {
                GetRewardSuccessEvent.Invoke();
            }
		}
    }
}

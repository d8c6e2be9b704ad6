/*
 * Implements IAds on top of the Heyzap SDK for three ad kinds: interstitial, video and
 * incentivized. Initialize registers display listeners, then starts the SDK and fetches each kind.
 * The availability flags change only inside the listeners: "available" sets a flag, while "hide",
 * "failed" and "fetch_failed" clear it, and "hide" and "failed" also fetch again. "show" mutes the
 * global audio and "hide" or "failed" restore it. Each reward callback is cleared after its result
 * arrives, so it must be assigned again before every incentivized show.
 */
using UnityEngine;
using Heyzap;
using CytaVan.Plugins;

namespace CytaVan.Core.Ads
{
	public class HeyzapIAds:MonoBehaviour, IAds
	{
		System.Action GetRewardSuccessEvent;
		System.Action GetRewardFailEvent;

		bool _isIncentivizeAdsAvailable = false;
		bool _isVideoAdsAvailable = false;
		bool _isInterstitialAdsAvailable = false;
		bool _adsShowing = false;

		/// <summary>
		/// Registering the listeners before starting and fetching lets the "available" events from
		/// these first fetches set the flags.
		/// </summary>
		public void Initialize ()
		{
			HeyzAppInitialize ();
			HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", 0);

			HZInterstitialAd.Fetch ();
			HZVideoAd.Fetch ();
			HZIncentivizedAd.Fetch ();

		}

		#region IMediationAds implementation

		public System.Action RewardSuccessEvent {
			get {
				return GetRewardSuccessEvent;
			}
			set {
				GetRewardSuccessEvent = value;
			}
		}

		public System.Action RewardFailEvent {
			get {
				return GetRewardFailEvent;
			}
			set {
				GetRewardFailEvent = value;
			}
		}

		/// <summary>
		/// Reading this property has a side effect: while the flag is false it requests a fetch,
		/// and the flag turns true only later, when the listener receives "available". The two
		/// properties below work the same way.
		/// </summary>
		public bool IncentivizeAdsAvailable {
			get {
				
				if (!_isIncentivizeAdsAvailable) {
					HZIncentivizedAd.Fetch ();
				}
				return _isIncentivizeAdsAvailable;
			}
		}

		public bool VideoAdsAvailable {
			get {
				if (!_isVideoAdsAvailable) {
					HZVideoAd.Fetch ();
				}
				return _isVideoAdsAvailable;
			}
		}

		public bool InterstitialAdsAvailable {
			get {
				if (!_isInterstitialAdsAvailable) {
					HZInterstitialAd.Fetch ();
				}
				return _isInterstitialAdsAvailable;
				
			}
		}

		/// <summary>
		/// Returns true if an ad is already showing or has just been started, otherwise requests a
		/// fetch and returns false. Readiness is asked of the SDK directly, not of the cached flag.
		/// </summary>
		public bool ShowIncentivizedAds ()
		{
			
			if (_adsShowing) {
				return true;
			}

			if (HZIncentivizedAd.IsAvailable ()) {
				_adsShowing = true;
				HZIncentivizedAd.Show ();
			} else {
				HZIncentivizedAd.Fetch ();
			}

			return _adsShowing;
		}

		/// <summary>
		/// Prefers a video ad and falls back to an interstitial, logging the chosen kind with the
		/// screen name. If neither is ready, nothing is shown, but reading the properties starts
		/// fetches.
		/// </summary>
		public void ShowAds (string screenName = "")
		{
			if (VideoAdsAvailable) {
				AnalyticsManager.Instance.ShowVideoAds (screenName);
				HZVideoAd.Show ();
			} else {
				if (InterstitialAdsAvailable) {
					AnalyticsManager.Instance.ShowInterstitialAds (screenName);
					HZInterstitialAd.Show ();
				}
			}
		}



		#endregion

		void HeyzAppInitialize ()
		{
			HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag) {
			
				if (adState.Equals ("fetch_failed")) {
					_isInterstitialAdsAvailable = false;
				}
				
				if (adState.Equals ("show")) {
					AudioListener.volume = 0;
				}
				
				if (adState.Equals ("hide")) {
					AudioListener.volume = 1;
					_isInterstitialAdsAvailable = false;
					HZInterstitialAd.Fetch ();
				}

				if (adState.Equals ("failed")) {
					AudioListener.volume = 1;
					_isInterstitialAdsAvailable = false;
					HZInterstitialAd.Fetch ();
				}


				if (adState.Equals ("available")) {
					_isInterstitialAdsAvailable = true;
				}

			};

			HZVideoAd.AdDisplayListener videoAdsListener = delegate(string adState, string adTag) {

				if (adState.Equals ("fetch_failed")) {
					_isVideoAdsAvailable = false;
				}

				if (adState.Equals ("show")) {
					AudioListener.volume = 0;
				}

				if (adState.Equals ("hide")) {
					_isVideoAdsAvailable = false;
					AudioListener.volume = 1;
					HZVideoAd.Fetch ();
				}

				if (adState.Equals ("failed")) {
					AudioListener.volume = 1;
					_isVideoAdsAvailable = false;
					HZVideoAd.Fetch ();
				}
				
				if (adState.Equals ("available")) {
					_isVideoAdsAvailable = true;
				}
			};

			HZIncentivizedAd.AdDisplayListener IncentivizedListener = 
			delegate(string adState, string adTag) {

				if (adState.Equals ("show")) {
						AudioListener.volume = 0;
				}
					
				// Clearing _adsShowing here lets ShowIncentivizedAds start another ad.
				if (adState.Equals ("hide")) {
						AudioListener.volume = 1;
						HZIncentivizedAd.Fetch ();
						_isIncentivizeAdsAvailable = false;
						_adsShowing = false;
				}

				if (adState.Equals ("incentivized_result_complete")) {
					// The user has watched the entire video and should be given a reward.
					if (GetRewardSuccessEvent != null) {
						GetRewardSuccessEvent ();
					}
					// Dropping the callback after one call means a later result cannot grant a
					// second reward without a new assignment.
					GetRewardSuccessEvent = null;
					
				}
				if (adState.Equals ("incentivized_result_incomplete")) {
					// The user did not watch the entire video and should not be given a reward.
					AudioListener.volume = 1;
					if (GetRewardFailEvent != null) {
						GetRewardFailEvent ();
					}
					GetRewardFailEvent = null;
				}

				if (adState.Equals ("fetch_failed")) {
						_isIncentivizeAdsAvailable = false;
						_adsShowing = false;
				}
					
				if (adState.Equals ("failed")) {
						HZIncentivizedAd.Fetch ();
						AudioListener.volume = 1;
						_adsShowing = false;
						_isIncentivizeAdsAvailable = false;
				}
				if (adState.Equals ("available")) {
						_isIncentivizeAdsAvailable = true;
				}
			};

			HZIncentivizedAd.SetDisplayListener (IncentivizedListener);
			HZVideoAd.SetDisplayListener (videoAdsListener);
			HZInterstitialAd.SetDisplayListener (listener);
		}
	}
}

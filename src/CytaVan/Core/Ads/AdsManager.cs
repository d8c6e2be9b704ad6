/*
 * Forwards every ad request to one HeyzapIAds component, which is added to this object and stored
 * under the key "HeyZap", and caps counted rewarded ads per 24-hour window. The window start, in
 * Unix seconds saved as a string under "AdsFirstShowTime", and the counter saved under
 * "AdsCounter" live in PlayerPrefs. OnCreate loads both, and both OnCreate and
 * RewardIncentivizeAdsAvailable reset them once the window has passed. ShowIncentivizedAds stamps
 * a new window start on its first call after a reset, or when no start was saved, and raises the
 * counter when asked to.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using CytaVan.Utils;

namespace CytaVan.Core.Ads
{
    [AppSingletonAttribute]
    public class AdsManager : DonDestroyMonoSingleton<AdsManager>
    {
        /// <summary>
        /// Window length in seconds (86400), compared with DeltaTime, which is also in seconds.
        /// </summary>
        public const float adsTimeInterval = 24 * 60 * 60;
        private HeyzapIAds heyZapIAds;

        public int CurrentAdsShowCounter
        {
            get { return _currentAdsShowCounter; }
        }
        public int RewardAdsLimitPerTimeInterval
        {
            get { return _rewardAdsLimitPerTimeInterval; }
        }
        public int RespawnForAdsLimitPerLevel
        {
            get { return _respawnForAdsLimitPerLevel; }
        }
        Dictionary<string,IAds> adsNetworks = new Dictionary<string, IAds>();

        long _firstAdsShowTime = 0;
        int _currentAdsShowCounter = 0;
        int _rewardAdsLimitPerTimeInterval = 10;
        int _respawnForAdsLimitPerLevel = 3;

        /// <summary>
        /// False means no window start has been stamped yet, so the next ShowIncentivizedAds
        /// records and saves one.
        /// </summary>
        public bool startLogTiming = true;

        protected override void OnCreate()
        {
            heyZapIAds = gameObject.AddComponent<HeyzapIAds>();
            adsNetworks.Add("HeyZap", heyZapIAds as IAds);
            adsNetworks ["HeyZap"].Initialize();
            
            // Defaults to now, so DeltaTime starts near zero when no start time was saved.
            _firstAdsShowTime = UnixTimeNow();
            _currentAdsShowCounter = 0;

            bool hasFirstAdsShowTime = PlayerPrefsSystem.HasKey("AdsFirstShowTime");

            if (hasFirstAdsShowTime)
            {
                string timerString = PlayerPrefs.GetString("AdsFirstShowTime");
                _firstAdsShowTime = System.Convert.ToInt64(timerString);
            }
            else
            {
                startLogTiming = false;
            }

            if (PlayerPrefsSystem.HasKey("AdsCounter"))
            {
                _currentAdsShowCounter = PlayerPrefs.GetInt("AdsCounter");
            }

            // Example: a saved start of 100000 and a current time of 200000 give a DeltaTime of
            // 100000, which is above 86400, so the counter is zeroed and saved and a new window
            // begins.
            if (DeltaTime > adsTimeInterval)
            {
                _currentAdsShowCounter = 0;
                PlayerPrefs.SetInt("AdsCounter", _currentAdsShowCounter);
                _firstAdsShowTime = UnixTimeNow();
                startLogTiming = false;
            }
        }

        public System.Action RewardSuccessEvent
        {
            get { return adsNetworks ["HeyZap"].RewardSuccessEvent; }
            set { adsNetworks ["HeyZap"].RewardSuccessEvent = value; }

        }

        public System.Action RewardFailEvent
        {
            get { return adsNetworks ["HeyZap"].RewardFailEvent; }
            set { adsNetworks ["HeyZap"].RewardFailEvent = value; }

        }

        public float WaitTimeInterval
        {
            get
            {
                return adsTimeInterval;
            }
        }

        public long DeltaTime
        {
            get
            {
                return UnixTimeNow() - _firstAdsShowTime;
            }
        }

        public bool RewardIncentivizeAdsAvailable
        {
            get
            {
                // Example: one hour into the window, with the counter at 10 and the limit at 10,
                // the method returns false without asking the network.
                if (DeltaTime < adsTimeInterval && _currentAdsShowCounter >= RewardAdsLimitPerTimeInterval)
                {
                    return false;
                }

                // Only the counter is saved here. The new start time is written by the next
                // ShowIncentivizedAds, because startLogTiming is cleared.
                if (DeltaTime > adsTimeInterval)
                {
                    _currentAdsShowCounter = 0;
                    PlayerPrefs.SetInt("AdsCounter", _currentAdsShowCounter);
                    _firstAdsShowTime = UnixTimeNow();
                    startLogTiming = false;
                }

                return adsNetworks["HeyZap"].IncentivizeAdsAvailable;
            }
        }

        /// <summary>
        /// Unlike RewardIncentivizeAdsAvailable, this ignores the counter limit and only asks the
        /// network.
        /// </summary>
        public bool IncentivizeAdsAvailable()
        {
            bool result = adsNetworks ["HeyZap"].IncentivizeAdsAvailable;
            return result;
        }

        public bool VideoAdsAvailable
        {
            get
            {
                bool result = adsNetworks ["HeyZap"].VideoAdsAvailable;
                return result;
            }
        }

        public bool InterstitialAdsAvailable
        {
            get{
                bool result = adsNetworks ["HeyZap"].InterstitialAdsAvailable;
                return result;
            }
        }

        public void ShowIncentivizedAds(string screenName = "", bool useCounter = false)
        {

            if(!startLogTiming)
            {
                _firstAdsShowTime = UnixTimeNow();
                startLogTiming = true;
                // Saved as a string because PlayerPrefs has no 64-bit integer setter.
                PlayerPrefs.SetString("AdsFirstShowTime", _firstAdsShowTime.ToString());
            }

            // The network call is evaluated first, so the ad is requested even when useCounter is
            // false. The counter only grows when the call returns true and useCounter is set.
            if (adsNetworks ["HeyZap"].ShowIncentivizedAds() && useCounter)
            {
                _currentAdsShowCounter++;
                PlayerPrefs.SetInt("AdsCounter", _currentAdsShowCounter);
            }
        }

        public void ShowAds(string screenName = "")
        {
            adsNetworks["HeyZap"].ShowAds(screenName);

        }

        public long UnixTimeNow()
        {
            // Whole seconds since the Unix epoch, truncated toward zero.
            var timeSpan = (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0));
            return (long)timeSpan.TotalSeconds;
        }


    }
}

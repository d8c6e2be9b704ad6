// Stand-in for the Appodeal ads SDK: ads of the types it was initialized with are loaded (when the networks
// have ads) and shown at once; a rewarded video tells its listener it was shown, finished and closed.
using UnityEngine;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoClosed(bool finished);
        void onRewardedVideoFinished(int amount, string name);
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        private const int REWARDED_VIDEO = 128;

        private static int _types;
        private static IRewardedVideoAdListener _listener;

        static Appodeal()
        {
            AdsHost.Resetting += () =>
            {
                _types = 0;
                _listener = null;
            };
        }

        /// <summary>
        /// Empty here; the Appodeal SDK turns off its location permission check.
        /// </summary>
        public static void disableLocationPermissionCheck()
        {
        }

        /// <summary>
        /// Ignored here, so no network is turned off, unlike the SDK, which stops using the named
        /// one.
        /// </summary>
        public static void disableNetwork(string network)
        {
        }

        public static void initialize(string appKey, int adTypes)
        {
            _types |= adTypes;
            if ((adTypes & REWARDED_VIDEO) != 0)
            {
                PluginCallbacks.Post(() =>
                {
                    if (_listener == null)
                    {
                        return;
                    }
                    if (AdsHost.HasAds)
                    {
                        _listener.onRewardedVideoLoaded();
                    }
                    else
                    {
                        _listener.onRewardedVideoFailedToLoad();
                    }
                });
            }
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            _listener = listener;
        }

        public static bool isLoaded(int adTypes)
        {
            return (_types & adTypes) != 0 && AdsHost.HasAds;
        }

        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes))
            {
                return false;
            }
            bool rewarded = (adTypes & REWARDED_VIDEO) != 0;
            AdsHost.Show("Appodeal", rewarded ? "rewarded" : "interstitial");
            if (rewarded)
            {
                PluginCallbacks.Post(() =>
                {
                    if (_listener != null)
                    {
                        _listener.onRewardedVideoShown();
                        // Always a reward of 0 with no name here; the SDK reports the reward
                        // configured for the app.
                        _listener.onRewardedVideoFinished(0, string.Empty);
                        _listener.onRewardedVideoClosed(true);
                    }
                });
            }
            return true;
        }
    }
}

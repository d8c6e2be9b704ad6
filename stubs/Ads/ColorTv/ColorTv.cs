// Stand-in for the ColorTV ads SDK: an ad asked for a placement is loaded (when the networks have ads) and,
// shown, is watched at once: the currency callback and the close come on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ColorTvPlugin
{
    public class ColorTvCurrency
    {
        public string Placement;
        public int Amount;
        public string Type;
    }

    public class ColorTvError
    {
        public string PlacementId;
        public string ErrorCode;
        public string ErrorMessage;
    }

    public static class ColorTvCallbacks
    {
        public static event Action<ColorTvCurrency> CurrencyEarned;
        public static event Action<string> AdLoaded;
        public static event Action<string> AdClosed;
        public static event Action<ColorTvError> AdError;
        public static event Action<string> AdExpired;

        static ColorTvCallbacks()
        {
            AdsHost.Resetting += () =>
            {
                CurrencyEarned = null;
                AdLoaded = null;
                AdClosed = null;
                AdError = null;
                AdExpired = null;
            };
        }

        internal static void Loaded(string placement)
        {
            if (AdLoaded != null)
            {
                AdLoaded(placement);
            }
        }

        internal static void Failed(string placement, string message)
        {
            if (AdError != null)
            {
                AdError(new ColorTvError { PlacementId = placement, ErrorCode = "NO_AD", ErrorMessage = message });
            }
        }

        internal static void Watched(string placement)
        {
            if (CurrencyEarned != null)
            {
                // Always an amount of 0 and an empty type here, where the SDK reports the currency
                // the ad earned.
                CurrencyEarned(new ColorTvCurrency { Placement = placement, Amount = 0, Type = string.Empty });
            }
            if (AdClosed != null)
            {
                AdClosed(placement);
            }
        }
    }

    public static class ColorTv
    {
        private static readonly HashSet<string> _loaded = new HashSet<string>();

        static ColorTv()
        {
            AdsHost.Resetting += _loaded.Clear;
        }

        /// <summary>
        /// Empty here; the ColorTV SDK turns its debug logging on or off.
        /// </summary>
        public static void SetDebugMode(bool debug)
        {
        }

        /// <summary>
        /// Empty here: the app id is ignored, while the ColorTV SDK starts up with it.
        /// </summary>
        public static void Init(string appId)
        {
        }

        public static void LoadAd(string placement)
        {
            PluginCallbacks.Post(() =>
            {
                if (AdsHost.HasAds)
                {
                    _loaded.Add(placement);
                    ColorTvCallbacks.Loaded(placement);
                }
                else
                {
                    ColorTvCallbacks.Failed(placement, "No ad to show");
                }
            });
        }

        public static void ShowAd(string placement)
        {
            if (!_loaded.Remove(placement))
            {
                PluginCallbacks.Post(() => ColorTvCallbacks.Failed(placement, "No ad loaded"));
                return;
            }
            AdsHost.Show("ColorTv", placement);
            PluginCallbacks.Post(() => ColorTvCallbacks.Watched(placement));
        }
    }
}

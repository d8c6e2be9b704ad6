// Stand-in for the Heyzap ads SDK: interstitial, video and incentivized ads, each telling its display
// listener its states ("available", "fetch_failed", "show", "incentivized_result_complete", "hide",
// "failed") on the frame loop.
using System;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        /// <summary>
        /// Empty here: the publisher id and options are ignored, while the Heyzap SDK starts with
        /// them.
        /// </summary>
        public static void Start(string publisherId, int options)
        {
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        private static readonly AdUnit _unit = new AdUnit("interstitial", false);

        public static void Fetch()
        {
            _unit.Fetch();
        }

        public static void Show()
        {
            _unit.Show();
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            _unit.Listener = (state, tag) => listener(state, tag);
        }
    }

    public static class HZVideoAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        private static readonly AdUnit _unit = new AdUnit("video", false);

        public static void Fetch()
        {
            _unit.Fetch();
        }

        public static void Show()
        {
            _unit.Show();
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            _unit.Listener = (state, tag) => listener(state, tag);
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        private static readonly AdUnit _unit = new AdUnit("incentivized", true);

        public static void Fetch()
        {
            _unit.Fetch();
        }

        public static bool IsAvailable()
        {
            return _unit.Available;
        }

        public static void Show()
        {
            _unit.Show();
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            _unit.Listener = (state, tag) => listener(state, tag);
        }
    }

    internal sealed class AdUnit
    {
        private const string Tag = "default";
        private readonly string _kind;
        private readonly bool _incentivized;

        internal AdUnit(string kind, bool incentivized)
        {
            _kind = kind;
            _incentivized = incentivized;
            AdsHost.Resetting += () =>
            {
                Available = false;
                Listener = null;
            };
        }

        internal Action<string, string> Listener;
        internal bool Available;

        internal void Fetch()
        {
            PluginCallbacks.Post(() =>
            {
                Available = AdsHost.HasAds;
                Tell(Available ? "available" : "fetch_failed");
            });
        }

        internal void Show()
        {
            if (!Available)
            {
                PluginCallbacks.Post(() => Tell("failed"));
                return;
            }
            Available = false;
            AdsHost.Show("Heyzap", _kind);
            PluginCallbacks.Post(() =>
            {
                Tell("show");
                if (_incentivized)
                {
                    // Always complete here; the SDK reports incentivized_result_incomplete when
                    // the video is not watched through.
                    Tell("incentivized_result_complete");
                }
                Tell("hide");
            });
        }

        private void Tell(string state)
        {
            if (Listener != null)
            {
                Listener(state, Tag);
            }
        }
    }
}

// Stand-in for the ad networks (Heyzap, Appodeal, ColorTv): the host's part. An ad is ready once fetched
// and, when shown, is watched to the end at once, unless the host or a test says the networks have no ads;
// every ad shown is kept and can be read back.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class AdsHost
{
    private static readonly List<string> _shown = new List<string>();
    internal static event Action Resetting;

    [ModuleInitializer]
    internal static void ForgetOnRestart()
    {
        Engine.LibraryReset += Reset;
    }

    public static bool HasAds { get; set; } = true;

    // "<network> <kind>" for each ad shown, e.g. "Heyzap incentivized".
    public static IReadOnlyList<string> Shown
    {
        get { return _shown; }
    }

    internal static void Show(string network, string kind)
    {
        _shown.Add(network + " " + kind);
    }

    internal static void Reset()
    {
        HasAds = true;
        _shown.Clear();
        if (Resetting != null)
        {
            Resetting();
        }
    }
}

// Stand-in for the game's native side on the device (network state, rich media), which is not here.
using CytaVan.Core;
using UnityEngine;

/// <summary>
/// The game's own native side: network state and rich media. Without a native side, the network
/// state is the one the engine reports and rich media shows nothing.
/// </summary>
public class CytaVanSdkBinding : DonDestroyMonoSingleton<CytaVanSdkBinding>
{
    /// <summary>
    /// The native side would tell of each change of the network state; there is none here.
    /// </summary>
    public void AMStartNetworkStateNotification()
    {
    }

    public bool AMIsOnline()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public void AMRichMediaShow(string placement)
    {
        Debug.Log("CytaVanSdkBinding::AMRichMediaShow " + placement);
    }
}

using CytaVan.Core;
using CytaVan.Core.PlayFab;
using UnityEngine;

namespace Mivezo.App
{
    /// <summary>
    /// The push notifications' session. Once the player has allowed notifications
    /// ("NotificationAllow" in the player prefs), each session registers the device's push token
    /// with PlayFab.
    /// </summary>
    public class PushManager : DonDestroyMonoSingleton<PushManager>
    {
        private const string NotificationAllowKey = "NotificationAllow";

        public void StartSession()
        {
            if (PlayerPrefs.GetInt(NotificationAllowKey, 0) != 1)
            {
                return;
            }

            Debug.Log("PushManager::StartSession");
            DonDestroyMonoSingleton<PlayFabManager>.Instance.RegisterForPushNotifications();
        }
    }
}

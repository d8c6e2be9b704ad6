using CytaVan.Core;
using UnityEngine;

namespace Mivezo.App
{
    /// <summary>
    /// The push notifications' session. It starts once the player has allowed notifications
    /// ("NotificationAllow" in the player prefs), and once only however often it is asked to.
    /// </summary>
    public class PushManager : DonDestroyMonoSingleton<PushManager>
    {
        private const string NotificationAllowKey = "NotificationAllow";

        private bool _isSessionStarted;

        public void StartSession()
        {
            if (_isSessionStarted || PlayerPrefs.GetInt(NotificationAllowKey, 0) != 1)
            {
                return;
            }

            _isSessionStarted = true;
            Debug.Log("PushManager::StartSession");
        }
    }
}

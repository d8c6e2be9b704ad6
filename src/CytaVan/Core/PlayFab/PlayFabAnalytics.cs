/*
 * Component offering calls to log an analytics event, with optional label and value, or a screen.
 */
namespace CytaVan.Core.PlayFab
{
    using UnityEngine;

    public class PlayFabAnalytics : MonoBehaviour
    {
        public void LogEvent(string category, string action, string label = "", int value = 0)
        {
        }

        public void LogScene(string screenName)
        {
        }
    }
}

// Stand-in for the Flurry analytics plugin (namespace KHD): a singleton made on first use that keeps the
// session's settings and records the events it logs in AnalyticsHost.
using System.Collections.Generic;
using UnityEngine;

namespace KHD
{
    public class SingletonCrossSceneAutoCreate<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                        DontDestroyOnLoad(_instance.gameObject);
                    }
                }
                return _instance;
            }
        }
    }

    public class FlurryAnalytics : SingletonCrossSceneAutoCreate<FlurryAnalytics>
    {
        private string _appVersion;
        private bool _sessionStarted;

        public void SetAppVersion(string appVersion)
        {
            _appVersion = appVersion;
        }

        /// <summary>
        /// The API keys and crash-report flag are ignored and only a flag is set, whereas the real
        /// plugin starts a Flurry session.
        /// </summary>
        public void StartSession(string androidApiKey, string iosApiKey, bool sendCrashReports)
        {
            _sessionStarted = true;
        }

        public void LogEvent(string eventName)
        {
            AnalyticsHost.Record<string>("Flurry", eventName, null);
        }

        /// <summary>
        /// isTimed is ignored here.
        /// </summary>
        public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
        {
            AnalyticsHost.Record("Flurry", eventName, parameters);
        }
    }
}

/*
 * Persistent singleton that keeps a cached internet-availability flag current by requesting a web
 * address at intervals. After every check, not only on a change, it raises
 * onInternetConnectionAppear or onInternetConnectionLost. Start picks a starting address, asks the
 * SDK binding to start network-state notification and launches the _Update loop. That loop starts
 * CheckAndroidConnection every _checkInterval real seconds, or at once when _forceCheck is set,
 * and _pingInWork keeps checks from overlapping. CheckInternet answers from the cached flag and
 * affects only the next check, through _forceCheck and timeout.
 */
using System.Collections;
using CytaVan.Core;
using UnityEngine;
using TinyTeam.Debuger;

namespace CytaVan.Utils
{
    public class CheckInternetService : DonDestroyMonoSingleton<CheckInternetService>
    {
        [SerializeField]
        private float _checkInterval = 2f;

        [SerializeField]
        private bool _isInternetAvailable;

        public bool IsInternetAvailable {
            get {
                return _isInternetAvailable;
            }
        }

        /// <summary>
        /// Real seconds a check may wait before it counts as failed. CheckInternet sets this to 5,
        /// or to 2 for a forced check.
        /// </summary>
        private float timeout = 5f;
        private bool showconnectionStatus = false;

        bool _pingInWork;
        bool _forceCheck;

        int urlIndex = 0;

        /// <summary>
        /// After each failed check the next address is tried, so a single unresponsive host does
        /// not fail every check.
        /// </summary>
        string[] networksUrl = new string[] {
            "http://ya.ru",
            "http://www.bing.com/",
            "http://yahoo.com",
            "http://google.com"
        };

        public System.Action onInternetConnectionAppear;
        public System.Action onInternetConnectionLost;

        protected override void OnCreate ()
        {
            base.OnCreate ();

            // Paired with the UnRegisterCommand call in OnReleaseResource.
            Console.RegisterCommand ("showInternetStatus", CMDShowInternetStatus, "Show Internet Status");
        }

        void Start ()
        {
            urlIndex = UnityEngine.Random.Range (0, networksUrl.Length - 1);

            CytaVanSdkBinding.Instance.AMStartNetworkStateNotification();

            StartCoroutine (_Update ());
            // StartCoroutine runs the loop up to its first yield before this line, so the first
            // check starts on the next frame.
            _forceCheck = true;

        }

        protected override void OnReleaseResource ()
        {
            base.OnReleaseResource ();

            Console.UnRegisterCommand ("showInternetStatus");
        }

        /// <summary>
        /// Callbacks run synchronously on the cached flag, not on a fresh result. A forced request,
        /// or the OS reporting no reachability, makes the loop start a new check on its next frame
        /// with a 2-second timeout.
        /// </summary>
        public void CheckInternet (
            System.Action OnSuccess,
            System.Action<string> OnFail = null,
            bool isForceCheck = false)
        {
            _forceCheck = isForceCheck;

            // When Unity reports no network, the flag is cleared at once, so this same call
            // already goes to OnFail.
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                _isInternetAvailable = false;
                _forceCheck = true;
            }

			timeout = 5f;
			if (_forceCheck) {
				timeout = 2f;
			}
			
            if (_isInternetAvailable) {
                if (OnSuccess != null)
                    OnSuccess.Invoke ();
            } else {
                if (OnFail != null)
                    OnFail.Invoke ("No Internet Connection");
            }
        }

        IEnumerator _Update ()
        {
            float startTime = Time.realtimeSinceStartup;
            float deltaTime = 0f;
            while (true) {
                deltaTime = Time.realtimeSinceStartup - startTime;
                // With _checkInterval at 2, a check starts once more than 2 real seconds have
                // passed. startTime resets only when a check actually starts, so a check still
                // running postpones the next one.
                if (deltaTime > _checkInterval || _forceCheck) {
                    if (!_pingInWork) {
                        startTime = Time.realtimeSinceStartup;
                        _forceCheck = false;

                        StartCoroutine (CheckAndroidConnection ());
                    }
                }

                yield return null;
            }
        }

        /// <summary>
        /// Success needs the request to finish without error. An error, or more than timeout real
        /// seconds, marks the connection lost and moves urlIndex on with wraparound, for example
        /// from 3 back to 0 with four addresses.
        /// </summary>
        IEnumerator CheckAndroidConnection ()
        {
			
            float startTime = Time.realtimeSinceStartup;
            _pingInWork = true;

            urlIndex = Mathf.Clamp (urlIndex, 0, networksUrl.Length - 1);

            string testUrl = networksUrl [urlIndex];

            WWW www = new WWW (testUrl);

            while (true) {
                if (www.isDone && www.error == null) {
                    _isInternetAvailable = true;
                    _pingInWork = false;
                    OnInternetConnectionAppear ();

                    yield break;
                } else {
                    if (Time.realtimeSinceStartup - startTime > timeout || www.error != null) {
                        _isInternetAvailable = false;
                        _pingInWork = false;
                        OnInternetConnectionLost ();

                        urlIndex++;
                        urlIndex = urlIndex % networksUrl.Length;

                        yield break;
                    }
                }


                // Polls the request once per frame, at the end of the frame.
                yield return new WaitForEndOfFrame ();  
            }

        }

        /// <summary>
        /// Same polling pattern with a Ping: finishing counts as connected whatever the round-trip
        /// time, and there is no address rotation.
        /// </summary>
        IEnumerator CheckiOSConnection ()
        {
            float startTime = Time.realtimeSinceStartup;
            Ping ping = new Ping ("8.8.8.8");
            _pingInWork = true;

            while (true) {
                if (ping.isDone) {
                    _isInternetAvailable = true;
                    _pingInWork = false;
                    OnInternetConnectionAppear ();

                    yield break;
                } else {
                    if (Time.realtimeSinceStartup - startTime > timeout) {
                        _isInternetAvailable = false;
                        _pingInWork = false;
                        OnInternetConnectionLost ();

                        yield break;
                    }
                }


                yield return new WaitForEndOfFrame ();
            }

        }

        void OnInternetConnectionAppear ()
        {
            if (showconnectionStatus)
                Debug.LogWarning ("CheckInternetService::OnInternetConnectionAppear Internet connection appear");
			
			if (onInternetConnectionAppear != null) {
                onInternetConnectionAppear.Invoke ();
			}

        }

        void OnInternetConnectionLost ()
        {
            if (showconnectionStatus)
                Debug.LogWarning ("CheckInternetService::OnInternetConnectionAppear Internet connection was lost");
            
			if (onInternetConnectionLost != null) {
                onInternetConnectionLost.Invoke ();
			}

        }

        /// <summary>
        /// A null array or a single element returns the usage text. args[1] holds the mode, where
        /// "1" enables logging, "0" disables it and anything else returns an error message.
        /// </summary>
        object CMDShowInternetStatus (string[] args)
        {
            if (args == null || args.Length == 1)
                return "For enable output status of Connection enter: \"showInternetStatus 1\" \nFor disable output status of Connection enter: \"showInternetStatus 0\" ";

            string mode = args [1];
            if (mode == "1") {
                showconnectionStatus = true;
                return "showconnectionStatus set to true";
            } else if (mode == "0") {
                showconnectionStatus = false;
                return "showconnectionStatus set to false";
            }

            return "ERROR!!!\nUsage: For enable output status of Connection enter: \"showInternetStatus 1\" \nFor disable output status of Connection enter: \"showInternetStatus 0\" ";
        }
    }
}

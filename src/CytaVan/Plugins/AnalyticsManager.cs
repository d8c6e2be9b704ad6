/*
 * Sends gameplay, ad and purchase events to several analytics services: Google Analytics hits,
 * Flurry events, Unity Analytics transactions, and AppsFlyer and Facebook events. A single shared
 * instance sets up AppsFlyer and Flurry when created and stores the first-launch time in
 * PlayerPrefs, which the ad and level methods turn into a "Minutes From Start" value. Level events
 * use the public currentLevel field as the Flurry event name, with one status parameter, so
 * callers must set that field before reporting. The static logging methods call the services
 * directly, and LogInApp reaches back into the instance to add a Flurry purchase event.
 */
using CytaVan.Core;
using CytaVan.Core.PlayFab;
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using TinyTeam.Debuger;
using KHD;

namespace CytaVan.Plugins{

	/// <summary>
	/// Static code reaches the shared instance through
	/// DonDestroyMonoSingleton&lt;AnalyticsManager&gt;.Instance, as LogInApp does.
	/// </summary>
	[AppSingleton]
	public class AnalyticsManager : DonDestroyMonoSingleton<AnalyticsManager>
	{
        string _oldSceneName = null;
        private bool _debugLog = false;
        /// <summary>
        /// Local time taken in OnCreate. GetSecondsFromStart measures from it, so it restarts with
        /// each new instance, unlike the first-launch value kept in PlayerPrefs.
        /// </summary>
        private DateTime _initialDateTime;
        /// <summary>
        /// Set by callers and empty until then. Level and purchase events are named after it, and
        /// most level methods send nothing while it equals one of the two scene controller names
        /// they check.
        /// </summary>
        public string currentLevel = string.Empty;

        protected override void OnCreate()
        {
            _initialDateTime = System.DateTime.Now;
            // A missing key reads as 0, so the timestamp is written only on the first run and
            // later runs keep the original value. Save flushes it to storage at once instead of
            // waiting for the application to quit.
            if (PlayerPrefs.GetInt("FIRST_LAUNCH_TIMESTAMP", 0) <= 0)
            {
                PlayerPrefs.SetInt("FIRST_LAUNCH_TIMESTAMP", unix_timestamp());
                PlayerPrefs.Save();
            }

            // Adds a debug console command that toggles the kochavaLogs PlayerPrefs flag through
            // CMDEnableKochavaLogs.
            TinyTeam.Debuger.Console.RegisterCommand("enableKochavaLogs",CMDEnableKochavaLogs,"Enable or Disable Logs for Kochava analytics");

            AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
            AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
            // AppsFlyer reports receipt validation by calling the two named methods on the game
            // object with this name, so PlayFabManager and its store must already exist when this
            // instance is created.
            AppsFlyer.createValidateInAppListener(PlayFabManager.Instance.PlayFabStore.gameObject.name,"onInAppBillingSuccess","onInAppBillingFailure");
            Debug.Log("AppsFlyerId = "+ AppsFlyer.getAppsFlyerId());

            FlurryAnalytics.Instance.SetAppVersion(Application.version);
            FlurryAnalytics.Instance.StartSession("YOUR_FLURRY_ANDROID_API_KEY","YOUR_FLURRY_IOS_API_KEY", true);
		}

		protected override void OnReleaseResource() {}


        /// <summary>
        /// Whole seconds since the Unix epoch, measured in UTC so the value does not change with
        /// the device's time zone.
        /// </summary>
        public int unix_timestamp()
        {
          System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
          TimeSpan timeSpan = (DateTime.UtcNow - epochStart);
          return (int)timeSpan.TotalSeconds;
        }

        /// <summary>
        /// Whole seconds since OnCreate, read from the local clock.
        /// </summary>
        public int GetSecondsFromStart()
        {
            TimeSpan timeSpan = DateTime.Now - _initialDateTime;
            return (int)timeSpan.TotalSeconds;
        }

        /// <summary>
        /// Integer division truncates, so a first launch 10,000 seconds ago gives 10000 / 60 = 166
        /// minutes. This relies on OnCreate having written the key. An unwritten key would read as
        /// 0 and the count would start from the epoch.
        /// </summary>
        public int GetMinutesFromFirstStart()
        {
            int timestampDifference =  unix_timestamp() - PlayerPrefs.GetInt("FIRST_LAUNCH_TIMESTAMP");
            return timestampDifference/60;
        }

        /// <summary>
        /// Sends a Google Analytics event whose category is the ad kind, action the screen and
        /// label the minutes, then a Flurry event with screen, level and minutes. Minutes are read
        /// twice, so the two values can differ if a minute boundary passes between the calls.
        /// </summary>
        public void ShowVideoAds(string screenName)
        {
            LogEvent("ShowVideoAds", screenName, GetMinutesFromFirstStart().ToString());

            FlurryAnalyticsLogEventParams("ShowVideAds",new Dictionary<string, string>()
            {
                {"ScreenName", screenName},
                {"LevelName", currentLevel},
                {"Minutes From Start",GetMinutesFromFirstStart().ToString()}
            });
        }

        public void ShowInterstitialAds(string screenName)
        {
            LogEvent("ShowInterstitialAds", screenName, GetMinutesFromFirstStart().ToString());

            FlurryAnalyticsLogEventParams("ShowInterstitialAds",new Dictionary<string, string>()
            {
                {"ScreenName", screenName},
                {"LevelName", currentLevel},
                {"Minutes From Start",GetMinutesFromFirstStart().ToString()}
            });
        }

        /// <summary>
        /// Follows the same pattern as the other two ad methods, with ShowIncentivizedAds as the
        /// Google category and the Flurry event name.
        /// </summary>
        public void ShowIncentivizedAds(string screenName)
        {
            LogEvent("ShowIncentivizedAds", screenName, GetMinutesFromFirstStart().ToString());

            FlurryAnalyticsLogEventParams("ShowIncentivizedAds",new Dictionary<string, string>()
            {
                {"ScreenName", screenName},
                {"LevelName", currentLevel},
                {"Minutes From Start",GetMinutesFromFirstStart().ToString()}
            });
        }

        /// <summary>
        /// Tells AppsFlyer that a rewarded video was watched to the end, under the current level.
        /// </summary>
        public void TrackAppsFlyerAdsAttribution()
        {
            // Uses an AppsFlyer rich event so the level and minutes travel as event values. No
            // Flurry or Google event is sent here.
            AppsFlyer.trackRichEvent("RewardedVideoFinished", new Dictionary<string, string>()
            {
                {"LevelName", currentLevel},
                {"Minutes From Start", GetMinutesFromFirstStart().ToString()}
            });
        }

        /// <summary>
        /// Sends only a Google Analytics event, with the ad type as category and the status as
        /// action.
        /// </summary>
        public void TrackAdsStatus(string AdsType, string status)
        {
            LogEvent(AdsType, status, GetMinutesFromFirstStart().ToString());
        }

        /// <summary>
        /// Reports a Play status under the level's name to Flurry and to Facebook app events. While
        /// the shop or backpack scene controller is current, the method returns with nothing sent.
        /// </summary>
        public void StartLevel()
        {
            if(currentLevel == "BackpackSceneController")
                return;

            if(currentLevel == "ShopSceneController")
                return;

                FlurryAnalyticsLogEventParams(currentLevel, new Dictionary<string, string> {
                    {"GameStatus", "Play"}
                });

            Dictionary<string, object> facebookNumericValue = new Dictionary<string, object>();
            facebookNumericValue["GameStatus"] = "Play";

            // The second argument, the value to sum, is null, so Facebook gets only the event name
            // and its GameStatus parameter.
            Facebook.Unity.FB.LogAppEvent(currentLevel, null, facebookNumericValue);
        }

        /// <summary>
        /// Unlike the other level methods, this takes the level name as an argument, neither reads
        /// nor sets currentLevel, and skips no scene.
        /// </summary>
        public void EnterOnLevel(string levelName)
        {
            FlurryAnalyticsLogEventParams("EnterLevel",new Dictionary<string, string>()
            {
                {"LevelName", levelName},
                {"Minutes From Start",GetMinutesFromFirstStart().ToString()}
            });
        }

        /// <summary>
        /// This method and each status method down to BonusForLoose repeat the same two early
        /// returns, then send one Flurry event named after currentLevel with a single parameter.
        /// Only Flurry is reached.
        /// </summary>
        public void LevelFailed()
        {
            if(currentLevel == "BackpackSceneController")
                return;

            if(currentLevel == "ShopSceneController")
                return;

            FlurryAnalyticsLogEventParams(currentLevel, new Dictionary<string, string>() 
                { 
                    {"GameStatus", "Failed"}
                });
        }

        public void LevelComplete()
        {
            if(currentLevel == "BackpackSceneController")
                return;

            if(currentLevel == "ShopSceneController")
                return;

            FlurryAnalyticsLogEventParams(currentLevel, new Dictionary<string, string> {
                {"GameStatus", "Complete"}
            });
        }

        public void LevelUncomplete()
        {
            if(currentLevel == "BackpackSceneController")
                return;

            if(currentLevel == "ShopSceneController")
                return;

            FlurryAnalyticsLogEventParams(currentLevel, new Dictionary<string, string> {
                {"GameStatus", "UnComplete"}
            });
        }

        public void ExitFromLevel()
        {
            if(currentLevel == "BackpackSceneController")
                return;

            if(currentLevel == "ShopSceneController")
                return;

            FlurryAnalyticsLogEventParams(currentLevel, new Dictionary<string, string> {
                {"GameStatus", "Exit"}
            });
        }

        public void RestartLevel()
        {
            if(currentLevel == "BackpackSceneController")
                return;

            if(currentLevel == "ShopSceneController")
                return;

            FlurryAnalyticsLogEventParams(currentLevel, new Dictionary<string, string> {
                {"GameStatus", "Restart"}
            });
        }

        /// <summary>
        /// The count is sent as text, so a count of 3 becomes RespawnForMoney = "3".
        /// </summary>
        public void RespawnOnLevel(int respawnCount)
        {
            if(currentLevel == "BackpackSceneController")
                return;

            if(currentLevel == "ShopSceneController")
                return;

            FlurryAnalyticsLogEventParams(currentLevel, new Dictionary<string, string> {
                {"RespawnForMoney", respawnCount.ToString()}
            });
        }

        public void RespawnOnLevelForAds(int respawnCount)
        {
            if(currentLevel == "BackpackSceneController")
                return;

            if(currentLevel == "ShopSceneController")
                return;

            FlurryAnalyticsLogEventParams(currentLevel, new Dictionary<string, string> {
                {"RespawnForAds", respawnCount.ToString()}
            });
        }

        public void BonusForWin()
        {
            if(currentLevel == "BackpackSceneController")
                return;

            if(currentLevel == "ShopSceneController")
                return;

            FlurryAnalyticsLogEventParams(currentLevel, new Dictionary<string, string>() {
                {"Bonus", "Win"}
            });
        }
        public void BonusForLoose()
        {
            if(currentLevel == "BackpackSceneController")
                return;

            if(currentLevel == "ShopSceneController")
                return;

            FlurryAnalyticsLogEventParams(currentLevel, new Dictionary<string, string> {
                {"Bonus", "Loose"}
            });
        }
        /// <summary>
        /// Set when the duel's foe is a bot rather than another player.
        /// </summary>
        public bool multiplayerWithBot;

        /// <summary>
        /// Has no scene check, so the result is sent under whatever currentLevel holds, with
        /// withBot written as "True" or "False".
        /// </summary>
        public void MultiplayerLevelWon(bool withBot)
        {
            FlurryAnalyticsLogEventParams(currentLevel, new Dictionary<string, string> {
                {"GameStatus", "MultiplayerWon"},
                {"WithBot", withBot.ToString()}
            });
        }

        public void MultiplayerLevelLoose(bool withBot)
        {
            FlurryAnalyticsLogEventParams(currentLevel, new Dictionary<string, string> {
                {"GameStatus", "MultiplayerLoose"},
                {"WithBot", withBot.ToString()}
            });
        }

        /// <summary>
        /// LogInApp calls this when its category is BuyServerSuccess. The product id goes under the
        /// InApp key.
        /// </summary>
        public void InAppPurchased(string inAppID)
        {
            FlurryAnalyticsLogEventParams(currentLevel, new Dictionary<string, string>() { {
                "InApp",inAppID}
            });
        }
        /// <summary>
        /// The product id is the parameter key and the state is its value, so each product gets its
        /// own key in Flurry's data.
        /// </summary>
        public void TrackPurchase(string eventName, string inAppID, string state)
        {
            FlurryAnalyticsLogEventParams(eventName, new Dictionary<string, string>() { {
                inAppID, state}
            });
        }

		#region PUBLIC METHODS
		public static void InitAnalytics(){
		}

        /// <summary>
        /// Sends a Google Analytics exception hit. Errors count as non-fatal unless isFatal is
        /// passed as true.
        /// </summary>
        public static void LogException(string description, bool isFatal = false)
        {
            GoogleAnalytics.Client.SendExceptionHit(description, isFatal);
            Dictionary<string, string> exceptionParams = new Dictionary<string, string>();
            exceptionParams.Add("Desription", description);
            exceptionParams.Add("isFatal", isFatal.ToString());
        }

        /// <summary>
        /// Sends a Google Analytics screen view under the given name.
        /// </summary>
        public static void LogScene(string screenName)
        {
            GoogleAnalytics.Client.SendScreenHit(screenName);
            Dictionary<string, string> sceneLogParams = new Dictionary<string, string>();
            sceneLogParams.Add("sceneOpened", screenName);
        }

        /// <summary>
        /// Sends a Google Analytics event hit. The ad methods pass the minutes since first launch
        /// as the label and leave value at 0.
        /// </summary>
        public static void LogEvent(string category, string action,
            string label = "", int value = 0)
        {
            GoogleAnalytics.Client.SendEventHit(category, action, label, value);
            Dictionary<string, string> eventLogParams = new Dictionary<string, string>();
            eventLogParams.Add("action", action);
            eventLogParams.Add("label", label);
            eventLogParams.Add("value", value.ToString());
        }

        /// <summary>
        /// Every call sends a Google item hit and a Unity Analytics transaction. The AppsFlyer,
        /// Facebook and Flurry purchase events are sent only when category is exactly
        /// BuyServerSuccess, and the comparison is case-sensitive.
        /// </summary>
        public static void LogInApp(string transactionId, string name, string SKU,
            float price, int quantity = 1, string category = "", string currencyCode = "")
        {
            GoogleAnalytics.Client.SendItemHit(
                transactionId, name, SKU, price, quantity, category, currencyCode);
            
            Dictionary<string, string> InAppLogParams = new Dictionary<string, string>();
            InAppLogParams.Add("transactionId", transactionId);
            InAppLogParams.Add("productName", name);
            InAppLogParams.Add("productId", SKU);
            InAppLogParams.Add("price", price.ToString());
            InAppLogParams.Add("currencyCode", currencyCode);
            // Price is converted from float to decimal, and receipt and signature are passed as
            // null.
            UnityAnalyticsLogTransaction(SKU, (decimal) price, currencyCode, null, null);
            if (category == "BuyServerSuccess") {
                //AppsFlyer Analytics
                Dictionary<string, string> appsFlyerEventValue = new Dictionary<string, string>();
                // The price is formatted with its fractional part, so 4.99 is sent as "4.99".
                appsFlyerEventValue.Add(AFInAppEvents.REVENUE, price.ToString(System.Globalization.CultureInfo.InvariantCulture));
                appsFlyerEventValue.Add(AFInAppEvents.CONTENT_TYPE, "inApps");
                appsFlyerEventValue.Add(AFInAppEvents.CONTENT_ID, SKU);
                appsFlyerEventValue.Add(AFInAppEvents.CURRENCY, currencyCode);
                appsFlyerEventValue.Add(AFInAppEvents.QUANTITY, "1");
                
                Debug.Log("Send InApp Analytics To AppsFlyer");
                // The af_purchase event carries the revenue, product id, currency and content type
                // to AppsFlyer.
                AppsFlyer.trackRichEvent("af_purchase",appsFlyerEventValue);

                var json = JsonConvert.SerializeObject(appsFlyerEventValue);

                var facebookNumericValue = new Dictionary<string, object>();
                facebookNumericValue.Add("productId", SKU);

                // Facebook's purchase event takes price and currency directly, with the product id
                // as an extra parameter.
                Facebook.Unity.FB.LogPurchase(price,currencyCode,facebookNumericValue);

                // This method is static and has no instance of its own, so it goes through the
                // shared instance to log the Flurry InApp event under currentLevel.
                DonDestroyMonoSingleton<AnalyticsManager>.Instance.InAppPurchased(SKU);
            }
        }

        #endregion

        #region PRIVATE

        #region UNITYANALYTICS

        /// <summary>
        /// Copies the string values into an object dictionary because Unity's CustomEvent takes
        /// IDictionary&lt;string, object&gt;. The keys come from a dictionary, so Add never meets a
        /// duplicate.
        /// </summary>
        private static void UnityAnalyticsLogEventParams(string eventName, Dictionary<string, string> dict)
        {
            IDictionary<string, object> prms = new Dictionary<string, object>();
            foreach (KeyValuePair<string, string> kvp in dict)
            {
                prms.Add(kvp.Key, kvp.Value);
            }
            Analytics.CustomEvent(eventName, prms);
        }

        #endregion

        #region FLURRY
        /// <summary>
        /// A null dictionary sends a plain event with no parameters and ignores isTimed. Otherwise
        /// the parameters and isTimed go to Flurry together. Every Flurry event in this class
        /// passes through here.
        /// </summary>
        private static void FlurryAnalyticsLogEventParams(string eventName, Dictionary<string, string> dict, bool isTimed = false)
       {
           if (dict == null)
           {
               SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent(eventName);
               return;
           }
           SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEventWithParameters(eventName, dict, isTimed);
       }

        #endregion
        
        #region UNITYANALYTICS

        /// <summary>
        /// Forwards to Unity Analytics unchanged. LogInApp is the only caller shown and passes null
        /// receipt and signature.
        /// </summary>
        private static void UnityAnalyticsLogTransaction(string productId, decimal price,
                                            string currency, string receipt, string signature)
        {
            Analytics.Transaction(productId, price, currency, receipt, signature);
        }

        #endregion

        #endregion

        #region TinyDebuger commands

        /// <summary>
        /// The value is read from args[1], so fewer than two entries returns the usage text, and so
        /// does a value that is not a number. Any nonzero number stores 1 and zero stores 0. For
        /// example, "enableKochavaLogs 5" stores 1 and replies "enableKochavaLogs 5 Success".
        /// </summary>
        private object CMDEnableKochavaLogs(string[] args)
        {

            if(args==null || args.Length<=1)
            {
                return "Usage: \"enableKochavaLogs 1\" or \"enableKochavaLogs 0\"";
            }

            int result=0;

            if(Int32.TryParse(args[1], out result))
            {
                if(result!=0)
                {
                    PlayerPrefs.SetInt("kochavaLogs",1);
                }
                else
                {
                    PlayerPrefs.SetInt("kochavaLogs",0);
                }

                return "enableKochavaLogs "+result+" Success";
            }

            return "Usage: \"enableKochavaLogs 1\" or \"enableKochavaLogs 0\"";
        }

        #endregion
    }
}

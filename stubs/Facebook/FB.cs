// Stand-in for the Facebook SDK: FB, its access token and delegates. Login, dialogs and graph calls answer
// on the frame loop for the user that FacebookHost names; what the user picks or cancels in a dialog is
// what the host or a test gives. App events and purchases are recorded with the other analytics.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST
    }

    public class AccessToken
    {
        internal AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            Permissions = permissions.ToList();
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; internal set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// onHideUnity is never called in this stub, unlike the Facebook SDK, which calls it when
        /// its screens cover or uncover the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            PluginCallbacks.Post(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        // The app's activation is not counted here.
        public static void ActivateApp()
        {
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            List<string> asked = permissions.ToList();
            Answer(callback, () =>
            {
                if (FacebookHost.Cancels())
                {
                    return Cancelled();
                }
                // Every permission asked for is granted here, unlike the SDK, where the user can
                // decline some, so the token's permissions may be fewer than asked.
                AccessToken.CurrentAccessToken = new AccessToken(Guid.NewGuid().ToString("N"), FacebookHost.UserId, asked);
                return new Result { RawResult = "{\"user_id\":\"" + FacebookHost.UserId + "\"}" };
            });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Answer(callback, () =>
            {
                if (FacebookHost.Cancels())
                {
                    return Cancelled();
                }
                // The to list is ignored here, unlike the SDK, which offers those friends as
                // recipients. The recipients always come from FacebookHost.Recipients.
                List<string> picked = FacebookHost._recipients.ToList();
                FacebookHost._requests.Add(message);
                return new Result { To = picked, RawResult = "{\"to\":[" + string.Join(",", picked.Select(p => "\"" + p + "\"")) + "]}" };
            });
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Share(contentURL, callback);
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            Share(link, callback);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, WWWForm formData = null)
        {
            Answer(callback, () =>
            {
                if (!IsLoggedIn)
                {
                    return new Result { Error = "An active access token must be used", RawResult = string.Empty };
                }
                if (method == HttpMethod.GET && query == "me/likes")
                {
                    return new Result { RawResult = "{\"data\":[" + string.Join(",", FacebookHost._likes.Select(l => "{\"name\":\"" + l + "\"}")) + "]}" };
                }
                if (method == HttpMethod.POST)
                {
                    FacebookHost._posts.Add(query);
                    return new Result { RawResult = "{\"id\":\"" + Guid.NewGuid().ToString("N") + "\"}" };
                }
                return new Result { RawResult = "{\"data\":[]}" };
            });
        }

        // No app link opened the game here.
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            Answer(callback, () => new Result { RawResult = "{}" });
        }

        /// <summary>
        /// valueToSum is dropped in this stub, unlike the SDK, which sends it with the event.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            AnalyticsHost.Record("Facebook", logEvent, parameters);
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Dictionary<string, object> values = new Dictionary<string, object>(parameters ?? new Dictionary<string, object>());
            values["amount"] = logPurchase;
            values["currency"] = currency;
            AnalyticsHost.Record("Facebook", "purchase", values);
        }

        public static class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                Answer(callback, () => new Result { RawResult = "{}" });
            }
        }

        private static void Share(Uri link, FacebookDelegate<IShareResult> callback)
        {
            Answer(callback, () =>
            {
                if (FacebookHost.Cancels())
                {
                    return Cancelled();
                }
                string postId = Guid.NewGuid().ToString("N");
                FacebookHost._posts.Add(link == null ? string.Empty : link.ToString());
                return new Result { PostId = postId, RawResult = "{\"postId\":\"" + postId + "\"}" };
            });
        }

        private static Result Cancelled()
        {
            return new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" };
        }

        private static void Answer<T>(FacebookDelegate<T> callback, Func<Result> answer) where T : IResult
        {
            PluginCallbacks.Post(() =>
            {
                Result result = IsInitialized ? answer() : new Result { Error = "Facebook is not initialized", RawResult = string.Empty };
                if (callback != null)
                {
                    callback((T)(IResult)result);
                }
            });
        }
    }
}

// Stand-in for the PlayFab SDK: the client API, settings, errors and the Android push plugin. Every call is
// answered on the frame loop from what PlayFabHost holds; calls other than sign-in need a signed-in player.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public delegate void ErrorCallback(PlayFabError error);

    public enum PlayFabErrorCode
    {
        InvalidParams,
        InvalidUsername,
        InvalidUsernameOrPassword,
        AccountNotFound,
        AccountBanned,
        NotAuthenticated,
        StoreNotFound,
        InvalidReceipt
    }

    public class PlayFabError
    {
        public int HttpCode;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;
    }

    public static class PlayFabSettings
    {
        public static string TitleId;
    }

    public static class PlayFabClientAPI
    {
        public static bool IsClientLoggedIn()
        {
            return PlayFabHost._player != null;
        }

        public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request, Action<LoginResult> resultCallback, ErrorCallback errorCallback, object customData = null)
        {
            // Neither request.TitleId nor PlayFabSettings.TitleId is checked here, whereas the SDK
            // refuses the call when no title id is set.
            Answer(request, false, resultCallback, errorCallback, () => PlayFabHost.SignIn(request.AccessToken, request.CreateAccount == true));
        }

        public static void LoginWithGameCenter(LoginWithGameCenterRequest request, Action<LoginResult> resultCallback, ErrorCallback errorCallback, object customData = null)
        {
            Answer(request, false, resultCallback, errorCallback, () => PlayFabHost.SignIn("GameCenter:" + request.PlayerId, request.CreateAccount == true));
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, ErrorCallback errorCallback, object customData = null)
        {
            Answer(request, true, resultCallback, errorCallback, () => new GetAccountInfoResult
            {
                AccountInfo = new UserAccountInfo
                {
                    Created = PlayFabHost._player.Created,
                    TitleInfo = new UserTitleInfo { DisplayName = PlayFabHost._player.DisplayName }
                }
            });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, ErrorCallback errorCallback, object customData = null)
        {
            Answer(request, true, resultCallback, errorCallback, () =>
            {
                // Any name is accepted, null included; PlayFab rejects display names shorter than
                // 3 or longer than 25 characters.
                PlayFabHost._player.DisplayName = request.DisplayName;
                return new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName };
            });
        }

        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, ErrorCallback errorCallback, object customData = null)
        {
            Answer(request, true, resultCallback, errorCallback, () =>
            {
                PlayFabHost._player.FacebookToken = request.AccessToken;
                return new LinkFacebookAccountResult();
            });
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, ErrorCallback errorCallback, object customData = null)
        {
            Answer(request, true, resultCallback, errorCallback, () => new GetTitleDataResult
            {
                Data = new Dictionary<string, string>(PlayFabHost._titleData)
            });
        }

        public static void GetTitleNews(GetTitleNewsRequest request, Action<GetTitleNewsResult> resultCallback, ErrorCallback errorCallback, object customData = null)
        {
            Answer(request, true, resultCallback, errorCallback, () => new GetTitleNewsResult
            {
                News = PlayFabHost._news.Take(request.Count ?? 10).ToList()
            });
        }

        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, ErrorCallback errorCallback, object customData = null)
        {
            Answer(request, true, resultCallback, errorCallback, () =>
            {
                List<CatalogItem> items;
                PlayFabHost._catalogs.TryGetValue(request.CatalogVersion ?? string.Empty, out items);
                return new GetCatalogItemsResult { Catalog = new List<CatalogItem>(items ?? new List<CatalogItem>()) };
            });
        }

        public static void GetStoreItems(GetStoreItemsRequest request, Action<GetStoreItemsResult> resultCallback, ErrorCallback errorCallback, object customData = null)
        {
            Answer(request, true, resultCallback, errorCallback, () =>
            {
                List<StoreItem> items;
                if (!PlayFabHost._stores.TryGetValue(request.CatalogVersion + "/" + request.StoreId, out items))
                {
                    return PlayFabHost.Error(400, PlayFabErrorCode.StoreNotFound, "Store not found: " + request.StoreId);
                }
                return new GetStoreItemsResult { Store = new List<StoreItem>(items) };
            });
        }

        public static void ValidateIOSReceipt(ValidateIOSReceiptRequest request, Action<ValidateIOSReceiptResult> resultCallback, ErrorCallback errorCallback, object customData = null)
        {
            // The receipt, currency and price go unread: every receipt passes or fails on the one
            // flag, and no items are granted, unlike PlayFab, which checks the receipt with Apple
            // and grants what was bought.
            Answer(request, true, resultCallback, errorCallback, () => PlayFabHost._receiptsValid
                ? (object)new ValidateIOSReceiptResult()
                : PlayFabHost.Error(400, PlayFabErrorCode.InvalidReceipt, "Receipt is not valid"));
        }

        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, ErrorCallback errorCallback, object customData = null)
        {
            // As with iOS, the receipt and signature are not checked with Google Play, and nothing
            // is granted.
            Answer(request, true, resultCallback, errorCallback, () => PlayFabHost._receiptsValid
                ? (object)new ValidateGooglePlayPurchaseResult()
                : PlayFabHost.Error(400, PlayFabErrorCode.InvalidReceipt, "Receipt is not valid"));
        }

        public static void AndroidDevicePushNotificationRegistration(AndroidDevicePushNotificationRegistrationRequest request, Action<AndroidDevicePushNotificationRegistrationResult> resultCallback, ErrorCallback errorCallback, object customData = null)
        {
            // The device token is not kept; PlayFab registers it so push notifications can reach
            // the player.
            Answer(request, true, resultCallback, errorCallback, () => new AndroidDevicePushNotificationRegistrationResult());
        }

        // The request is kept; the service's answer (a result, or a PlayFabError) comes on the frame loop.
        private static void Answer<TResult>(object request, bool needsPlayer, Action<TResult> resultCallback, ErrorCallback errorCallback, Func<object> serve)
        {
            PlayFabHost._requests.Add(request);
            PluginCallbacks.Post(() =>
            {
                object answer = needsPlayer && !IsClientLoggedIn()
                    ? PlayFabHost.Error(401, PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method")
                    : serve();
                PlayFabError error = answer as PlayFabError;
                if (error != null)
                {
                    if (errorCallback != null)
                    {
                        errorCallback(error);
                    }
                }
                else if (resultCallback != null)
                {
                    resultCallback((TResult)answer);
                }
            });
        }
    }

    public static class PlayFabAndroidPlugin
    {
        // The device's push service is ready as soon as the plugin starts.
        public static void Init(string senderId)
        {
            PluginCallbacks.Post(() =>
            {
                if (PlayFabGoogleCloudMessaging._RegistrationReadyCallback != null)
                {
                    PlayFabGoogleCloudMessaging._RegistrationReadyCallback(true);
                }
            });
        }
    }

    public static class PlayFabGoogleCloudMessaging
    {
        public static Action<bool> _RegistrationReadyCallback;
        public static Action<string, string> _RegistrationCallback;

        // This device's push token, made once for the process.
        private static readonly string _token = "push-" + Guid.NewGuid().ToString("N");

        public static void GetToken()
        {
            PluginCallbacks.Post(() =>
            {
                if (_RegistrationCallback != null)
                {
                    _RegistrationCallback(_token, null);
                }
            });
        }
    }
}

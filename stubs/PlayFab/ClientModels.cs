// Stand-in for the PlayFab SDK: the client API's requests and results, with the fields the game reads and sets.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithGoogleAccountRequest
    {
        public string TitleId;
        public string AccessToken;
        public bool? CreateAccount;
    }

    public class LoginWithGameCenterRequest
    {
        public string TitleId;
        public string PlayerId;
        public bool? CreateAccount;
    }

    public class LoginResult
    {
        /// <summary>
        /// The SDK's LoginResult also carries PlayFabId and NewlyCreated; here only the session
        /// ticket exists.
        /// </summary>
        public string SessionTicket;
    }

    /// <summary>
    /// Empty here, so the stub answers only for the signed-in player; the SDK's request can name
    /// another account by PlayFabId, Username or Email.
    /// </summary>
    public class GetAccountInfoRequest
    {
    }

    public class GetAccountInfoResult
    {
        public UserAccountInfo AccountInfo;
    }

    public class UserAccountInfo
    {
        public DateTime Created;
        public UserTitleInfo TitleInfo;
    }

    public class UserTitleInfo
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class LinkFacebookAccountRequest
    {
        public string AccessToken;
    }

    public class LinkFacebookAccountResult
    {
    }

    public class GetTitleDataRequest
    {
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }

    public class GetTitleNewsRequest
    {
        public int? Count;
    }

    public class GetTitleNewsResult
    {
        public List<TitleNewsItem> News;
    }

    public class TitleNewsItem
    {
        public DateTime Timestamp;
        public string NewsId;
        public string Title;
        public string Body;
    }

    public class GetCatalogItemsRequest
    {
        public string CatalogVersion;
    }

    public class GetCatalogItemsResult
    {
        public List<CatalogItem> Catalog;
    }

    public class CatalogItem
    {
        public string ItemId;
    }

    public class GetStoreItemsRequest
    {
        public string CatalogVersion;
        public string StoreId;
    }

    public class GetStoreItemsResult
    {
        public List<StoreItem> Store;
    }

    public class StoreItem
    {
        public string ItemId;
        public Dictionary<string, uint> VirtualCurrencyPrices;
    }

    public class ValidateIOSReceiptRequest
    {
        public string ReceiptData;
        public string CurrencyCode;
        public int PurchasePrice;
    }

    public class ValidateIOSReceiptResult
    {
    }

    public class ValidateGooglePlayPurchaseRequest
    {
        public string ReceiptJson;
        public string Signature;
        public string CurrencyCode;
        public uint? PurchasePrice;
    }

    public class ValidateGooglePlayPurchaseResult
    {
    }

    public class AndroidDevicePushNotificationRegistrationRequest
    {
        public string DeviceToken;
    }

    public class AndroidDevicePushNotificationRegistrationResult
    {
    }
}

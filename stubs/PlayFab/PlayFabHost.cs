// Stand-in for the PlayFab SDK: the host's part. What the title holds (title data, news, catalogs, stores)
// is what the host or a test gives, empty by default; the players' accounts and every request the game
// sends are kept in memory and can be read back. Receipts are not valid unless a test says so.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabHost
    {
        internal sealed class Account
        {
            // The Google token, or "GameCenter:" and the Game Center player id, that the account signs in with.
            public string SignInId;
            public string FacebookToken;
            public string DisplayName;
            public DateTime Created;
        }

        private static readonly List<Account> _accounts = new List<Account>();
        internal static readonly List<object> _requests = new List<object>();
        internal static readonly Dictionary<string, string> _titleData = new Dictionary<string, string>();
        internal static readonly List<TitleNewsItem> _news = new List<TitleNewsItem>();
        internal static readonly Dictionary<string, List<CatalogItem>> _catalogs = new Dictionary<string, List<CatalogItem>>();
        internal static readonly Dictionary<string, List<StoreItem>> _stores = new Dictionary<string, List<StoreItem>>();
        internal static Account _player;
        internal static bool _receiptsValid;
        private static PlayFabErrorCode? _signInError;

        [ModuleInitializer]
        internal static void ForgetOnRestart()
        {
            Engine.LibraryReset += Reset;
        }

        public static IDictionary<string, string> TitleData
        {
            get { return _titleData; }
        }

        public static IReadOnlyList<object> Requests
        {
            get { return _requests; }
        }

        // The display name of the signed-in player, as the game last set it.
        public static string DisplayName
        {
            get { return _player == null ? null : _player.DisplayName; }
        }

        public static void SetCatalog(string catalogVersion, params CatalogItem[] items)
        {
            _catalogs[catalogVersion] = new List<CatalogItem>(items);
        }

        public static void SetStore(string catalogVersion, string storeId, params StoreItem[] items)
        {
            _stores[catalogVersion + "/" + storeId] = new List<StoreItem>(items);
        }

        // Every sign-in from now on fails with this error (null: sign-in works again).
        public static void FailSignIn(PlayFabErrorCode? error)
        {
            _signInError = error;
        }

        internal static object SignIn(string signInId, bool createAccount)
        {
            if (_signInError.HasValue)
            {
                return Error(400, _signInError.Value, "Sign-in refused: " + _signInError.Value);
            }
            Account account = _accounts.Find(a => a.SignInId == signInId);
            if (account == null)
            {
                if (!createAccount)
                {
                    return Error(400, PlayFabErrorCode.AccountNotFound, "User not found");
                }
                account = new Account { SignInId = signInId, Created = DateTime.UtcNow };
                _accounts.Add(account);
            }
            _player = account;
            return new LoginResult { SessionTicket = Guid.NewGuid().ToString("N") };
        }

        internal static PlayFabError Error(int httpCode, PlayFabErrorCode code, string message)
        {
            return new PlayFabError { HttpCode = httpCode, Error = code, ErrorMessage = message };
        }

        internal static void Reset()
        {
            _accounts.Clear();
            _requests.Clear();
            _titleData.Clear();
            _news.Clear();
            _catalogs.Clear();
            _stores.Clear();
            _player = null;
            _receiptsValid = false;
            _signInError = null;
            PlayFabSettings.TitleId = null;
            PlayFabGoogleCloudMessaging._RegistrationReadyCallback = null;
            PlayFabGoogleCloudMessaging._RegistrationCallback = null;
        }
    }
}

/*
 * Tests the PlayFab sign-in and calls made at game start. PlayGamesHost supplies a local Google
 * player, and PlayFabHost records the requests and serves title data, catalog and store. StartGame
 * creates the analytics manager, which brings up PlayFab, then runs ten frames. The tests check
 * the login request, the retry on error, title data, the shop's push registration and store
 * prices.
 */
using System.Collections.Generic;
using System.Linq;
using CytaVan.Core;
using CytaVan.Core.PlayFab;
using CytaVan.Plugins;
using GooglePlayGames;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.UI;
using Mivezo.Scene.Game;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PlayFabTests
{
    // The game's start: the first scene makes the analytics, which make PlayFab, which signs in.
    private static void StartGame()
    {
        // The local player's id, name and email.
        PlayGamesHost.SetLocalPlayer("g-ann", "Ann", "ann@localhost");
        AnalyticsManager analytics = DonDestroyMonoSingleton<AnalyticsManager>.Instance;
        Online.Frames(10);
    }

    [Fact]
    public void AtStart_SignsInWithTheGoogleAccount_ReadsTitleDataAndAccount_SetsTheDisplayName()
    {
        Online.Start();
        PlayFabHost.TitleData["motd"] = "Welcome back";
        StartGame();

        Assert.True(DonDestroyMonoSingleton<PlayFabManager>.Instance.IsClientAuthenticated());
        Assert.Equal("Ann", PlayFabHost.DisplayName);
        Assert.Contains(PlayFabHost.Requests, r => r is GetAccountInfoRequest);

        List<string> log = new List<string>();
        // Log messages are recorded only around the title data call, to find the "motd" line it
        // writes.
        Application.LogCallback record = (message, stack, type) => log.Add(message);
        Application.logMessageReceived += record;
        Object.FindObjectOfType<PlayFabLogin>().ClientGetTitleData();
        Online.Frames(1);
        Application.logMessageReceived -= record;
        Assert.Contains("motd: Welcome back", log);
    }

    [Fact]
    public void OnceLevel2_4IsCompleted_OpeningTheShopRegistersTheDevicesPushToken()
    {
        Online.Start();
        AppController.Instance.Load();
        StartGame();
        // No push registration yet, because level 2-4 is not completed.
        GameObject shop = ShopObjects.Store().gameObject;
        Online.Frames(2);
        Assert.Empty(PlayFabHost.Requests.OfType<AndroidDevicePushNotificationRegistrationRequest>());

        AppController.Instance.Model.GetLevelItem(typeof(QuietLawn_2_4)).Status = LevelStatus.Completed;
        // Reactivating the shop after completing the level makes it check again, and exactly one
        // registration follows.
        shop.SetActive(false);
        shop.SetActive(true);
        Online.Frames(2);
        AndroidDevicePushNotificationRegistrationRequest request = Assert.Single(PlayFabHost.Requests.OfType<AndroidDevicePushNotificationRegistrationRequest>());
        Assert.False(string.IsNullOrEmpty(request.DeviceToken));
    }

    [Fact]
    public void ASignInError_IsRetriedOnceWithANewAccount_ThenLeftAlone()
    {
        Online.Start();
        // The first sign-in asks with CreateAccount false and the retry with true. There is no
        // third try even after 20 more frames.
        PlayFabHost.FailSignIn(PlayFabErrorCode.AccountBanned);
        StartGame();
        Online.Frames(20);

        bool?[] attempts = PlayFabHost.Requests.OfType<LoginWithGoogleAccountRequest>().Select(r => r.CreateAccount).ToArray();
        Assert.Equal(new bool?[] { false, true }, attempts);
        Assert.False(PlayFabClientAPI.IsClientLoggedIn());
        Assert.Null(PlayFabHost.DisplayName);
    }

    [Fact]
    public void TheStoreGiven_ReachesTheShopPrices()
    {
        Online.Start();
        // The catalog is named after the app version, and its store is "Main_Android".
        string catalog = "Mivezo_v" + AppConfiguration.Version;
        PlayFabHost.SetCatalog(catalog, new CatalogItem { ItemId = "gold_pack" }, new CatalogItem { ItemId = "gems_pack" });
        PlayFabHost.SetStore(catalog, "Main_Android",
            new StoreItem { ItemId = "gold_pack", VirtualCurrencyPrices = new Dictionary<string, uint> { { "GO", 500 }, { "GE", 5 }, { "SF", 1 } } },
            new StoreItem { ItemId = "gems_pack", VirtualCurrencyPrices = new Dictionary<string, uint> { { "GE", 20 }, { "BS", 1 } } });
        StartGame();

        Dictionary<string, ItemDesc> prices = DonDestroyMonoSingleton<PlayFabManager>.Instance.PlayFabStore.GoldForItems;
        // GO gives the gold price, GE the gem price, and SF sets isSale to 1. gems_pack has no GO,
        // so its gold price is -1, and BS sets isBestSeller to 1.
        Assert.Equal(500, prices["gold_pack"].goldPrice);
        Assert.Equal(5, prices["gold_pack"].gemPrice);
        Assert.Equal(1, prices["gold_pack"].isSale);
        Assert.Equal(-1, prices["gems_pack"].goldPrice);
        Assert.Equal(20, prices["gems_pack"].gemPrice);
        Assert.Equal(1, prices["gems_pack"].isBestSeller);
    }

    [Fact]
    public void OnAnIPhone_SignsInWithTheGameCenterPlayer()
    {
        Online.Start();
        // Overrides the Android platform Start set, so the sign-in uses Game Center.
        EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
        StartGame();

        Assert.Contains(PlayFabHost.Requests, r => r is LoginWithGameCenterRequest);
        Assert.True(PlayFabClientAPI.IsClientLoggedIn());
    }
}

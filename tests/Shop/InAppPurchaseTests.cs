using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.Core.PlayFab;
using CytaVan.InAppPurchases;
using CytaVan.Plugins;
using Mivezo.App;
using Mivezo.Domain.Shops;
using Mivezo.InAppPurchases;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class InAppPurchaseTests
{
    private const string GoldPack = "com.cytavan.mivezo.gold_1";

    // The app with its purchase context connected to the store, the store's prices and the game
    // store's amounts for the gold pack, and the receipt checker listening.
    private static AppModel StartStore(List<string> log)
    {
        AppModel model = ShopObjects.StartApp();
        Application.logMessageReceived += (message, stack, type) => log.Add(message);
        BillingHost.SetPrice(GoldPack, 0.99f, "USD", "$0.99");
        DonDestroyMonoSingleton<AnalyticsManager>.Instance.ToString();
        MivezoPurchaseContext context = DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance;
        context.UpdateGoldsFromPlayFab(new Dictionary<string, ItemDesc>
        {
            { GoldPack, new ItemDesc { goldPrice = 1000, gemPrice = 0 } }
        });
        EngineHost.RunFrames(3, 0.1f);
        return model;
    }

    [Fact]
    public void BuyingWithMoneyUnpaidGrantsNothing_PaidGrantsTheRewardOnce()
    {
        List<string> log = new List<string>();
        AppModel model = StartStore(log);
        MivezoPurchaseContext context = DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance;
        int gold = model.Wallet.Gold;
        int successes = 0;
        Assert.Equal("$0.99", context.GetFormattedPrice(GoldPack));

        context.PurchaseProduct(GoldPack, () => successes++);
        EngineHost.RunFrames(5, 0.1f);
        Assert.Equal(gold, model.Wallet.Gold);
        Assert.Equal(0, successes);
        Assert.False(context.IsPurchasing());

        BillingHost.PayPurchases(true);
        AppsFlyer.ReceiptsValid = true;
        context.PurchaseProduct(GoldPack, () => successes++);
        EngineHost.RunFrames(5, 0.1f);
        Assert.Equal(gold + 1000, model.Wallet.Gold);
        Assert.Equal(1, successes);

        EngineHost.RunFrames(10, 0.1f);
        Assert.Equal(gold + 1000, model.Wallet.Gold);
        Assert.Empty(BillingHost.OwnedPurchases);
    }

    [Fact]
    public void APaidPurchaseWhoseReceiptIsNotValidGrantsNothing()
    {
        List<string> log = new List<string>();
        AppModel model = StartStore(log);
        MivezoPurchaseContext context = DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance;
        int gold = model.Wallet.Gold;
        BillingHost.PayPurchases(true);

        context.PurchaseProduct(GoldPack);
        EngineHost.RunFrames(5, 0.1f);

        Assert.Equal(gold, model.Wallet.Gold);
        Assert.False(context.IsPurchasing());
    }

    [Fact]
    public void ARestoreWithNothingPaidGrantsNothingAndSaysSo()
    {
        List<string> log = new List<string>();
        AppModel model = StartStore(log);
        MivezoPurchaseContext context = DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance;
        AppsFlyer.ReceiptsValid = true;
        int gold = model.Wallet.Gold;

        context.RestorePurchases();
        EngineHost.RunFrames(5, 0.1f);

        Assert.Equal(gold, model.Wallet.Gold);
        Assert.Equal(1, model.ShopModel.AvailableMultiplier);
        Assert.Contains(log, line => line.Contains("Unable to restore any purchases"));
    }

    [Fact]
    public void TheSubscriptionBoughtWithMoneyTurnsTheMultiplierOn()
    {
        List<string> log = new List<string>();
        AppModel model = StartStore(log);
        MivezoPurchaseContext context = DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance;
        SubscriptionManager.Instance.Init();
        BillingHost.PayPurchases(true);
        AppsFlyer.ReceiptsValid = true;

        context.PurchaseProduct(InApps.MULTIPLIER_SUBSCRIPTION);
        EngineHost.RunFrames(5, 0.1f);

        Assert.Equal(2, model.ShopModel.AvailableMultiplier);
        Assert.Equal(SubscriptionItemState.ACTIVATE, SubscriptionManager.Instance.Subscriptions[InApps.MULTIPLIER_SUBSCRIPTION].State);
        Assert.Single(BillingHost.OwnedPurchases);
    }
}

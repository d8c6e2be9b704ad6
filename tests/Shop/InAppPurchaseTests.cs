/*
 * Checks in-app purchases end to end. StartStore sets store prices through BillingHost, hands the
 * purchase context the gold and gem amounts per pack, and collects log messages. Whether a
 * purchase gets paid is switched with BillingHost.PayPurchases, and whether its receipt passes is
 * switched with AppsFlyer.ReceiptsValid. Each test turns on only what its case needs before
 * clicking a card or calling the context. The multiplier test quits and starts again on the same
 * data folder to check that the subscription stays on.
 */
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.Core.PlayFab;
using CytaVan.InAppPurchases;
using Mivezo.App;
using Mivezo.Domain.Shops;
using Mivezo.InAppPurchases;
using Mivezo.UI.Shops;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class InAppPurchaseTests
{
    /// <summary>
    /// These product ids are the keys both for the store prices and for the amounts handed to the
    /// purchase context, so the cards find both.
    /// </summary>
    private const string GoldPack = "com.cytavan.mivezo.gold_1";
    private const string GemsPack = "com.cytavan.mivezo.gems_1";

    // The app (on a fresh data folder unless one is given) with its purchase context connected to
    // the store, the store's prices and the game store's amounts for the first gold and gem packs,
    // and the receipt checker listening.
    private static AppModel StartStore(List<string> log, string data = null)
    {
        AppModel model = ShopObjects.StartApp(data);
        // Every log message is kept so a test can look for the context's own messages.
        Application.logMessageReceived += (message, stack, type) => log.Add(message);
        BillingHost.SetPrice(GoldPack, 0.99f, "USD", "$0.99");
        BillingHost.SetPrice(GemsPack, 1.99f, "USD", "$1.99");
        BillingHost.SetPrice(InApps.MULTIPLIER_SUBSCRIPTION, 4.99f, "USD", "$4.99");
        // The gold pack grants 1000 gold; the gems pack is shown with its gem amount, 50.
        DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.UpdateGoldsFromPlayFab(new Dictionary<string, ItemDesc>
        {
            { GoldPack, new ItemDesc { goldPrice = 1000, gemPrice = 0 } },
            { GemsPack, new ItemDesc { goldPrice = -1, gemPrice = 50 } }
        });
        // Frames let the cards pick up the prices and amounts.
        EngineHost.RunFrames(3, 0.1f);
        return model;
    }

    private static string Text(Component card, string label)
    {
        return Scene.Get<TextMesh>(card, label).text;
    }

    [Fact]
    public void AStoreRowShowsItsPacks_AndACardBuysItsPackOnlyWhenPaid_Once()
    {
        List<string> log = new List<string>();
        AppModel model = StartStore(log);
        InAppItemController gold = ShopObjects.InAppLine(InAppPurchase.InAppCategory.Coins, 4)[0];
        InAppItemController gems = ShopObjects.InAppLine(InAppPurchase.InAppCategory.Gems, 3)[0];
        int coins = model.Wallet.Gold;
        Assert.Equal("$0.99 1000", Text(gold, "_price") + " " + Text(gold, "_amount"));
        Assert.Equal("$1.99 50", Text(gems, "_price") + " " + Text(gems, "_amount"));

        // Not paid yet: the click must leave the wallet as it was, and the context must not stay
        // stuck purchasing.
        Scene.Get<tk2dButton>(gold, "_buyButton").SimulateClick();
        EngineHost.RunFrames(5, 0.1f);
        Assert.Equal(coins, model.Wallet.Gold);
        Assert.False(DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.IsPurchasing());

        // Paid and with a valid receipt, the same click grants the 1000 gold, and no purchase is
        // left owned afterwards.
        BillingHost.PayPurchases(true);
        AppsFlyer.ReceiptsValid = true;
        Scene.Get<tk2dButton>(gold, "_buyButton").SimulateClick();
        EngineHost.RunFrames(15, 0.1f);
        Assert.Equal(coins + 1000, model.Wallet.Gold);
        Assert.Empty(BillingHost.OwnedPurchases);
    }

    [Fact]
    public void APaidPurchaseWhoseReceiptIsNotValidGrantsNothing()
    {
        List<string> log = new List<string>();
        AppModel model = StartStore(log);
        MivezoPurchaseContext context = DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance;
        int gold = model.Wallet.Gold;
        // The purchase is paid, but receipts are not marked valid here, so the grant is expected
        // to be refused.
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

        // A restore with nothing paid leaves the multiplier at 1 and logs a message saying nothing
        // could be restored.
        context.RestorePurchases();
        EngineHost.RunFrames(5, 0.1f);

        Assert.Equal(gold, model.Wallet.Gold);
        Assert.Equal(1, model.ShopModel.AvailableMultiplier);
        Assert.Contains(log, line => line.Contains("Unable to restore any purchases"));
    }

    [Fact]
    public void TheMultiplierCardBuysItOnlyWhenPaid_AndAtTheNextStartItIsStillOn()
    {
        List<string> log = new List<string>();
        AppModel model = StartStore(log);
        SubscriptionItemView card = ShopObjects.SubscriptionCard();
        GameObject button = Scene.Get<GameObject>(card, "_button");
        Assert.Equal("$4.99", Text(card, "_buttonAvailableText"));

        // Unpaid, the multiplier stays at 1; paid with a valid receipt it becomes 2 and the buy
        // part hides.
        button.GetComponent<tk2dButton>().SimulateClick();
        EngineHost.RunFrames(5, 0.1f);
        Assert.Equal(1, model.ShopModel.AvailableMultiplier);

        BillingHost.PayPurchases(true);
        AppsFlyer.ReceiptsValid = true;
        button.GetComponent<tk2dButton>().SimulateClick();
        EngineHost.RunFrames(5, 0.1f);
        Assert.Equal(2, model.ShopModel.AvailableMultiplier);
        Assert.False(Scene.Get<GameObject>(card, "_buttonBuy").activeSelf);

        // The app closed and started again on its data.
        string data = Application.persistentDataPath;
        EngineHost.Quit();
        model = StartStore(log, data);
        card = ShopObjects.SubscriptionCard();
        Assert.Equal(2, model.ShopModel.AvailableMultiplier);
        Assert.Equal(SubscriptionItemState.ACTIVATE, SubscriptionManager.Instance.Subscriptions[InApps.MULTIPLIER_SUBSCRIPTION].State);
        Assert.False(Scene.Get<GameObject>(card, "_buttonBuy").activeSelf);
        Assert.True(Scene.Get<GameObject>(card, "_acquired").activeSelf);
    }
}

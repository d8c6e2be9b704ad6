/*
 * Tests gold subscriptions. SubscriptionControllerGold pays the item's gold into the wallet at
 * purchase and as periods pass by the wall clock. On Init, it pays out missed periods from a
 * record kept in PlayerPrefs, then clears that record. Times are whole-second timestamps from
 * WWWUtils, and the PlayerPrefs keys are the controller's mask constants joined with the
 * subscription id.
 */
using System;
using System.Threading;
using CytaVan.Utils;
using Mivezo.App;
using Mivezo.Domain.Shops;
using Mivezo.InAppPurchases;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SubscriptionTests
{
    private static int Now()
    {
        // The timestamp is cast to int to match the int values the tests pass and store in
        // PlayerPrefs.
        return (int)WWWUtils.ConvertToTimestamp(DateTime.Now);
    }

    // Runs frames while the wall clock moves on, as the gold payouts are timed by the clock.
    private static void Wait(double seconds)
    {
        // Each pass sleeps 50 ms and runs one frame with a matching 0.05 s step, so the
        // controller's updates see the real clock move.
        DateTime until = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < until)
        {
            Thread.Sleep(50);
            EngineHost.RunFrames(1, 0.05f);
        }
    }

    [Fact]
    public void AGoldSubscriptionPaysEachPeriodUntilItsEnd_ThenStops()
    {
        AppModel model = ShopObjects.StartApp();
        int gold = model.Wallet.Gold;
        SubscriptionItemGold item = new SubscriptionItemGold("gold_title", "gold", "gold_desc", 100, "gold_sub", 2);
        SubscriptionControllerGold controller = new SubscriptionControllerGold();
        // Both tests set the item on the controller before calling Init.
        controller.SetSubsciptionItem(item);
        controller.Init();

        // Two payouts over two seconds, and one at the purchase.
        controller.OnSubscriptionPurchased(Now() + 2);
        // The purchase pays 100 at once and marks the item ACTIVATE.
        Assert.Equal(gold + 100, model.Wallet.Gold);
        Assert.Equal(SubscriptionItemState.ACTIVATE, item.State);

        // After 2.6 s the end time has passed: 300 gold has been paid in total and the item is
        // AVAILABLE again.
        Wait(2.6);
        Assert.Equal(gold + 300, model.Wallet.Gold);
        Assert.Equal(SubscriptionItemState.AVAILABLE, item.State);

        // A further 1.2 s adds nothing.
        Wait(1.2);
        Assert.Equal(gold + 300, model.Wallet.Gold);
    }

    [Fact]
    public void PayoutsMissedWhileClosedArePaidOnce_NoMoreThanTheSubscriptionHolds()
    {
        AppModel model = ShopObjects.StartApp();
        int gold = model.Wallet.Gold;
        SubscriptionItemGold item = new SubscriptionItemGold("gold_title", "gold", "gold_desc", 100, "gold_sub", 3);

        // Bought 5 days ago for 3 days, one payout made before the app was closed.
        PlayerPrefs.SetString(SubscriptionController.SUBSCRIPTION_NAME_MASK + "gold_sub", "gold_sub");
        // The start time is five days back, and the period and duration keys below record three
        // days and three payouts.
        PlayerPrefs.SetInt(SubscriptionController.SUBSCRIPTION_STARTDATE_MASK + "gold_sub", Now() - 5 * 86400);
        PlayerPrefs.SetInt(SubscriptionController.SUBSCRIPTION_PERIOD_MASK + "gold_sub", 3 * 86400);
        PlayerPrefs.SetInt(SubscriptionController.SUBSCRIPTION_DURATION_MASK + "gold_sub", 3);
        // This records the one payout already made.
        PlayerPrefs.SetInt(SubscriptionController.SUBSCRIPTION_WORKSDAY_MASK + "gold_sub", 1);

        SubscriptionControllerGold controller = new SubscriptionControllerGold();
        controller.SetSubsciptionItem(item);
        controller.Init();
        EngineHost.RunFrames(3, 0.1f);

        // Three payouts held minus the one made leaves 2, so 2 × 100 = 200 is paid once on Init,
        // even though five days have passed.
        Assert.Equal(gold + 200, model.Wallet.Gold);
        Assert.Equal(SubscriptionItemState.AVAILABLE, item.State);
        // Once the subscription has ended, the stored name is cleared to empty.
        Assert.Equal(string.Empty, PlayerPrefs.GetString(SubscriptionController.SUBSCRIPTION_NAME_MASK + "gold_sub"));
    }
}

/*
 * Checks the events AnalyticsManager sends for a level's start and end and an in-app purchase, in
 * order, as AnalyticsHost records them.
 */
using System.Collections.Generic;
using System.Linq;
using CytaVan.Core;
using CytaVan.Plugins;
using Xunit;

[Collection("Engine")]
public class AnalyticsTests
{
    /// <summary>
    /// Formats each event from index "from" onward as service, name and comma-joined key=value
    /// pairs, e.g. "Flurry QuietLawn_2_3 GameStatus=Play".
    /// </summary>
    private static string[] Sent(int from)
    {
        return AnalyticsHost.Events.Skip(from).Select(e => e.Service + " " + e.Name + " "
            + string.Join(",", e.Parameters.Select(p => p.Key + "=" + p.Value))).ToArray();
    }

    [Fact]
    public void ALevelStartEndAndPurchase_SendTheEventsTheGameBuilds()
    {
        Online.Start();
        AnalyticsManager analytics = DonDestroyMonoSingleton<AnalyticsManager>.Instance;
        analytics.currentLevel = "QuietLawn_2_3";
        // Taken after startup so events sent while the engine started are skipped.
        int from = AnalyticsHost.Events.Count;

        analytics.StartLevel();
        analytics.LevelComplete();
        AnalyticsManager.LogInApp("order-1", "Gold pack", "gold_pack", 4.99f, 1, "BuyServerSuccess", "USD");

        // The order counts. StartLevel goes to Flurry and Facebook, LevelComplete only to Flurry,
        // and the purchase to five services ending with Flurry.
        Assert.Equal(new[]
        {
            "Flurry QuietLawn_2_3 GameStatus=Play",
            "Facebook QuietLawn_2_3 GameStatus=Play",
            "Flurry QuietLawn_2_3 GameStatus=Complete",
            "GoogleAnalytics item transactionId=order-1,name=Gold pack,sku=gold_pack,price=4.99,quantity=1,category=BuyServerSuccess,currencyCode=USD",
            "UnityAnalytics transaction productId=gold_pack,amount=4.99,currency=USD",
            "AppsFlyer af_purchase af_revenue=4.99,af_content_type=inApps,af_content_id=gold_pack,af_currency=USD,af_quantity=1",
            "Facebook purchase productId=gold_pack,amount=4.99,currency=USD",
            "Flurry QuietLawn_2_3 InApp=gold_pack"
        }, Sent(from));
    }
}

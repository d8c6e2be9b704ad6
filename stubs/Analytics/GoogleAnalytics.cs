// Stand-in for the Google Analytics plugin: its client sends hits, which are recorded in AnalyticsHost.
using System.Collections.Generic;

public class GoogleAnalytics
{
    private static readonly GoogleAnalytics _client = new GoogleAnalytics();

    public static GoogleAnalytics Client
    {
        get { return _client; }
    }

    public void SendScreenHit(string screenName)
    {
        Send("screen", new Dictionary<string, object> { { "screenName", screenName } });
    }

    public void SendEventHit(string category, string action, string label, int value)
    {
        Send("event", new Dictionary<string, object> { { "category", category }, { "action", action }, { "label", label }, { "value", value } });
    }

    public void SendExceptionHit(string description, bool isFatal)
    {
        Send("exception", new Dictionary<string, object> { { "description", description }, { "isFatal", isFatal } });
    }

    public void SendItemHit(string transactionId, string name, string sku, float price, int quantity, string category, string currencyCode)
    {
        Send("item", new Dictionary<string, object>
        {
            { "transactionId", transactionId }, { "name", name }, { "sku", sku }, { "price", price },
            { "quantity", quantity }, { "category", category }, { "currencyCode", currencyCode }
        });
    }

    /// <summary>
    /// Hits are only recorded in AnalyticsHost; unlike the real client, nothing is sent to Google
    /// Analytics.
    /// </summary>
    private static void Send(string hitType, Dictionary<string, object> values)
    {
        AnalyticsHost.Record("GoogleAnalytics", hitType, values);
    }
}

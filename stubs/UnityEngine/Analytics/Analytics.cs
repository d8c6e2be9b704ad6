// Stand-in for the Unity engine: Unity Analytics. Custom events and transactions are recorded in AnalyticsHost.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            AnalyticsHost.Record("UnityAnalytics", customEventName, eventData);
            return AnalyticsResult.Ok;
        }

        /// <summary>
        /// Receipt data and signature are dropped, and Ok is always returned; Unity can report
        /// other results.
        /// </summary>
        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            AnalyticsHost.Record("UnityAnalytics", "transaction", new Dictionary<string, object>
            {
                { "productId", productId }, { "amount", amount }, { "currency", currency }
            });
            return AnalyticsResult.Ok;
        }
    }
}

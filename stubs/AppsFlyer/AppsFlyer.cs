// Stand-in for the AppsFlyer plugin: it keeps its settings, records the events it tracks in AnalyticsHost, and
// answers a receipt check by message to the listener object the game named: not valid, unless a test says so
// (AppsFlyer.ReceiptsValid).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class AFInAppEvents
{
    public const string REVENUE = "af_revenue";
    public const string CONTENT_TYPE = "af_content_type";
    public const string CONTENT_ID = "af_content_id";
    public const string CURRENCY = "af_currency";
    public const string QUANTITY = "af_quantity";
}

public static class AppsFlyer
{
    private static string _devKey;
    private static string _appId;
    private static string _appsFlyerId;
    private static string _listener;
    private static string _onSuccess;
    private static string _onFailure;

    [ModuleInitializer]
    internal static void ForgetOnRestart()
    {
        Engine.LibraryReset += () =>
        {
            _devKey = _appId = _appsFlyerId = _listener = _onSuccess = _onFailure = null;
            ReceiptsValid = false;
        };
    }

    // Set by a test only: receipts pass the check.
    public static bool ReceiptsValid { get; set; }

    public static void init(string devKey)
    {
        _devKey = devKey;
        // A fresh random GUID made at each init stands as the ID, whereas the real one comes from
        // the native SDK.
        _appsFlyerId = Guid.NewGuid().ToString("N");
    }

    public static void setAppID(string appId)
    {
        _appId = appId;
    }

    public static string getAppsFlyerId()
    {
        return _appsFlyerId;
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        AnalyticsHost.Record("AppsFlyer", eventName, eventValues);
    }

    public static void createValidateInAppListener(string objectName, string callbackMethod, string callbackFailedMethod)
    {
        _listener = objectName;
        _onSuccess = callbackMethod;
        _onFailure = callbackFailedMethod;
    }

    public static void validateReceipt(string publicKey, string purchaseData, string signature, string price, string currency, Dictionary<string, string> extraParams)
    {
        // Every argument is ignored and the answer hangs only on ReceiptsValid, whereas the real
        // plugin has AppsFlyer's servers check the receipt.
        PluginCallbacks.Post(() =>
        {
            GameObject listener = _listener == null ? null : GameObject.Find(_listener);
            if (listener == null)
            {
                return;
            }
            if (ReceiptsValid)
            {
                listener.SendMessage(_onSuccess, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                listener.SendMessage(_onFailure, "Receipt is not valid", SendMessageOptions.DontRequireReceiver);
            }
        });
    }
}

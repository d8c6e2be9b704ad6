// Stand-in for the Android billing plugin (its purchase manager): connecting, product details, purchase,
// consume and the owned purchases, each answered at the end of a frame as the plugin's messages are. It
// answers unpaid: a purchase fails as not paid unless a test has called BillingHost.PayPurchases(true).
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidInAppPurchaseManager
{
    private static AndroidInAppPurchaseManager _client = new AndroidInAppPurchaseManager();

    private readonly List<string> _products = new List<string>();
    private readonly AndroidInventory _inventory = new AndroidInventory();
    private bool _connected;

    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;

    public static AndroidInAppPurchaseManager Client
    {
        get { return _client; }
    }

    public AndroidInventory Inventory
    {
        get { return _inventory; }
    }

    internal static void Reset()
    {
        _client = new AndroidInAppPurchaseManager();
        ActionBillingSetupFinished = null;
        ActionRetrieveProducsFinished = null;
        ActionProductPurchased = null;
        ActionProductConsumed = null;
    }

    public void AddProduct(string productId)
    {
        if (!_products.Contains(productId))
        {
            _products.Add(productId);
        }
    }

    // The key is kept by nobody and checked by nobody: connecting only opens the local store.
    public void Connect(string base64EncodedPublicKey)
    {
        PluginCallbacks.Post(() =>
        {
            _connected = true;
            Raise(ActionBillingSetupFinished, new BillingResult(BillingResult.OK, "Setup successful."));
        });
    }

    // Lists the added products that the store has a price for, and the purchases the player owns.
    public void RetrieveProducDetails()
    {
        PluginCallbacks.Post(() =>
        {
            if (!_connected)
            {
                Raise(ActionRetrieveProducsFinished, new BillingResult(BillingResult.ERROR, "Billing is not set up."));
                return;
            }
            _inventory.Products.Clear();
            foreach (string id in _products)
            {
                GoogleProductTemplate product = BillingHost.Product(id);
                if (product != null)
                {
                    _inventory.Products.Add(product);
                }
            }
            _inventory.Purchases.Clear();
            _inventory.Purchases.AddRange(BillingHost.Owned);
            Raise(ActionRetrieveProducsFinished, new BillingResult(BillingResult.OK, "Inventory refresh successful."));
        });
    }

    public void Purchase(string SKU)
    {
        PluginCallbacks.Post(() =>
        {
            if (!_connected)
            {
                Raise(ActionProductPurchased, new BillingResult(BillingResult.ERROR, "Billing is not set up."));
                return;
            }
            if (!BillingHost.Pays)
            {
                Raise(ActionProductPurchased, new BillingResult(BillingResult.USER_CANCELED, "Not paid."));
                return;
            }
            if (BillingHost.Owned.Exists(p => p.SKU == SKU))
            {
                Raise(ActionProductPurchased, new BillingResult(BillingResult.ITEM_ALREADY_OWNED, "Item already owned."));
                return;
            }
            GooglePurchaseTemplate purchase = BillingHost.Own(SKU);
            Raise(ActionProductPurchased, new BillingResult(BillingResult.OK, "Success", purchase));
        });
    }

    // A consumed purchase is no longer owned, so it can be bought again.
    public void Consume(string SKU)
    {
        PluginCallbacks.Post(() =>
        {
            GooglePurchaseTemplate purchase = BillingHost.Owned.Find(p => p.SKU == SKU);
            if (purchase == null)
            {
                Raise(ActionProductConsumed, new BillingResult(BillingResult.ITEM_NOT_OWNED, "Item not owned."));
                return;
            }
            BillingHost.Owned.Remove(purchase);
            _inventory.Purchases.Remove(purchase);
            Raise(ActionProductConsumed, new BillingResult(BillingResult.OK, "Successful consume.", purchase));
        });
    }

    private static void Raise(Action<BillingResult> action, BillingResult result)
    {
        if (action != null)
        {
            action(result);
        }
    }
}

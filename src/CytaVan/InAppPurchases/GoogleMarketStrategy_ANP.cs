/*
 * Drives Google Play billing through AndroidInAppPurchaseManager for the product ids the context
 * lists for GoogleMarket. Initialize registers those ids, subscribes to purchase, consume and
 * billing-setup events and connects; a successful setup marks the static _isInitialized flag and
 * requests product details, whose result reaches OnQueryInventorySucceededEvent. A purchase runs
 * PurchaseProduct, then OnProductPurchased: consumables are consumed first and validated in
 * OnConsumePurchaseSucceededEvent, while other types are validated at once, each through
 * PlayFabStore.AppsFlyerValidatePurchase. On validation success, UpdateSuccessPurchase raises the
 * base event and runs the stored callback before isPurchasing is cleared. Owned purchases found in
 * the inventory are validated the same way, and a restore reports its count in an Android dialog.
 */
using CytaVan.Core;
using CytaVan.InAppPurchases;
using CytaVan.Plugins;
using CytaVan.Core.PlayFab;
using CytaVan.Utils;
using Mivezo.InAppPurchases;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CytaVan.InAppPurchases
{
	public class GoogleMarketStrategy_ANP : PurchaseService
	{
	    private bool _isPurchasing;
        bool _isValidating;

        private Action _OnSuccess;

        private bool _isRestoringPurchase;

        /// <summary>
        /// Blocks a second product-detail request; set in RequestProductData and cleared only at
        /// the end of OnQueryInventorySucceededEvent.
        /// </summary>
        private bool _isRequestProductInProgress;

        /// <summary>
        /// Starts true, so GetFormattedPrice and the price lookups read the client inventory
        /// straight away. Only OnQueryInventoryFailedEvent sets it false.
        /// </summary>
        private bool _isProductListRecieved = true;

        /// <summary>
        /// Static, so it is shared by every instance. RequestProductData does nothing until billing
        /// setup or a product retrieval has succeeded.
        /// </summary>
        private static bool _isInitialized = false;

        public GoogleMarketStrategy_ANP()
        {
        }
        public override bool isPurchasing
        {
            get
            {
                return _isPurchasing;
            }
            // Clearing the flag also drops _OnSuccess. That is why the validation callbacks call
            // UpdateSuccessPurchase before setting this to false.
            protected set
            {
                _isPurchasing = value;
                if (!_isPurchasing)
                {
                    _OnSuccess = null;
                }
            }
        }

        public override void Initialize()
        {
            // Each id is added to the client before Connect, so the product-detail request made
            // after setup covers them.
            List<string> googleIds = _context.GetProductsIds(InAppMarket.GoogleMarket);

            foreach (string id in googleIds)
            {
                AndroidInAppPurchaseManager.Client.AddProduct(id);
            }

            // you can use this delegate to catch purchases events
            AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
            AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
            AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingSetupFinished;

            // The setup result arrives asynchronously in OnBillingSetupFinished, which starts the
            // first product-detail request.
            AndroidInAppPurchaseManager.Client.Connect("YOUR_GOOGLE_PLAY_LICENSE_KEY");

            _isRestoringPurchase = false;
            WWWUtils.Instance.InitializeCountryCode(() =>
            {
                countryCode = WWWUtils.Instance.CountryCode;
            });
        }

        public override void PurchaseProduct(string productId, Action OnSuccess, Action OnFail = null, Action OnCancel = null)
		{
            isPurchasing = true;
            _OnSuccess = OnSuccess;

            // The outcome comes back through ActionProductPurchased to OnProductPurchased, not as
            // a return value.
            AndroidInAppPurchaseManager.Client.Purchase(productId);
        }

        public override void RestorePurchases()
        {
            // The flag makes OnQueryInventorySucceededEvent show a result dialog. The handler
            // added next removes itself after one retrieval.
            _isRestoringPurchase = true;

            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;

            RequestProductData();
        }

        /// <summary>
        /// Returns the store's localized price when the product details are known. Otherwise it
        /// falls back to the product id itself, and when the list is marked as not received it also
        /// asks for product data again.
        /// </summary>
        public override string GetFormattedPrice(string productID)
        {
            if (_isProductListRecieved)
            {
                GoogleProductTemplate product = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(productID);
                if (product != null)
                {
                    return product.LocalizedPrice;
                }
            }

            else
            {
                RequestProductData();
            }
            return productID;
        }

        public override void UpdateSuccessPurchase(string productId, int validThru = -1)
        {
            RaiseUpdateSuccessPurchase(productId, validThru);

            if (_OnSuccess != null)
            {
                _OnSuccess();
            }
                     
        }

        void RequestProductData()
        {
            // Skips the request while one is pending or before billing is initialized. In that
            // case a restore gets no dialog from this call.
            if (_isRequestProductInProgress || !_isInitialized)
            {
                return;
            }
            _isRequestProductInProgress = true;
            Debug.Log("GoogleMarketStrategy_ANP::RequestProductData ");
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
        }

        /// <summary>
        /// A failed result only logs and clears isPurchasing through OnPurchaseFailedEvent; the
        /// caller's OnFail and OnCancel are never stored or called.
        /// </summary>
        void OnProductPurchased(BillingResult result)
        {
            if (result.isSuccess)
            {
                OnPurchaseSucceededEvent(result.purchase);
            }

            else
            {
                Debug.LogError("GoogleMarketStrategy_ANP::OnProductPurchased Failed " + result.response + " " + result.message);
                OnPurchaseFailedEvent(result.message);
            }
        }

        #region PurchaseSucceededEvent Event
        /// <summary>
        /// Finds the product by SKU in InApps.ALL_INAPPS. If no entry matches, nothing further
        /// happens here and isPurchasing keeps its value.
        /// </summary>
        void OnPurchaseSucceededEvent(GooglePurchaseTemplate purchase)
        {
            Debug.Log("GoogleMarketStrategy_ANP::OnPurchaseSucceededEvent  " + purchase);

            InAppPurchase product_ = InApps.ALL_INAPPS.Find(obj => obj.ProductID == purchase.SKU);

            if (product_ != null)
            {
                // The price stays 0 and the currency is an empty string when product details are
                // missing. Both values are still passed on to validation and analytics.
                float productPrice = 0;
                GoogleProductTemplate product = null;
                if (_isProductListRecieved && AndroidInAppPurchaseManager.Client.Inventory != null)
                {
                    product = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(purchase.SKU);
                    if (product != null)
                    {
                        productPrice = product.Price;
                    }
                }

                if (product_.InAppType == InAppType.Consumable)
                {
                    // Consumables are not validated here. Validation follows in
                    // OnConsumePurchaseSucceededEvent once ActionProductConsumed reports success.
                    AndroidInAppPurchaseManager.Client.Consume(purchase.SKU);
                }

                else
                {
                    DonDestroyMonoSingleton<PlayFabManager>.Instance.PlayFabStore.AppsFlyerValidatePurchase("YOUR_GOOGLE_PLAY_LICENSE_KEY", purchase.originalJson, purchase.signature, productPrice.ToString(), product != null ? product.PriceCurrencyCode : string.Empty,null,
                        () =>
                        {
                            UpdateSuccessPurchase(purchase.SKU);
                            AnalyticsManager.LogInApp(purchase.orderId, purchase.packageName, purchase.SKU, productPrice, 1, "BuyServerSuccess", product != null ? product.PriceCurrencyCode : string.Empty);
                            DonDestroyMonoSingleton<AnalyticsManager>.Instance.TrackPurchase("Purchase", purchase.SKU, "success");
                            // Must stay after UpdateSuccessPurchase: clearing isPurchasing first
                            // would null _OnSuccess before it could run.
                            isPurchasing = false;
                        },
                        (error) => 
                        {
                            DonDestroyMonoSingleton<AnalyticsManager>.Instance.TrackPurchase("Purchase", purchase.SKU, "fail");
                            // A validation failure ends the purchase without calling
                            // UpdateSuccessPurchase, so the success callback is discarded.
                            isPurchasing = false;
                        });

                }

            }
        }

        void OnPurchaseFailedEvent(string error)
        {
            Debug.Log("GoogleMarketStrategy_ANP::OnPurchaseFailedEvent  " + error);
            isPurchasing = false;
        }
        #endregion

        #region ProductConsumed Event

        /// <summary>
        /// Receives the consume results for both new purchases and consumables picked up in
        /// OnQueryInventorySucceededEvent. Both are then validated by the same path.
        /// </summary>
        void OnProductConsumed(BillingResult result)
        {
            if (result.isSuccess)
            {
                OnConsumePurchaseSucceededEvent(result.purchase);
            }

            else
            {
                Debug.LogError("GoogleMarketStrategy_ANP::OnProductConsumed  Failed " + result.response + " " + result.message);
                OnConsumePurchaseFailedEvent(result.message);
            }
        }

        /// <summary>
        /// Unlike OnPurchaseSucceededEvent, this does not look the SKU up in InApps.ALL_INAPPS
        /// before validating.
        /// </summary>
        void OnConsumePurchaseSucceededEvent(GooglePurchaseTemplate purchase)
        {

            Debug.Log("GoogleMarketStrategy_ANP::OnConsumePurchaseSucceededEvent  " + purchase);

            float productPrice = 0;
            GoogleProductTemplate product = null;
            if (_isProductListRecieved && AndroidInAppPurchaseManager.Client.Inventory != null)
            {
                product = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(purchase.SKU);
                if (product != null)
                {
                    productPrice = product.Price;
                }
            }

            DonDestroyMonoSingleton<PlayFabManager>.Instance.PlayFabStore.AppsFlyerValidatePurchase("YOUR_GOOGLE_PLAY_LICENSE_KEY", purchase.originalJson, purchase.signature, productPrice.ToString(), product != null ? product.PriceCurrencyCode : string.Empty,null,
                () =>
                {
                    UpdateSuccessPurchase(purchase.SKU);
                    AnalyticsManager.LogInApp(purchase.orderId, purchase.packageName, purchase.SKU, productPrice, 1, "BuyServerSuccess", product != null ? product.PriceCurrencyCode : string.Empty);
                    DonDestroyMonoSingleton<AnalyticsManager>.Instance.TrackPurchase("Purchase", purchase.SKU, "success");
                    isPurchasing = false;
                },
                (error) =>
                {
                    DonDestroyMonoSingleton<AnalyticsManager>.Instance.TrackPurchase("Purchase", purchase.SKU, "fail");
                    isPurchasing = false;
                }); 
        }

        /// <summary>
        /// A failed consume ends the purchase flag but leaves the item owned, so it shows up again
        /// as PURCHASED in a later inventory query.
        /// </summary>
        void OnConsumePurchaseFailedEvent(string error)
        {
            Debug.LogError("GoogleMarketStrategy_ANP::OnConsumePurchaseFailedEvent  " + error);
            isPurchasing = false;
        }

        #endregion

        #region RetriveProducts Event

        /// <summary>
        /// Unsubscribes itself first, so each subscription handles exactly one retrieval result.
        /// </summary>
        void OnRetriveProductsFinised(BillingResult result)
        {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;

            if (result.isSuccess)
            {
                // A successful retrieval also marks billing as initialized before the owned
                // purchases are processed.
                _isInitialized = true;
                OnQueryInventorySucceededEvent(AndroidInAppPurchaseManager.Client.Inventory.Purchases);
            }

            else
            {
                Debug.LogError("GoogleMarketStrategy_ANP::OnRetriveProductsFinised  Failed " + result.response + " " + result.message);
                OnQueryInventoryFailedEvent(result.message);
            }
        }
        #endregion

        #region BillingSetupFinished Event
        /// <summary>
        /// On failure _isInitialized stays false, so later RequestProductData calls return without
        /// asking the store.
        /// </summary>
        void OnBillingSetupFinished(BillingResult result)
        {
            if (result.isSuccess)
            {
                _isInitialized = true;
                Debug.Log("GoogleMarketStrategy_ANP::OnBillingSetupFinished ");

                AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;

                RequestProductData();
            }
            else
            {
                Debug.LogError("GoogleMarketStrategy_ANP::OnBillingSetupFinished  Failed " + result.response + " " + result.message);
            }
        }
        #endregion

        #region QueryInventory Event

        /// <summary>
        /// Goes through every owned purchase that is in the PURCHASED state and matches an entry in
        /// InApps.ALL_INAPPS. Non-consumables are validated again just like new purchases, and the
        /// first consumable is consumed.
        /// </summary>
        void OnQueryInventorySucceededEvent(List<GooglePurchaseTemplate> purchases)
        {
            _isProductListRecieved = true;

            Debug.Log("GoogleMarketStrategy_ANP::OnQueryInventorySucceededEvent  " + string.Format("total purchases: {0}", purchases.Count));
            int itemsRestored = 0;
            // Other owned consumables in the same list are skipped in this pass.
            bool canConsume = false;
            foreach (GooglePurchaseTemplate purchase in purchases)
            {
                if (purchase.state == GoogleProductPurchaseState.PURCHASED)
                {
                    InAppPurchase product_ = InApps.ALL_INAPPS.Find(obj => obj.ProductID == purchase.SKU);

                    if (product_ != null)
                    {
                        if (product_.InAppType == InAppType.Consumable)
                        {
                            //if something was bought, need to consume it, but we can't consume more that 1 item at the same time
                            if (!canConsume)
                            {
                                canConsume = true;
                                AndroidInAppPurchaseManager.Client.Consume(purchase.SKU);
                            }
                        }

                        else
                        {
                            float productPrice = 0;
                            GoogleProductTemplate product = null;
                            if (_isProductListRecieved && AndroidInAppPurchaseManager.Client.Inventory != null)
                            {
                                product = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(purchase.SKU);
                                if (product != null)
                                {
                                    productPrice = product.Price;
                                }
                            }

                            DonDestroyMonoSingleton<PlayFabManager>.Instance.PlayFabStore.AppsFlyerValidatePurchase("YOUR_GOOGLE_PLAY_LICENSE_KEY", purchase.originalJson, purchase.signature, productPrice.ToString(), product != null ? product.PriceCurrencyCode : string.Empty,null,
                                () =>
                                {
                                    // The count goes up only inside this validation success
                                    // callback; the total logged and shown below is read after the
                                    // loop ends.
                                    itemsRestored++;
                                    UpdateSuccessPurchase(purchase.SKU);
                                    AnalyticsManager.LogInApp(purchase.orderId, purchase.packageName, purchase.SKU, productPrice, 1, "RestoredPurchase", product != null ? product.PriceCurrencyCode : string.Empty);
                                    DonDestroyMonoSingleton<AnalyticsManager>.Instance.TrackPurchase("Purchase", purchase.SKU, "restore success");
                                    isPurchasing = false;
                                },
                                (error) =>
                                {
                                    DonDestroyMonoSingleton<AnalyticsManager>.Instance.TrackPurchase("Purchase", purchase.SKU, "restore fail");
                                    isPurchasing = false;
                                }); 
                        }
                    }
                }
            }
            Debug.Log("GoogleMarketStrategy_ANP::OnQueryInventorySucceededEvent Restored " + itemsRestored);

            if (_isRestoringPurchase)
            {
                // With the default texts, a count of 2 gives the message "2 purchase(s) restored",
                // and a count of 0 gives "Unable to restore any purchases".
                if (itemsRestored == 0)
                {
                    AndroidMessage.Create(string.Empty, Localization.GetValue("no_items_for_restored", "Unable to restore any purchases"));
                }

                else
                {
                    string message = string.Format("{0} {1}", itemsRestored, Localization.GetValue("items_restored", "purchase(s) restored"));
                    AndroidMessage.Create(string.Empty, message);
                }


                _isRestoringPurchase = false;           
            }
            _isRequestProductInProgress = false;
        }

        /// <summary>
        /// Ends a restore without a dialog. Marking the list as not received makes
        /// GetFormattedPrice take its branch that requests product data.
        /// </summary>
        void OnQueryInventoryFailedEvent(string error)
        {
            _isRestoringPurchase = false;
            Debug.LogError("GoogleMarketStrategy_ANP::OnQueryInventoryFailedEvent " + error);
            _isProductListRecieved = false;
        }
        #endregion
    }
}

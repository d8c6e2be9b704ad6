/*
 * Stands in for a store without contacting one. PurchaseProduct only marks a purchase as running
 * and keeps the success callback, which runs only when something later calls
 * UpdateSuccessPurchase. Initialize fetches the country code asynchronously, RestorePurchases only
 * sets a flag, and prices are shown as the product id itself.
 */
using CytaVan.InAppPurchases;
using CytaVan.Utils;
using System;

namespace CytaVan.InAppPurchases
{
	public class DummyPurchaseStrategy : PurchaseService
	{
	    private bool _isPurchasing;
        private Action _OnSuccess;

        private bool _isRestoringPurchase;

        // not used yet
        private bool _isProductListRecieved = true;

        private static bool _isInitialized = false;

        public DummyPurchaseStrategy()
        {
        }

        public override bool isPurchasing
        {
            get
            {
                return _isPurchasing;
            }

            // Setting false drops the stored success callback, so a later UpdateSuccessPurchase
            // cannot run a callback left over from a finished purchase.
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
            _isRestoringPurchase = false;

            WWWUtils.Instance.InitializeCountryCode(() =>
            {
                countryCode = WWWUtils.Instance.CountryCode;
            });
        }

        public override void PurchaseProduct(string productId, Action OnSuccess, Action OnFail = null, Action OnCancel = null)
        {
            isPurchasing = true;
            // No store call follows, so this purchase stays running until outside code calls
            // UpdateSuccessPurchase or clears isPurchasing.
            _OnSuccess = OnSuccess;
                
        }

        public override void RestorePurchases()
        {
            _isRestoringPurchase = true;
        }

        public override string GetFormattedPrice(string productID)
        {
            return productID;
        }

        /// <summary>
        /// Raises the base success event first, then runs the stored callback; isPurchasing is left
        /// unchanged here.
        /// </summary>
        public override void UpdateSuccessPurchase(string productId, int validThru = -1)
        {
            RaiseUpdateSuccessPurchase(productId, validThru);

            if (_OnSuccess != null)
            {
                _OnSuccess();
            }
                     
        }
    }
}

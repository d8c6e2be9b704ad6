/*
 * Holds one store product: its id, type, category and market, set by the constructor, plus display
 * and price fields, and a success callback that takes an int. Fields the constructor does not set
 * keep their defaults: null strings, 0 for Sale, false for IsBestSeller and -1 for GoldValue and
 * GemsValue.
 */
using System;
using UnityEngine;
using CytaVan.Core;

namespace CytaVan.InAppPurchases
{
	public class InAppPurchase
    {
        public string ProductID;
        public string Description;

        public enum InAppCategory
        {
            /// <summary>
            /// Numbering starts at 0, so Gems is 1, Blasters is 2 and Subscription is 3.
            /// </summary>
            Coins=0,
            Gems,
            Blasters,
            Subscription
        }
        public InAppCategory Category;
        public string Price;
        public string FormattedPrice;
        public string CurrencyCode;
        public string CurrencySymbol;
        public string StoreSpriteName;
        public InAppType InAppType;
        public InAppMarket InAppMarket;
        public bool IsBestSeller;
        public int Sale;
        /// <summary>
        /// Stays -1 unless something assigns a value, the same as GemsValue.
        /// </summary>
        public int GoldValue = -1;
        public int GemsValue = -1;
        public string TitleLocalizationKey;
        public Action<int> OnSuccessBuy;

        /// <summary>
        /// The title key defaults to an empty string; price fields are not set here.
        /// </summary>
        public InAppPurchase(string productID, InAppType inAppType, InAppCategory category, InAppMarket inAppMarket, Action<int> onSuccessBuy, string titleLocalizationKey="")
        {
            ProductID = productID;
            InAppType = inAppType;
            Category = category;
            InAppMarket = inAppMarket;
            TitleLocalizationKey = titleLocalizationKey;
            OnSuccessBuy = onSuccessBuy;
        }
    }
}

using System.Collections.Generic;
using CytaVan.Core;
using Mivezo.App;
using Mivezo.InAppPurchases;

namespace CytaVan.InAppPurchases
{
    /// <summary>
    /// The products sold for money, one entry a store product. Gold and gem packs give the amounts
    /// the game's store sets for them (GoldValue, GemsValue, filled when the store loads); the
    /// ticket pack gives tickets; the subscription goes to the subscription manager with its end
    /// date.
    /// </summary>
    public static class InApps
    {
        public const string MULTIPLIER_SUBSCRIPTION = "com.cytavan.mivezo.2x_multiplier";
        public const string MULTIPLAYER_TICKETS = "com.cytavan.mivezo.5mptickets";

        /// <summary>
        /// Tickets the ticket pack gives.
        /// </summary>
        public const int TICKETS_IN_PACK = 5;

        public static readonly List<InAppPurchase> ALL_INAPPS = new List<InAppPurchase>
        {
            Currency("com.cytavan.mivezo.gold_1", InAppPurchase.InAppCategory.Coins, "inapp_gold_1_title", "icon_gold_1"),
            Currency("com.cytavan.mivezo.gold_2", InAppPurchase.InAppCategory.Coins, "inapp_gold_2_title", "icon_gold_2"),
            Currency("com.cytavan.mivezo.gold_3", InAppPurchase.InAppCategory.Coins, "inapp_gold_3_title", "icon_gold_3"),
            Currency("com.cytavan.mivezo.gold_4", InAppPurchase.InAppCategory.Coins, "inapp_gold_4_title", "icon_gold_4"),
            Currency("com.cytavan.mivezo.gems_1", InAppPurchase.InAppCategory.Gems, "inapp_gems_1_title", "icon_gems_1"),
            Currency("com.cytavan.mivezo.gems_2", InAppPurchase.InAppCategory.Gems, "inapp_gems_2_title", "icon_gems_2"),
            Currency("com.cytavan.mivezo.gems_3", InAppPurchase.InAppCategory.Gems, "inapp_gems_3_title", "icon_gems_3"),
            new InAppPurchase(MULTIPLAYER_TICKETS, InAppType.Consumable, InAppPurchase.InAppCategory.Coins, InAppMarket.GoogleMarket,
                validThru => MonoSingleton<AppController>.Instance.Model.Wallet.Ticket += TICKETS_IN_PACK, "inapp_tickets_title"),
            new InAppPurchase(MULTIPLIER_SUBSCRIPTION, InAppType.Subscription, InAppPurchase.InAppCategory.Subscription, InAppMarket.GoogleMarket,
                validThru => DonDestroyMonoSingleton<SubscriptionManager>.Instance.OnSubscriptionPurchased(MULTIPLIER_SUBSCRIPTION, validThru), "2_x_multiplier_title")
        };

        /// <summary>
        /// A gold or gem pack. Until the store has set its amounts (-1 means unset) it gives
        /// nothing.
        /// </summary>
        private static InAppPurchase Currency(string productId, InAppPurchase.InAppCategory category, string titleKey, string sprite)
        {
            InAppPurchase inapp = new InAppPurchase(productId, InAppType.Consumable, category, InAppMarket.GoogleMarket, null, titleKey);
            inapp.StoreSpriteName = sprite;
            inapp.OnSuccessBuy = validThru =>
            {
                if (inapp.GoldValue > 0)
                {
                    MonoSingleton<AppController>.Instance.Model.Wallet.Gold += inapp.GoldValue;
                }
                if (inapp.GemsValue > 0)
                {
                    MonoSingleton<AppController>.Instance.Model.Wallet.Gems += inapp.GemsValue;
                }
            };
            return inapp;
        }
    }
}

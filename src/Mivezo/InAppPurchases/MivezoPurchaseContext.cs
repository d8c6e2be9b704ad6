/*
 * Game-specific purchase context that takes each product's reward and flags from PlayFab store
 * data, so that a confirmed purchase adds the product's gold and gems to the wallet.
 */
using CytaVan.Core;
using CytaVan.Core.PlayFab;
using CytaVan.InAppPurchases;
using Mivezo.App;
using System.Collections.Generic;
using System.Linq;

namespace Mivezo.InAppPurchases {
  [AppSingleton]
  public class MivezoPurchaseContext : PurchaseContext<MivezoPurchaseContext> {
    /// <summary>
    /// Subscribes in Start, so store data that arrives before Start is not applied. The
    /// subscriptions bought before are read back here, once, with the model loaded.
    /// </summary>
    private void Start( ) {
      DonDestroyMonoSingleton<PlayFabManager>.Instance.PlayFabStore.OnPlayFabStoreItemsGetSuccess += UpdateGoldsFromPlayFab;
      DonDestroyMonoSingleton<SubscriptionManager>.Instance.Init( );
    }

    protected override List<InAppPurchase> GetInApps( ) {
      return InApps.ALL_INAPPS;
    }

    public void UpdateGoldsFromPlayFab( Dictionary<string, ItemDesc> goldForItems ) {
      goldForItems.Keys.ToList( ).ForEach( obj => {
        // Store keys with no matching product are skipped.
        InAppPurchase inapp = InApps.ALL_INAPPS.Find( obj2 => obj2.ProductID == obj );

        if( inapp != null ) {
          inapp.GoldValue = goldForItems[ obj ].goldPrice;
          inapp.GemsValue = goldForItems[ obj ].gemPrice;
          inapp.Sale = goldForItems[ obj ].isSale;
          inapp.IsBestSeller = goldForItems[ obj ].isBestSeller == 0 ? false : true;

          // The closure reads GoldValue and GemsValue when the purchase completes, so a later
          // store update changes the reward. With goldPrice 500 and gemPrice 10, a purchase adds
          // 500 gold and 10 gems.
          inapp.OnSuccessBuy = (int expirationTimeStamp) => {
            AppController.Instance.Model.Wallet.Gold += inapp.GoldValue;
            AppController.Instance.Model.Wallet.Gems += inapp.GemsValue;
          };
        }
      } );
    }
  }
}

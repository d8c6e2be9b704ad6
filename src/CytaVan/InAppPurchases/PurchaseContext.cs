/*
 * Wraps a store-specific PurchaseService behind a per-game singleton. On creation it attaches the
 * strategy component to the same GameObject, subscribes to its success event and then initializes
 * it. Purchases, restores, country code and purchasing status are passed on to that strategy.
 * Prices come from the strategy, cached in PlayerPrefs, with localized text as the fallback. On
 * success, the matching InApps.ALL_INAPPS entry gets validThru and OnSuccessPurchase is raised.
 */
using CytaVan.Core;
using CytaVan.Utils;
using Mivezo.App;
using Mivezo.InAppPurchases;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CytaVan.InAppPurchases {
  [AppSingleton]
  public abstract class PurchaseContext<T> : DonDestroyMonoSingleton<T>, IPurchaseContext where T : PurchaseContext<T> {

    //Property
    public GameObject GameObject {
      get {
        return this.gameObject;
      }
    }

    //Field
    protected PurchaseService _strategy;

    /// <summary>
    /// Raised with the product's ID once a purchase is confirmed and its goods given.
    /// </summary>
    public event Action<string> OnSuccessPurchase;

    //Function
    protected abstract List<InAppPurchase> GetInApps();

    protected override void OnCreate( ){
      this._strategy = PurchaseService.Create<GoogleMarketStrategy_ANP>(this);
      // Subscribed before Initialize so that a success reported during initialization already
      // reaches UpdateSuccessPurchase.
      this._strategy.OnUpdateSuccessPurchase += this.UpdateSuccessPurchase;
      this._strategy.Initialize( );
    }

    public List<string> GetProductsIds( InAppMarket market ) {
      return InApps.ALL_INAPPS.Select( obj => obj.ProductID ).ToList( );
    }

    public void PurchaseProduct( string productId, Action OnSuccess = null, Action OnFail = null, Action OnCancel = null ) {
      int multiplier = AppController.Instance.Model.ShopModel.AvailableMultiplier;

      if( !GameServiceContext.Instance.IsPlayerAuthenticated( ) ) {
        GameServiceContext.Instance.AuthenticateLocalPlayer( );
      }

      _strategy.PurchaseProduct( productId, OnSuccess, OnFail, OnCancel );
    }

    public void RestorePurchases( ) {
      _strategy.RestorePurchases( );
    }

    /// <summary>
    /// A non-empty store price is cached under the product ID. A cached value wins, otherwise the
    /// localized text is used, and a cached value containing the fixed substring below is dropped
    /// for the localized text. Example: the store returns empty and nothing is cached, so the
    /// localization entry for the ID comes back.
    /// </summary>
    public string GetFormattedPrice( string productID ) {
      string localPrice = Localization.Instance.GetValueByKey( productID );
      string price = _strategy.GetFormattedPrice( productID );
      if( !String.IsNullOrEmpty( price ) ) {
        PlayerPrefs.SetString( productID, price );
      }

      if( !PlayerPrefsSystem.HasKey( productID ) ) {
        localPrice = Localization.Instance.GetValueByKey( productID );
      } else {
        localPrice = PlayerPrefs.GetString( productID );
      }

      if( localPrice.Contains( "com.cytavan" ) ) {
        PlayerPrefs.DeleteKey( productID );
        localPrice = Localization.Instance.GetValueByKey( productID );
      }

      return localPrice;
    }

    public string GetCountryCode( ) {
      return _strategy.countryCode;
    }

    public bool IsPurchasing( ) {
      return _strategy.isPurchasing;
    }

    void UpdateSuccessPurchase( string productId, int validThru ) {
      // Requires productId to be in InApps.ALL_INAPPS with OnSuccessBuy set, because both are used
      // without null checks.
      InApps.ALL_INAPPS.Find( obj => obj.ProductID == productId ).OnSuccessBuy.Invoke( validThru );
      if( OnSuccessPurchase != null ) {
        OnSuccessPurchase( productId );
      }
    }
  }
}

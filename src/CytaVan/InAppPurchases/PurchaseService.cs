/*
 * Base for store-specific purchase strategies, added as a component on the purchase context's
 * GameObject and holding a reference back to that context. Subclasses report completed purchases
 * through RaiseUpdateSuccessPurchase, which fires OnUpdateSuccessPurchase with the product ID and
 * validThru.
 */
using System;
using UnityEngine;

namespace CytaVan.InAppPurchases {
  public abstract class PurchaseService : MonoBehaviour {

    //Event
    public event Action<string, int> OnUpdateSuccessPurchase;

    //Property
    public string countryCode {
      get {
        return _countryCode;
      }
      protected set {
        _countryCode = value;
      }
    }
    public abstract bool isPurchasing { get; protected set; }

    //field
    protected IPurchaseContext _context;

    /// <summary>
    /// Serialized, so the country code shows in the Unity inspector; subclasses change it only
    /// through the protected setter.
    /// </summary>
    [SerializeField]
    private string _countryCode = string.Empty;

    //Function
    public static T Create<T>( IPurchaseContext context ) where T : PurchaseService {
      var comp = context.GameObject.AddComponent<T>( );
      comp._context = context;
      return comp;
    }
    public abstract void Initialize( );
    public abstract void PurchaseProduct( string productId, Action OnSuccess, Action OnFail = null, Action OnCancel = null );
    public abstract void RestorePurchases( );
    public abstract string GetFormattedPrice( string productID );
    public abstract void UpdateSuccessPurchase( string productId, int validThru );

    /// <summary>
    /// A C# event can only be invoked by the class that declares it, so subclasses go through this
    /// helper.
    /// </summary>
    protected void RaiseUpdateSuccessPurchase( string productId, int validThru ) {
      if( OnUpdateSuccessPurchase != null ) {
        OnUpdateSuccessPurchase( productId, validThru );
      }
    }
  }
}

/*
 * Holds the subscription items by SKU, creates a controller for each one by item type, and keeps
 * item states in step with each other. Init, called from MivezoPurchaseContext.Start, hooks each
 * controller's OnResolveSubscription to the state refresh and then initializes the controller.
 * Purchases are routed by SKU, and Unity pause events go to every controller. Slug types granted
 * by active subscriptions collect in SubscribedBlasters.
 */
using System;
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.Utils;
using Mivezo.App;
using Mivezo.Domain.App;
using Mivezo.Domain.Shops;
using UnityEngine;

namespace Mivezo.InAppPurchases {
  [AppSingleton]
  public class SubscriptionManager : DonDestroyMonoSingleton<SubscriptionManager> {
    private Dictionary<string, SubscriptionItem> _subscriptions = new Dictionary<string, SubscriptionItem>( );
    private Dictionary<string, SubscriptionController> _subscriptionControllers = new Dictionary<string, SubscriptionController>( );
    /// <summary>
    /// Slug types granted by active slug controllers, without duplicates.
    /// </summary>
    private List<string> _subscribedBlasters = new List<string>( );

    public Dictionary<string, SubscriptionItem> Subscriptions { get { return _subscriptions; } }
    public Dictionary<string, SubscriptionController> SubscriptionControllers { get { return _subscriptionControllers; } }
    public List<string> SubscribedBlasters { get { return _subscribedBlasters; } }

    DateTime dateSub = new DateTime( );

    /// <summary>
    /// Items and controllers are built at creation, but the controllers read their stored state
    /// only in Init.
    /// </summary>
    protected override void OnCreate( ) {
      base.OnCreate( );
      FillItems( );
    }

    void OnApplicationPause( bool paused ) {
      foreach( var item in _subscriptionControllers.Values ) {
        item.OnApplicationPause( paused );
      }
    }

    /// <summary>
    /// Each call adds another refresh handler per controller, so a second call makes every
    /// resolution refresh states twice.
    /// </summary>
    public void Init( ) {
      InitSubscription( );
    }

    void FillItems( ) {
      _subscriptions.Clear( );

      // The one registered item starts AVAILABLE; UpadteSubStates later sets it from the shop
      // multiplier.
      _subscriptions.Add( "com.cytavan.mivezo.2x_multiplier", new SubscriptionItemMultiplier( "2_x_multiplier_title", "multiplier", "2_x_multiplier_desc3", "com.cytavan.mivezo.2x_multiplier", 90 ) );

      _subscriptions["com.cytavan.mivezo.2x_multiplier"].State = SubscriptionItemState.AVAILABLE;

      // The controller class follows the item's runtime type; an item of none of the three types
      // gets no controller.
      foreach( string sku in _subscriptions.Keys ) {
        if( _subscriptions[sku] is SubscriptionItemGold ) {
          SubscriptionControllerGold sc = new SubscriptionControllerGold( );
          sc.SetSubsciptionItem( _subscriptions[sku] );
          _subscriptionControllers.Add( sku, sc );
        }
        if( _subscriptions[sku] is SubscriptionItemSlug ) {
          SubscriptionControllerSlug sc = new SubscriptionControllerSlug( );
          sc.SetSubsciptionItem( _subscriptions[sku] );
          _subscriptionControllers.Add( sku, sc );
        }
        if( _subscriptions[sku] is SubscriptionItemMultiplier ) {
          SubscriptionControllerMultiplier sc = new SubscriptionControllerMultiplier( );
          sc.SetSubsciptionItem( _subscriptions[sku] );
          _subscriptionControllers.Add( sku, sc );
        }
      }
    }

    /// <summary>
    /// validThru is a Unix timestamp. Other SKUs apply only if it is still ahead of UTC now and the
    /// SKU has a controller, and an expired one is ignored. The multiplier SKU skips the expiry
    /// check, is marked ACTIVATE and sets the shop multiplier to 2.
    /// </summary>
    public void OnSubscriptionPurchased( string SKU, int validThru ) {
      dateSub = WWWUtils.UnixTimeStampToDateTime( validThru );

      if( SKU != "com.cytavan.mivezo.2x_multiplier" ) {
        if( DateTime.UtcNow.CompareTo( WWWUtils.UnixTimeStampToDateTime( validThru ) ) < 0 ) {
          if( _subscriptions.ContainsKey( SKU ) && _subscriptionControllers.ContainsKey( SKU ) ) {
            SubscriptionController sc = _subscriptionControllers[SKU];
            sc.OnSubscriptionPurchased( validThru );
            // Refreshed after the controller has stored and activated the new subscription.
            UpadteSubStates( );
          }
        } else {
          return;
        }
      } else {
        if( _subscriptions.ContainsKey( SKU ) && _subscriptionControllers.ContainsKey( SKU ) ) {
          SubscriptionController sc = _subscriptionControllers[SKU];
          sc.Item.State = SubscriptionItemState.ACTIVATE;
          AppController.Instance.Model.ShopModel.AvailableMultiplier = 2;
        }
      }
    }

    void InitSubscription( ) {
      // Subscribing before Init lets a subscription resolved during Init refresh the states as
      // well.
      foreach( SubscriptionController sc in _subscriptionControllers.Values ) {
        sc.OnResolveSubscription += UpadteSubStates;
        sc.Init( );
      }

      UpadteSubStates( );
    }

    /// <summary>
    /// Two passes: first note whether any item is ACTIVATE, then move gold items between AVAILABLE
    /// and UNAVAILABLE by that flag and set the multiplier item from AvailableMultiplier == 2.
    /// Example: gold A is ACTIVATE and gold B is AVAILABLE, so B becomes UNAVAILABLE; once A
    /// resolves, B goes back to AVAILABLE.
    /// </summary>
    void UpadteSubStates( ) {
      bool isActiveGoldSub = false;

      foreach( SubscriptionController sc in _subscriptionControllers.Values ) {
        if( sc.Item is SubscriptionItem && sc.Item.State == SubscriptionItemState.ACTIVATE ) {
          isActiveGoldSub = true;
        }
      }

      foreach( SubscriptionController sc in _subscriptionControllers.Values ) {
        if( sc.Item is SubscriptionItemGold && sc.Item.State == SubscriptionItemState.AVAILABLE && isActiveGoldSub ) {
          sc.Item.State = SubscriptionItemState.UNAVAILABLE;
        }
        if( sc.Item is SubscriptionItemGold && sc.Item.State == SubscriptionItemState.UNAVAILABLE && !isActiveGoldSub ) {
          sc.Item.State = SubscriptionItemState.AVAILABLE;
        }
        if( sc.Item is SubscriptionItemMultiplier ) {
          sc.Item.State = AppController.Instance.Model.ShopModel.AvailableMultiplier == 2 ? SubscriptionItemState.ACTIVATE : SubscriptionItemState.AVAILABLE;
        }
      }
    }

    public void AddSubscribeBlaster( string blasterType ) {
      if( !_subscribedBlasters.Contains( blasterType ) ) {
        _subscribedBlasters.Add( blasterType );
      }
    }
    public void RemoveSubscribeBlaster( string blasterType ) {
      if( _subscribedBlasters.Contains( blasterType ) ) {
        _subscribedBlasters.Remove( blasterType );
      }
    }
  }
}

/*
 * Per-item subscription logic whose state lives in PlayerPrefs under a prefix joined to the item's
 * SKU. The gold controller credits GoldDaily at purchase and then once per periodPay until donePay
 * reaches countPay, catching up missed payouts and waiting for the next one with a looping tween.
 * The slug controller registers its SlugType with SubscriptionManager until dateEnd. Ending a
 * subscription clears its keys, rebuilds an empty context and raises OnResolveSubscription. Gold
 * and slug controllers need SetSubsciptionItem before Init or a purchase, since both read the SKU.
 */
using Mivezo.Domain.Shops;
using System;
using CytaVan.Utils;
using UnityEngine;
using System.Collections;
using CytaVan.Core;
using Mivezo.App;
using Mivezo.Domain.App;
using DG.Tweening;

namespace Mivezo.InAppPurchases {
  public abstract class SubscriptionController {
    /// <summary>
    /// Each stored key is a prefix plus the SKU, for example "donePay" + SKU for the payouts made.
    /// The duration key holds the payout count and the period key holds the length in seconds.
    /// </summary>
    public const string SUBSCRIPTION_NAME_MASK = "nameSub";
    public const string SUBSCRIPTION_STARTDATE_MASK = "dateStartStamp";
    public const string SUBSCRIPTION_DURATION_MASK = "countPay";
    public const string SUBSCRIPTION_PERIOD_MASK = "periodAction";
    public const string SUBSCRIPTION_WORKSDAY_MASK = "donePay";

    /// <summary>
    /// Raised by ResolveSubscription after a subscription's stored state has been cleared.
    /// </summary>
    public event Action OnResolveSubscription;

    public abstract SubscriptionItem Item { get; }

    public abstract void SetSubsciptionItem( SubscriptionItem subItem );
    public abstract void OnApplicationPause( bool paused );
    public abstract void Init( );
    public abstract void OnSubscriptionPurchased( int validThru );

    /// <summary>
    /// Overrides clear their stored state first and call this last, so listeners see the reset
    /// item.
    /// </summary>
    protected virtual void ResolveSubscription( ) {
      if( OnResolveSubscription   != null ) {
        OnResolveSubscription( );
      }
    }
  }

  public class SubscriptionControllerGold : SubscriptionController {
    private SubscriptionItemGold _subscriptionItem;
    private Wallet wallet;

    /// <summary>
    /// Rebuilt from PlayerPrefs by InitSubscription. With no stored record its nameSub is empty,
    /// and the checks below treat that as no subscription.
    /// </summary>
    private SubscriptionContextGold _activSubContext;
    /// <summary>
    /// The single pending payout timer; it is killed before a new one is armed and when the app
    /// pauses.
    /// </summary>
    private Tween waitAddGoldT;

    public override SubscriptionItem Item { get { return _subscriptionItem; } }
    public SubscriptionContextGold ActiveSubContext { get { return _activSubContext; } }

    public SubscriptionControllerGold( ) {
    }

    public override void SetSubsciptionItem( SubscriptionItem subItem ) {
      _subscriptionItem = (SubscriptionItemGold)subItem;
    }

    /// <summary>
    /// On pause the timer stops. On resume, payouts that fell due meanwhile are credited at once
    /// and the timer is armed for the next one.
    /// </summary>
    public override void OnApplicationPause( bool paused ) {
      if( paused ) {
        WaitAddGold( false );
      } else {
        CheckMissedPay( );
        CheckFuturePay( );
      }
    }

    /// <summary>
    /// InitSubscription runs first so the checks see the stored record.
    /// </summary>
    public override void Init( ) {
      InitSubscription( );
      CheckMissedPay( );
      CheckFuturePay( );
    }

    /// <summary>
    /// Any earlier subscription is cleared before the new record is written, which also raises
    /// OnResolveSubscription. countPay is DurationDays, and the period is the seconds from now to
    /// validThru: validThru 30 days ahead with DurationDays 30 gives 2592000 seconds and a
    /// periodPay of 86400.
    /// </summary>
    public override void OnSubscriptionPurchased( int validThru ) {
      WaitAddGold( false );
      ResolveSubscription( );

      string nameSub = _subscriptionItem.SKU;
      DateTime dateStart = DateTime.Now;
      int countPay = _subscriptionItem.DurationDays;
      int donePay = 0;
      int periodAction = validThru - (int)WWWUtils.ConvertToTimestamp( dateStart );

      Debug.LogFormat( "SubscriptionControllerGold::OnSubscriptionPurchased validThru {0} ({1}); Date Start {2} ({3}); PeriodSub {4}", validThru, WWWUtils.UnixTimeStampToDateTime( validThru ), (int)WWWUtils.ConvertToTimestamp( dateStart ), dateStart, periodAction );

      PlayerPrefs.SetString( SUBSCRIPTION_NAME_MASK + _subscriptionItem.SKU, nameSub );
      PlayerPrefs.SetInt( SUBSCRIPTION_PERIOD_MASK + _subscriptionItem.SKU, periodAction );
      PlayerPrefs.SetInt( SUBSCRIPTION_DURATION_MASK + _subscriptionItem.SKU, countPay );
      PlayerPrefs.SetInt( SUBSCRIPTION_WORKSDAY_MASK + _subscriptionItem.SKU, donePay );
      PlayerPrefs.SetInt( SUBSCRIPTION_STARTDATE_MASK + _subscriptionItem.SKU, (int)(WWWUtils.ConvertToTimestamp( dateStart )) );
      PlayerPrefs.Save( );

      // The first GoldDaily is credited at purchase while donePay stays 0, so the next timed
      // payout falls one periodPay after the start. GoldDaily must parse as an int, or int.Parse
      // throws.
      AddGold( int.Parse( _subscriptionItem.GoldDaily ) );

      InitSubscription( );
      CheckFuturePay( );
    }

    /// <summary>
    /// Missing keys default to an empty name and zeros, so 0 of 0 payouts leaves the item
    /// AVAILABLE.
    /// </summary>
    void InitSubscription( ) {
      string nameSub = PlayerPrefs.GetString( SUBSCRIPTION_NAME_MASK + _subscriptionItem.SKU, string.Empty );
      _activSubContext = new SubscriptionContextGold(
        _subscriptionItem,
        nameSub,
        WWWUtils.UnixTimeStampToDateTime( PlayerPrefs.GetInt( SUBSCRIPTION_STARTDATE_MASK + _subscriptionItem.SKU, 0 ) ),
        PlayerPrefs.GetInt( SUBSCRIPTION_PERIOD_MASK + _subscriptionItem.SKU, 0 ),
        PlayerPrefs.GetInt( SUBSCRIPTION_DURATION_MASK + _subscriptionItem.SKU, 0 ),
        PlayerPrefs.GetInt( SUBSCRIPTION_WORKSDAY_MASK + _subscriptionItem.SKU, 0 ) );
      _activSubContext.sItem.ExpirationTime = _activSubContext.dateEnd;

      if( _activSubContext.donePay < _activSubContext.countPay ) {
        _activSubContext.sItem.State = SubscriptionItemState.ACTIVATE;
      } else {
        _activSubContext.sItem.State = SubscriptionItemState.AVAILABLE;
      }
    }

    /// <summary>
    /// Credits every payout that fell due while the app was closed or paused. Once all payouts are
    /// done, the subscription is resolved instead.
    /// </summary>
    void CheckMissedPay( ) {
      if( _activSubContext != null && _activSubContext.nameSub != string.Empty ) {
        if( _activSubContext.donePay < _activSubContext.countPay ) {
          // Payouts still due are those with a whole period left before dateEnd plus one (none once
          // dateEnd is past); anything beyond that and donePay is owed now. Example: countPay 30,
          // periodPay 86400, 10 days left, donePay 15 gives 30-11-15 = 4.
          int countMissetPays = _activSubContext.countPay - Math.Max( 0, (int)(_activSubContext.dateEnd - DateTime.Now).TotalSeconds / _activSubContext.periodPay + 1 ) - _activSubContext.donePay;

          // donePay is saved after each credit, so a payout already given is not counted again on
          // the next load. A count of zero or less pays nothing.
          for( int i = 0; i < countMissetPays; i++ ) {
            AddGold( int.Parse( ( (SubscriptionItemGold)_activSubContext.sItem ).GoldDaily ) );
            _activSubContext.donePay++;
            PlayerPrefs.SetInt( SUBSCRIPTION_WORKSDAY_MASK + _subscriptionItem.SKU, _activSubContext.donePay );
            PlayerPrefs.Save( );
          }
        } else {
          ResolveSubscription( );
        }
      }
    }

    /// <summary>
    /// Also called after each timed payout, so the timer chain goes on until donePay reaches
    /// countPay, and then the subscription is resolved.
    /// </summary>
    void CheckFuturePay( ) {
      if( _activSubContext != null && _activSubContext.nameSub != string.Empty ) {
        if( _activSubContext.donePay < _activSubContext.countPay ) {
          WaitAddGold( true );
        } else {
          ResolveSubscription( );
        }
      }
    }

    /// <summary>
    /// The wallet is fetched on first use, so AppController's model must exist by the first payout.
    /// </summary>
    void AddGold( int count ) {
      if( wallet == null ){
        wallet = AppController.Instance.Model.Wallet;
      }
      wallet.Gold += count;
    }

    /// <summary>
    /// All five keys are zeroed, then InitSubscription rebuilds the empty context, leaving the item
    /// AVAILABLE before the event fires.
    /// </summary>
    protected override void ResolveSubscription( ) {
      if( _activSubContext != null ) {
        _activSubContext.sItem.State = SubscriptionItemState.AVAILABLE;
      }
      PlayerPrefs.SetString( SUBSCRIPTION_NAME_MASK + _subscriptionItem.SKU, string.Empty );
      PlayerPrefs.SetInt( SUBSCRIPTION_PERIOD_MASK + _subscriptionItem.SKU, 0 );
      PlayerPrefs.SetInt( SUBSCRIPTION_DURATION_MASK + _subscriptionItem.SKU, 0 );
      PlayerPrefs.SetInt( SUBSCRIPTION_WORKSDAY_MASK + _subscriptionItem.SKU, 0 );
      PlayerPrefs.SetInt( SUBSCRIPTION_STARTDATE_MASK + _subscriptionItem.SKU, 0 );
      PlayerPrefs.Save( );
      
      InitSubscription( );
      base.ResolveSubscription( );
    }

    IEnumerator WaitToAddGold( ) {
      int periodToNextPay = Convert.ToInt32( _activSubContext.dateStart.AddSeconds( Convert.ToDouble( ( _activSubContext.donePay + 1 ) * _activSubContext.periodPay ) ).Subtract( DateTime.Now ).TotalSeconds );
      yield return new WaitForSeconds( periodToNextPay );

      AddGold( int.Parse( ( (SubscriptionItemGold)_activSubContext.sItem ).GoldDaily ) );
      _activSubContext.donePay++;
      PlayerPrefs.SetInt( SUBSCRIPTION_WORKSDAY_MASK + _subscriptionItem.SKU, _activSubContext.donePay );
      PlayerPrefs.Save( );

      CheckFuturePay( );
    }

    /// <summary>
    /// true arms the timer for the next payout; false only stops it. The due time is dateStart plus
    /// (donePay + 1) times periodPay: a 10:00 start with periodPay 3600 and donePay 2 gives 13:00.
    /// A time already past is paid on the first update.
    /// </summary>
    void WaitAddGold( bool isStart ) {
      if( isStart ) {
        if( waitAddGoldT != null ) {
          waitAddGoldT.Kill( );
        }

        int timGladPause = 0;
        int periodToNextPay = Convert.ToInt32( _activSubContext.dateStart.AddSeconds( Convert.ToDouble( ( _activSubContext.donePay + 1 ) * _activSubContext.periodPay ) ).Subtract( DateTime.Now ).TotalSeconds );
        DateTime dateAddGold = DateTime.Now.AddSeconds( periodToNextPay );

        // The tween is only an endless ticker for OnUpdate, which compares the wall clock on each
        // update rather than counting tween time.
        waitAddGoldT = DOTween.To( ( ) => timGladPause, x => timGladPause = timGladPause, 1, 1f );
        waitAddGoldT.SetLoops( -1 );
        waitAddGoldT.OnUpdate( ( ) => {
          if( dateAddGold.CompareTo( DateTime.Now ) <= 0 ) {
            AddGold( int.Parse( ( (SubscriptionItemGold)_activSubContext.sItem ).GoldDaily ) );
            _activSubContext.donePay++;
            PlayerPrefs.SetInt( SUBSCRIPTION_WORKSDAY_MASK + _subscriptionItem.SKU, _activSubContext.donePay );
            PlayerPrefs.Save( );

            // The current timer is killed before CheckFuturePay arms the next one and replaces
            // waitAddGoldT.
            waitAddGoldT.Kill( );
            CheckFuturePay( );
          }
        } );
      } else {
        if( waitAddGoldT != null ) {
          waitAddGoldT.Kill( );
        }
      }
    }
  }

  /// <summary>
  /// Keeps a slug type granted through SubscriptionManager while the stored subscription is before
  /// dateEnd.
  /// </summary>
  public class SubscriptionControllerSlug : SubscriptionController {
    private SubscriptionItemSlug _subscriptionItem;

    private SubscriptionContextSlug _activSubContext;

    private Tween waitEndSub;

    public override SubscriptionItem Item { get { return _subscriptionItem; } }

    public SubscriptionControllerSlug( ) {
    }

    public override void SetSubsciptionItem( SubscriptionItem subItem ) {
      _subscriptionItem = (SubscriptionItemSlug)subItem;
    }

    /// <summary>
    /// On resume the end date is checked again: a subscription that expired while paused ends at
    /// once, otherwise the timer is armed again.
    /// </summary>
    public override void OnApplicationPause( bool paused ) {
      if( paused ) {
        WaitEndSub( false );
      } else {
        CheckEndSub( );
      }
    }

    public override void Init( ) {
      InitSubscription( );
      CheckEndSub( );
    }

    /// <summary>
    /// The earlier record is cleared first. Only the name, the period and the start are stored, the
    /// period being the seconds from now to validThru.
    /// </summary>
    public override void OnSubscriptionPurchased( int validThru ) {
      ResolveSubscription( );

      string nameSub = _subscriptionItem.SKU;
      DateTime dateStart = DateTime.Now;
      int countPay = _subscriptionItem.DurationDays;
      int periodAction = validThru - (int)WWWUtils.ConvertToTimestamp( dateStart );

      PlayerPrefs.SetString( SUBSCRIPTION_NAME_MASK + _subscriptionItem.SKU, nameSub );
      PlayerPrefs.SetInt( SUBSCRIPTION_PERIOD_MASK + _subscriptionItem.SKU, periodAction );
      PlayerPrefs.SetInt( SUBSCRIPTION_STARTDATE_MASK + _subscriptionItem.SKU, (int)( WWWUtils.ConvertToTimestamp( dateStart ) ) );
      PlayerPrefs.Save( );

      InitSubscription( );
      CheckEndSub( );
    }

    /// <summary>
    /// The slug is granted only when a record exists and now is before dateEnd; the early return
    /// skips the AVAILABLE fallback.
    /// </summary>
    void InitSubscription( ) {
      string nameSub = PlayerPrefs.GetString( SUBSCRIPTION_NAME_MASK + _subscriptionItem.SKU, string.Empty );
      _activSubContext = new SubscriptionContextSlug(
        _subscriptionItem,
        nameSub,
        WWWUtils.UnixTimeStampToDateTime( PlayerPrefs.GetInt( SUBSCRIPTION_STARTDATE_MASK + _subscriptionItem.SKU, 0 ) ),
        PlayerPrefs.GetInt( SUBSCRIPTION_PERIOD_MASK + _subscriptionItem.SKU, 0 ) );
      _activSubContext.sItem.ExpirationTime = _activSubContext.dateEnd;

      if( _activSubContext != null && _activSubContext.nameSub != string.Empty ) {
        if( DateTime.Now.CompareTo( _activSubContext.dateEnd ) < 0 ) {
          _activSubContext.sItem.State = SubscriptionItemState.ACTIVATE;
          SetSlugAvailable( true );
          return;
        }
      }

      _activSubContext.sItem.State = SubscriptionItemState.AVAILABLE;
    }

    /// <summary>
    /// SubscriptionManager ignores a duplicate add and the removal of an absent type.
    /// </summary>
    void SetSlugAvailable( bool isAvailable ) {
      if( isAvailable ) {
        DonDestroyMonoSingleton<SubscriptionManager>.Instance.AddSubscribeBlaster( _subscriptionItem.SlugType );
      } else {
        DonDestroyMonoSingleton<SubscriptionManager>.Instance.RemoveSubscribeBlaster( _subscriptionItem.SlugType );
      }
    }

    /// <summary>
    /// An expired subscription withdraws the slug and clears its record; an active one waits for
    /// dateEnd.
    /// </summary>
    void CheckEndSub( ) {
      if( _activSubContext != null && _activSubContext.nameSub != string.Empty ) {
        if( DateTime.Now.CompareTo( _activSubContext.dateEnd ) < 0 ) {
          WaitEndSub( true );
        } else {
          ResetItem( );
          ResolveSubscription( );
        }
      }
    }

    void ResetItem( ) {
      SetSlugAvailable( false );
      Debug.Log( "End SLug!!!!!!!!!!" );
    }

    /// <summary>
    /// Clears the three keys this controller writes, rebuilds the empty context and then raises the
    /// event.
    /// </summary>
    protected override void ResolveSubscription( ) {
      if( _activSubContext != null ) {
        _activSubContext.sItem.State = SubscriptionItemState.AVAILABLE;
      }
      PlayerPrefs.SetString( SUBSCRIPTION_NAME_MASK + _subscriptionItem.SKU, string.Empty );
      PlayerPrefs.SetInt( SUBSCRIPTION_PERIOD_MASK + _subscriptionItem.SKU, 0 );
      PlayerPrefs.SetInt( SUBSCRIPTION_STARTDATE_MASK + _subscriptionItem.SKU, 0 );
      PlayerPrefs.Save( );

      InitSubscription( );
      base.ResolveSubscription( );
    }

    /// <summary>
    /// Same ticker pattern as the gold timer, with the end date taken when the timer is armed. When
    /// that date is reached, the slug is withdrawn and the record cleared.
    /// </summary>
    void WaitEndSub( bool isStart ) {
      if( isStart ) {
        if( waitEndSub != null ) {
          waitEndSub.Kill( );
        }

        int timerTopChange = 0;
        DateTime dateEndSub = _activSubContext.dateEnd;

        waitEndSub = DOTween.To( ( ) => timerTopChange, x => timerTopChange = timerTopChange, 1, 1f );
        waitEndSub.SetLoops( -1 );
        waitEndSub.OnUpdate( ( ) => {
          if( dateEndSub.CompareTo( DateTime.Now ) <= 0 ) {
            waitEndSub.Kill( );
            ResetItem( );
            ResolveSubscription( );
          }
        } );
      } else {
        if( waitEndSub != null ) {
          waitEndSub.Kill( );
        }
      }
    }
  }

  /// <summary>
  /// Holds the item only. Its state is set by SubscriptionManager from
  /// ShopModel.AvailableMultiplier, and the lifecycle calls do nothing here.
  /// </summary>
  public class SubscriptionControllerMultiplier : SubscriptionController {
    private SubscriptionItemMultiplier _subscriptionItem;

    public override SubscriptionItem Item { get { return _subscriptionItem; } }

    public SubscriptionControllerMultiplier( ) {
    }

    public override void SetSubsciptionItem( SubscriptionItem subItem ) {
      _subscriptionItem = (SubscriptionItemMultiplier)subItem;
    }

    public override void OnApplicationPause( bool paused ) {
    }

    public override void Init( ) {
    }

    public override void OnSubscriptionPurchased( int validThru ) {
    }

    protected override void ResolveSubscription( ) {
      base.ResolveSubscription( );
    }
  }
}

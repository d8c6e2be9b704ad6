/*
 * Plain records of one subscription's timing as restored from storage; the gold variant adds
 * payout counters.
 */
using Mivezo.Domain.Shops;
using System;

namespace Mivezo.InAppPurchases {
  public abstract class SubscriptionContext {
    public SubscriptionItem sItem;
    public string nameSub;
    public DateTime dateEnd;
    public DateTime dateStart;
    public int periodSub;

    public SubscriptionContext( SubscriptionItem sItem, string nameSub, DateTime dateStart, int periodSub ) {
      this.sItem = sItem;
      this.nameSub = nameSub;
      this.dateStart = dateStart;
      // periodSub is in seconds, so a 12:00 start with periodSub 3600 ends at 13:00.
      this.dateEnd = dateStart.AddSeconds( periodSub );
      this.periodSub = periodSub;
    }
  }

  public class SubscriptionContextGold : SubscriptionContext {
    public int countPay;        // количество выплат
    public int donePay;         // сколько выплат уже сделано
    public int periodPay;       // период через который открывается доступ к следующей выплате

    public SubscriptionContextGold( SubscriptionItem sItem, string nameSub, DateTime dateStart, int periodSub, int countPay, int donePay ) : base( sItem, nameSub, dateStart, periodSub ) {
      this.countPay = countPay;
      this.donePay = donePay;
      // Integer division spreads the period over the payouts and drops the remainder: 2592000
      // seconds over 30 payouts gives 86400. A countPay of zero or less gives 0.
      this.periodPay = countPay > 0 ? periodSub / countPay : 0;
    }

    /// <summary>
    /// True while payouts remain, regardless of dateEnd.
    /// </summary>
    public bool IsSubscriptionActive( ) {
      return donePay < countPay;
    }
  }

  public class SubscriptionContextSlug : SubscriptionContext {
    public SubscriptionContextSlug( SubscriptionItem sItem, string nameSub, DateTime dateStart, int periodSub ) : base( sItem, nameSub, dateStart, periodSub ) {
    }
  }
}

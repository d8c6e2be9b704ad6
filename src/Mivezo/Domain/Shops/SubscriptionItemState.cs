/*
 * Lists the four states of a subscription item, numbered 0 to 3.
 */
namespace Mivezo.Domain.Shops
{
    public enum SubscriptionItemState
    {
        AVAILABLE = 0,
        UNAVAILABLE = 1,
        ACTIVATE = 2,
        HISTORY = 3
    }
}

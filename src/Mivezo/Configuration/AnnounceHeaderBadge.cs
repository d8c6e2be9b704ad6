/*
 * Badges an announcement header can carry; None is the zero value.
 */
namespace Mivezo.Configuration
{
    public enum AnnounceHeaderBadge
    {
        None = 0,
        New = 1,
        Hit = 2,
        Discount = 3,
        SpecialOffer = 4,
        Vip = 5
    }
}

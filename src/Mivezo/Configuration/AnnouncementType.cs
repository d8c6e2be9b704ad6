/*
 * Announcement kinds, from unlocks and offers to balance and multiplier notices; None is zero.
 */
namespace Mivezo.Configuration
{
    public enum AnnouncementType
    {
        None = 0,
        Unlock = 1,
        UnlockAssistant = 2,
        SpecialOffer = 3,
        LimitedOffer = 4,
        VipOffer = 5,
        LowBalance = 6,
        RewardMultiplier = 7
    }
}

/*
 * Three states a level can be in, from locked through unlocked to completed.
 */
namespace Mivezo.Domain.Game.UI
{
    public enum LevelStatus
    {
        Locked = 0,
        Unlocked = 1,
        Completed = 2
    }
}

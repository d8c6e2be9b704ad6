/*
 * The local player's duel outcome, picked by comparing both fighters' remaining health.
 */
namespace Mivezo.Multiplayer
{
    public enum DuelResult
    {
        Won,
        Lost,
        /// <summary>
        /// Equal scores, such as 0 against 0 when both fighters die.
        /// </summary>
        Draw
    }
}

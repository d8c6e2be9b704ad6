namespace Mivezo.Domain.Game.UI
{
    /// <summary>
    /// How a level is played: a story mission, a duel in the arena (with a boss or another player),
    /// the safe base, a training ground, or an echo of a level, where a star needs its objective
    /// met again in the run just played.
    /// </summary>
    public enum LevelType
    {
        Action = 0,
        Arena = 1,
        SafeBase = 2,
        Training = 3,
        Echo = 4
    }
}

namespace Mivezo.Domain.Game.UI
{
    /// <summary>
    /// How a level is played: a story mission, a duel in the arena, or the safe base.
    /// </summary>
    public enum LevelType
    {
        Action = 0,
        Arena = 1,
        SafeBase = 2
    }
}

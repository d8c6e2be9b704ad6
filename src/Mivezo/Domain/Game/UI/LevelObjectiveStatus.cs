namespace Mivezo.Domain.Game.UI
{
    /// <summary>
    /// The best result of a level's objective over all the times it was played.
    /// </summary>
    public enum LevelObjectiveStatus
    {
        None = 0,
        Success = 1,
        Fail = 2
    }
}

namespace Mivezo.Domain.Game.Mission
{
    /// <summary>
    /// The result of an objective in the mission being played, as the level item keeps it.
    /// </summary>
    public enum LevelItemObjectiveState
    {
        None = 0,
        Complete = 1,
        Failed = 2
    }
}

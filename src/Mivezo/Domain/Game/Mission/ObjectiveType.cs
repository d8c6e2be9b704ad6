namespace Mivezo.Domain.Game.Mission
{
    /// <summary>
    /// The kind of a mission objective. The value is also the objective's index among the level's
    /// results and rewards: the main objective is 0, the two bonus objectives 1 and 2.
    /// </summary>
    public enum ObjectiveType
    {
        Main = 0,
        BonusFirst = 1,
        BonusSecond = 2,
        Auxiliary = 3
    }
}

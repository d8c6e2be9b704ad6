namespace Mivezo.Domain
{
    /// <summary>
    /// What a mission is doing: being played, showing a cut scene, or over.
    /// </summary>
    public enum GameState
    {
        Play = 0,
        CutScene = 1,
        Survival = 2,
        Won = 3,
        Failed = 4
    }
}

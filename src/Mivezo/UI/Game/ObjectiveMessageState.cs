namespace Mivezo.UI.Game
{
    /// <summary>
    /// How an objective ended, as its result message shows it.
    /// </summary>
    public enum ObjectiveMessageState
    {
        Complete = 0,
        Fail = 1
    }
}

namespace Mivezo.UI.Game
{
    /// <summary>
    /// What an objective's checkbox shows: not done yet, done, or failed.
    /// </summary>
    public enum ObjectiveCheckboxState
    {
        Unset = 0,
        Checked = 1,
        Failed = 2
    }
}

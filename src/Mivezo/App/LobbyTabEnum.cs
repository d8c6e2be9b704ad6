namespace Mivezo.App
{
    /// <summary>
    /// The lobby's lists of foes; a tab's value indexes its button and its scrolled list.
    /// </summary>
    public enum LobbyTabEnum
    {
        All = 0,
        Friends = 1
    }
}

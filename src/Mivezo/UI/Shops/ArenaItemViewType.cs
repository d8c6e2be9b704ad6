namespace Mivezo.UI.Shops
{
    /// <summary>
    /// The state an arena foe's card shows: nothing yet, new, locked, acquired (ready), or waiting
    /// to be equipped.
    /// </summary>
    public enum ArenaItemViewType
    {
        None,
        New,
        Locked,
        Acquired,
        NeedEquip
    }
}

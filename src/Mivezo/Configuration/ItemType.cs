namespace Mivezo.Configuration
{
    /// <summary>
    /// The kinds of shop items a recommendation names.
    /// </summary>
    public enum ItemType
    {
        None = 0,
        Slug = 1,
        Blaster = 2,
        Armor = 3,
        Ally = 4,
        Consumable = 5
    }
}

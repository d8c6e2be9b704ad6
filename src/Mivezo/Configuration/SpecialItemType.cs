namespace Mivezo.Configuration
{
    /// <summary>
    /// The kinds of things a special pack holds.
    /// </summary>
    public enum SpecialItemType
    {
        Slug = 0,
        Blaster = 1,
        Armor = 2,
        Ally = 3,
        Consumable = 4,
        Gold = 5
    }
}

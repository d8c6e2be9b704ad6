namespace CytaVan.Core
{
    /// <summary>
    /// The kinds of consumables. Health is the name some screens give HealthIncrease.
    /// </summary>
    public enum ConsumableType
    {
        None = 0,
        HealthIncrease = 1,
        ArmorBoost = 2,
        SpeedBoost = 3,
        SlugFood = 4,
        Health = HealthIncrease
    }
}

namespace CytaVan.Core
{
    /// <summary>
    /// The kinds of consumables. The health consumable goes by several names in the screens and
    /// tutorials (a medkit, a medicine, the health booster, the first kind); they all name
    /// HealthIncrease.
    /// </summary>
    public enum ConsumableType
    {
        None = 0,
        HealthIncrease = 1,
        ArmorBoost = 2,
        SpeedBoost = 3,
        SlugFood = 4,
        Health = HealthIncrease,
        Medkit = HealthIncrease,
        Medicine = HealthIncrease,
        BoosterHealth = HealthIncrease,
        Boost = HealthIncrease,
        CW = HealthIncrease,
        First = HealthIncrease
    }
}

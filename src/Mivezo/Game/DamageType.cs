namespace Mivezo.Game
{
    /// <summary>
    /// How a hit reaches its target: straight on, or from the splash of an explosion nearby.
    /// </summary>
    public enum DamageType
    {
        Direct = 0,
        Splash = 1
    }
}

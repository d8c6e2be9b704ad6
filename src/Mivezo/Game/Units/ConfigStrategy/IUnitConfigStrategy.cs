namespace Mivezo.Game.Units.ConfigStrategy
{
    /// <summary>
    /// Builds a unit's model of type T from the game's configuration and the unit's prefab values.
    /// </summary>
    public interface IUnitConfigStrategy<T>
    {
        void LoadConfiguration(ref T model);
    }
}

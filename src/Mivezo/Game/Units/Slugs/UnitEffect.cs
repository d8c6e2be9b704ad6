using CytaVan.Core.Command;

namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// An effect laid on a unit for a time: a command on the unit's object that ends when its time is
    /// up, when the unit dies, or when it is dispelled.
    /// </summary>
    public abstract class UnitEffect : MonoCommand
    {
    }
}

using CytaVan.Core.Command;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;

namespace Mivezo.Game.Units
{
    /// <summary>
    /// The first-aid kit's boost: it heals the unit by the health its properties give, at once.
    /// Args: the unit's model, the consumable's properties.
    /// </summary>
    public class FirstAidKit : MonoCommand<FirstAidKit>
    {
        public FirstAidKit()
        {
        }

        protected override void OnStart(object[] args)
        {
            Unit unit = (Unit)args[0];
            ConsumableProperties config = (ConsumableProperties)args[1];
            if (unit != null && config != null && !unit.IsDead())
            {
                unit.AddHealth(config.Health);
            }
            Finish(true);
        }
    }
}

using System;
using Mivezo.Configuration;

namespace Mivezo.Game.Units
{
    /// <summary>
    /// Whom a consumable's boost goes to: the target found for the consumable's figures, on whose
    /// object the boost's command is run.
    /// </summary>
    public interface ITarget
    {
        void Apply(Type typeOfBoost, ConsumableProperties config);

        object FindTarget(ConsumableProperties config);
    }
}

/*
 * Wagon is a Mechanism whose health and speed come either from explicit values or from the Health
 * and Speed of a WagonConfig or EnemyWagonConfig.
 */
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using UnityEngine;

namespace Mivezo.Domain.Game.Units.Mechanisms
{
    public class Wagon : Mechanism
    {
        public Wagon(float maxHealth, float speed) : base(maxHealth, speed)
        {
        }

        public Wagon(WagonConfig config) : base(config.Health, config.Speed)
        {
        }

        public Wagon(EnemyWagonConfig config) : base(config.Health, config.Speed)
        {
        }
    }
}

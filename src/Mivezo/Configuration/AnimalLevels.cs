/*
 * Gives animal units a damage value and an evasion value.
 */
namespace Mivezo.Configuration
{
    public class AnimalLevels : BaseUnitConfig
    {
        public float Damage = 1f;

        public float Evasion = 0.1f;
    }
}

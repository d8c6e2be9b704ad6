/*
 * Holds the movement, health and sensing settings that every unit level shares.
 */
namespace Mivezo.Configuration
{
    public class BaseUnitConfig : BasePriceConfig
    {
        public float WalkSpeed;
        public float RunSpeed;
        public float Health;
        public float SocialRadius;
        public float ViewRadius = 10;
        public float ViewAngle = 120;
    }
}

/*
 * Holds a wagon's health and speed as plain public fields.
 */
namespace Mivezo.Configuration
{
    public class WagonConfig
    {
        public float Health;
        public float Speed;
    }
}

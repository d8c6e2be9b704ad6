/*
 * An enemy wagon's health and speed, held as plain public fields.
 */
namespace Mivezo.Configuration
{
    public class EnemyWagonConfig
    {
        public float Health;
        public float Speed;
    }
}

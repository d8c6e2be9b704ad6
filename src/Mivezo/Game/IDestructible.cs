namespace Mivezo.Game
{
    /// <summary>
    /// Something a hit can damage.
    /// </summary>
    public interface IDestructible
    {
        void OnDamage(float damage, Attacker attacker = null);
    }
}

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// The enemy stands where it is until something else is asked of it.
    /// </summary>
    public class IdleState : EnemyState
    {
        protected override void OnStart(object[] args)
        {
            Stop();
        }
    }
}

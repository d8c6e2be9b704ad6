using UnityEngine;

namespace Mivezo.Game.Units.Player.Strategy
{
    /// <summary>
    /// How a player fights in his kind of mission: when he loads and fires, and what he does when
    /// his target changes or dies.
    /// </summary>
    public interface IBehaviorStrategy
    {
        void OnUpdate();
        void OnAttackTargetChanged(Transform target);
        void OnEnemyKilled();
        void OnStateChanged(PlayerState state);
        void OnStandUp();
    }
}

using Mivezo.Domain.Game.Units;
using UnityEngine;

namespace Mivezo.Game.Units.Player.Strategy
{
    /// <summary>
    /// The player of a story mission: while he has a target he loads his blaster and fires the slug
    /// loaded whenever it is ready and the target is within the blaster's range.
    /// </summary>
    public class ActionBehaviorStrategy : BehaviorStrategy
    {
        public ActionBehaviorStrategy(PlayerController controller) : base(controller)
        {
        }

        public override void OnUpdate()
        {
            if (CanFight() && IsSlugReady())
            {
                Attack();
            }
        }

        protected virtual void Attack()
        {
            if (Controller.NextSlug == null || !Controller.CanAttack)
            {
                return;
            }
            float range = (Controller.Model as Humanoid).Blaster.Range;
            if (Vector3.SqrMagnitude(Controller.AttackTarget.position - Controller.Transform.position) < range * range)
            {
                Fire<FireCommand>();
                Controller.UpdateNextFire();
            }
        }
    }
}

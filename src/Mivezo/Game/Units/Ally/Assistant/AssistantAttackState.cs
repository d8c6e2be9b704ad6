/*
 * Drives the assistant through an attack. OnStart calls Setup with the run speed, the target's
 * position and a distance one less than the blaster's range. Each update keeps the path finder's
 * target on the attack target and halts movement while the target is within range. It fires
 * whenever the controller's next-fire time has come. The state finishes once the target is
 * destroyed or its unit is dead. OnFinish stops the path finder and zeroes the animator's
 * velocities.
 */
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using UnityEngine;

namespace Mivezo.Game.Units.Ally.Assistant
{
    /// <summary>
    /// The assistant closes in to its blaster's range of its target and shoots it each time its
    /// blaster is ready, until the target is gone or dead.
    /// </summary>
    public class AssistantAttackState : AssistantState
    {
        protected override void OnStart(object[] args)
        {
            Setup(Controller.Model.RunSpeed, Controller.AttackTarget.position, Range - 1f, 5f, false);
        }

        private float Range
        {
            get { return ((Humanoid)Controller.Model).Blaster.Range; }
        }

        protected override void OnUpdate()
        {
            Transform target = Controller.AttackTarget;
            if (target == null)
            {
                Finish(true);
                return;
            }
            UnitController targetUnit = target.GetComponent<UnitController>();
            // A target with no UnitController is still attacked, but one whose controller has no
            // model counts as dead.
            if (targetUnit != null && (targetUnit.Model == null || targetUnit.Model.IsDead()))
            {
                Finish(true);
                return;
            }
            Controller.PathFinder.target.position = target.position;
            // With range 10, a target 9.5 away stops movement and may be fired on, while one 12
            // away is chased without firing.
            bool inRange = (target.position - Controller.Transform.position).magnitude <= Range;
            Controller.PathFinder.canMove = !inRange;
            MoveAnimation();
            if (inRange && Controller.NextFire <= Time.time)
            {
                Fire(target);
            }
        }

        private void Fire(Transform target)
        {
            Humanoid model = (Humanoid)Controller.Model;
            Controller.Animator.SetTrigger("OnFire");
            IDestructible destructible = target.GetComponent<IDestructible>();
            // A target without IDestructible still plays the fire animation and uses up the shot.
            if (destructible != null)
            {
                destructible.OnDamage(model.Blaster.Damage, new Attacker(Controller.GetType(), Controller.Transform, model.Blaster.GetType(), SlugType.None, DamageType.Direct));
            }
            Controller.UpdateNextFire();
        }

        protected override void OnFinish()
        {
            Controller.PathFinder.canMove = false;
            Controller.Animator.SetFloat("VelocityX", 0);
            Controller.Animator.SetFloat("VelocityY", 0);
        }
    }
}

/*
 * Holds the attack logic for the local networked player, which fires through NetFireCommand when
 * the target is in blaster range, and an empty behavior strategy for remote players.
 */
using UnityEngine;
using CytaVan.Core.Command;
using Mivezo.Domain.Game.Units;
using Mivezo.Game.Units.Player;
using Mivezo.Game.Units.Player.Strategy;

namespace Mivezo.Game.Units.NetPlayer.Strategy
{
    public class NetLocalActionBehaviorStrategy : ActionBehaviorStrategy
    {
        private NetFireCommand _fireCommand;

        public NetLocalActionBehaviorStrategy(PlayerController controller) : base(controller)
        {
        }

        protected override void Attack()
        {
            if (Controller.NextSlug == null)
            {
                return;
            }

            if (!Controller.CanAttack)
            {
                return;
            }
          
            // Comparing squared distances avoids a square root: with a blaster range of 10, a
            // target 8 away gives 64 < 100 and fires, while one exactly 10 away does not. Model
            // must be a Humanoid.
            if (Vector3.SqrMagnitude(Controller.AttackTarget.position - Controller.Transform.position) < Mathf.Pow((Controller.Model as Humanoid).Blaster.Range, 2))
            {
                bool fireTPPShut = true;

                // assume that the crystalid should not have fire trace
                if (Controller.NextSlug.Type == Configuration.SlugType.Crystalid)
                {
                    fireTPPShut = false;                   
                }

                _fireCommand = NetFireCommand.ExecuteOn<NetFireCommand>(Controller.GameObject, Controller, Controller.NextSlug, fireTPPShut);

                // The fire timer moves on only after a shot; an out-of-range target leaves it
                // unchanged.
                Controller.UpdateNextFire();
            }
        }
    }

    /// <summary>
    /// Adds nothing to BehaviorStrategy, so remote players run none of the local attack logic
    /// above.
    /// </summary>
    public class NetRemoteActionBehaviorStrategy : BehaviorStrategy
    {
        public NetRemoteActionBehaviorStrategy(PlayerController controller) : base(controller)
        { 

        }
    }
}

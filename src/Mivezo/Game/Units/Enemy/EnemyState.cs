using CytaVan.Core.State;
using UnityEngine;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// A state of an enemy's state machine, with the moves its states share: going somewhere with the
    /// path finder, standing still, and turning to a point.
    /// </summary>
    public abstract class EnemyState : MonoState
    {
        private const string ANIMATOR_SPEED = "Speed";

        public EnemyController Controller
        {
            get { return StateMachine.Controller as EnemyController; }
        }

        /// <summary>
        /// Sends the enemy to the point at the speed; false when it has no path finder.
        /// </summary>
        protected bool GoTo(Vector3 point, float speed)
        {
            UnitPathFinder pathFinder = Controller.PathFinder;
            if (pathFinder == null)
            {
                return false;
            }
            pathFinder.enabled = true;
            pathFinder.MovementType = UnitController.UnitMovementType.Forward;
            pathFinder.target = Controller.MoveTarget;
            Controller.MoveTarget.position = point;
            pathFinder.speed = speed;
            pathFinder.canMove = true;
            pathFinder.canSearch = true;
            pathFinder.SearchPath();
            Controller.Animator.SetFloat(ANIMATOR_SPEED, speed);
            return true;
        }

        protected void Stop()
        {
            if (Controller.PathFinder != null)
            {
                Controller.PathFinder.canMove = false;
            }
            Controller.Animator.SetFloat(ANIMATOR_SPEED, 0f);
        }

        /// <summary>
        /// Squared distance on the ground from the enemy to the point.
        /// </summary>
        protected float SqrDistanceTo(Vector3 point)
        {
            Vector3 offset = point - Controller.Transform.position;
            offset.y = 0f;
            return offset.sqrMagnitude;
        }

        protected void TurnTo(Vector3 point)
        {
            Vector3 direction = point - Controller.Transform.position;
            direction.y = 0f;
            if (direction != Vector3.zero)
            {
                Controller.Transform.rotation = Quaternion.LookRotation(direction);
            }
        }
    }
}

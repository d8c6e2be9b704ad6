/*
 * Base state that moves an assistant unit toward a point and ends when it arrives or stops making
 * progress. Setup points the path finder at the target, sets speed and turning, and resets
 * progress tracking. MoveAnimation passes the path finder's ground-plane velocity to the animator.
 * CheckDistance is meant to be polled after Setup, because it relies on the stop radius and
 * baseline distance that Setup stores.
 */
using CytaVan.Core.State;
using UnityEngine;

namespace Mivezo.Game.Units.Ally.Assistant
{
    public class AssistantState : MonoState
    {
        protected const float STOP_DISTANCE = 0.2f;

        private const float HOLD_TIME = 0.5f;

        private float _prevDistance;

        private float _stopDistance;

        private float _holdTime;

        public AssistantController Controller
        {
            get
            {
                return StateMachine.Controller as AssistantController;
            }
        }

        protected void Setup(float speed, Vector3 targetPosition, float stopDistance = STOP_DISTANCE, float turningSpeed = 5f, bool canMove = true)
        {
            Controller.Model.CurrentSpeed = speed;
            Controller.PathFinder.speed = Controller.Model.CurrentSpeed;
            Controller.PathFinder.turningSpeed = turningSpeed;
            Controller.PathFinder.canMove = canMove;
            Controller.PathFinder.target.position = targetPosition;
            Controller.PathFinder.SearchPath();
            // Squared distance avoids a square root and is the baseline for the stall check.
            _prevDistance = (targetPosition - Controller.Transform.position).sqrMagnitude;
            _stopDistance = stopDistance;
            // A negative hold time means no stall timer is running.
            _holdTime = -1f;
        }

        protected void MoveAnimation()
        {
            var velocityX = Controller.PathFinder.MoveVelocity.x;
            var velocityY = Controller.PathFinder.MoveVelocity.z;
            if(Controller.RotateToTarget)
            {
                var commnd = GetComponent<RotateToCommand>();
                // Converts degrees to radians, then rotates the (x, z) velocity by that angle, so
                // 90 degrees turns (1, 0) into (0, 1).
                var angle = commnd.Angle / 180f * Mathf.PI;
                var rotatedX = velocityX * Mathf.Cos(angle) - velocityY * Mathf.Sin(angle);
                velocityY = velocityX * Mathf.Sin(angle) + velocityY * Mathf.Cos(angle);
                velocityX = rotatedX;
            }
            else
            {
                Controller.Animator.transform.localEulerAngles = Vector3.zero;
            }
            Controller.Animator.SetFloat("VelocityX", velocityX);
            Controller.Animator.SetFloat("VelocityY", velocityY);
        }

        protected void CheckDistance(bool checkStick = false)
        {
            var curDistance = (Controller.PathFinder.target.position - Controller.Transform.position).sqrMagnitude;
            // Compared squared, so a stop distance of 0.2 finishes below 0.04; there is no return
            // here, so the stall check still runs afterward.
            if (curDistance < _stopDistance * _stopDistance)
            {
                Finish(true);
            }

            if (!checkStick)
            {
                return;
            }

            // A change under 0.001 in squared distance since the last call counts as no progress.
            if (Mathf.Abs(_prevDistance - curDistance) < 0.001f)
            {
                if (_holdTime < 0f)
                {
                    // The first stalled call starts a 0.5 second timer; the state finishes only if
                    // the stall still holds once it expires.
                    _holdTime = Time.time + HOLD_TIME;
                }
                else if (_holdTime < Time.time)
                {
                    Finish(true);
                    return;
                }
            }
            else
            {
                // Any progress cancels the stall timer.
                _holdTime = -1f;
            }
            _prevDistance = curDistance;
        }
    }
}

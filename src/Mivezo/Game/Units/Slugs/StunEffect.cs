/*
 * Stuns a unit for a set time by stopping its pathfinding, state machine and walk animation,
 * telling the newer behaviour AI to stun, and setting a zero speed coefficient. OnFinish undoes
 * this. It resumes pathfinding and the state machine only when the unit has not fallen down, so a
 * fallen unit's movement stays off.
 */
using Mivezo.Domain.Game.Units;
using Mivezo.Game.Units.Player;
using Mivezo.Game.Units.Slugs.AI;
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    public class StunEffect : UnitEffect
    {
        private float _finishTime;
        private UnitController _controller;
        private GameObject _effect;

        public StunEffect()
        {
        }

        /// <summary>
        /// Expects args: UnitController, duration in seconds, effect prefab. A missing or fallen
        /// unit finishes the effect at once, before any state is changed.
        /// </summary>
        override protected void OnStart(params object[] args)
        {
            base.OnStart(args);
            _controller = (UnitController)args[0];

            if (_controller == null)
            {
                Finish(true);
                return;
            }

            if (_controller.IsFallDown)
            {
                Finish(true);
                return;
            }

            _finishTime = (float)args[1] + Time.time;

            if (_effect == null)
            {
				GameObject stunEffectInstance = (GameObject)args[2];
				if (stunEffectInstance != null)
				{
					_effect = Instantiate(stunEffectInstance, transform.position, Quaternion.identity) as GameObject;
					_effect.transform.parent = transform;
				}
			}

            if (_controller.NewVersionAI)
            {
                _controller.MyBehavior.Stun();
            }
            _controller.PathFinder.enabled = false;

            // Any running walk animation command is finished so the unit does not keep its walk
            // cycle while frozen.
            WalkAnimationCommand walkAnim = _controller.GetComponent<WalkAnimationCommand>();
            if (walkAnim != null)
            {
                walkAnim.Finish(true);
            }

            if (_controller.StateMachine.CurrentState != null)
            {
                _controller.StateMachine.CurrentState.enabled = false;
            }
            _controller.StateMachine.enabled = false;

            _controller.Animator.SetFloat("VelocityX", 0);
            _controller.Animator.SetFloat("VelocityY", 0);
            // A coefficient of 0 keyed by this type stops movement until OnFinish removes the same
            // key.
            _controller.Model.AddSpeedCoeficient(GetType(), 0);
        }

        private void Update()
        {
            if (_controller == null)
            {
                Finish(true);
                return;
            }

            if (_controller.Model.IsDead())
            {
                Finish(true);
                return;
            }

            if (_finishTime <= Time.time)
            {
                Finish(true);
                return;
            }
        }

        override protected void OnFinish()
        {
            base.OnFinish();
            if (_effect != null)
            {
                Destroy(_effect);
            }
            if (_controller != null)
            {
                if (_controller.NewVersionAI)
                {
                    _controller.MyBehavior.UnStun();
                }
                if (_controller.IsFallDown == false)
                {
                    _controller.PathFinder.enabled = true;
                    _controller.StateMachine.enabled = true;
                    // The paused state is re-enabled and then finished, so it ends instead of
                    // resuming.
                    if (_controller.StateMachine.CurrentState != null)
                    {
                        _controller.StateMachine.CurrentState.enabled = true;
						_controller.StateMachine.CurrentState.Finish(true);
                    }
                }
                // The speed key is removed whether or not the unit is down, because this step sits
                // outside the fall check.
                _controller.Model.RemoveSpeedCoeficient(GetType());
                _controller = null;
            }
        }
    }
}

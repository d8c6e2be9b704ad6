/*
 * Knocks a unit down for a set time with a random chance, freezing its movement, AI state and
 * animation while it is down, and stands it up again when the effect ends. OnStart sets
 * _knockedDown only when the roll succeeds. OnFinish checks that flag, so a failed roll or an
 * early return does not stand up a unit this effect never felled.
 */
using UnityEngine;
using Mivezo.Domain.Game.Units;
using Mivezo.Game.Units.Player;
using System;

namespace Mivezo.Game.Units.Slugs
{
    public class KnockBackEffect : UnitEffect
    {
		public KnockBackEffect ()
		{			
		}

        private float _finishTime;
        private UnitController _controller;
        private GameObject _effect;
        private bool _knockedDown;

        /// <summary>
        /// Expects args: UnitController, duration in seconds, chance from 0 to 1, optional effect
        /// prefab. A unit that is already down, falling or dead is left alone.
        /// </summary>
        override protected void OnStart(object[] args)
        {
            base.OnStart(args);

            _controller = (UnitController)args[0];
            _knockedDown = false;

            if (_controller == null)
            {
				return;
			}

            if (_controller.IsFallDown)
            {
                return;
            }

            AnimatorStateInfo stateInfo = _controller.Animator.GetCurrentAnimatorStateInfo(0);
            AnimatorStateInfo nextStateInfo = _controller.Animator.GetNextAnimatorStateInfo(0);

            if (stateInfo.IsName("FallDown") || nextStateInfo.IsName("FallDown") || _controller.Model.IsDead())
            {
                return;
            }

            _finishTime = (float)args[1] + Time.time;
            float chance = (float)args[2];
            float val = UnityEngine.Random.Range(0.0f, 1.0f);

            // With chance 0.3, a roll of 0.25 knocks the unit down, while a roll of 0.3 or higher
            // ends the effect at once; a chance of 0 never knocks down.
            if (val >= chance)
            {
                Finish(true);
                return;
            }

            _controller.OnFallDown();
            _knockedDown = true;

            if (_effect == null)
            {
				GameObject knockBackEffectInstance = (GameObject)args[3];
				if (knockBackEffectInstance != null)
				{
					_effect = Instantiate(knockBackEffectInstance, transform.position, Quaternion.identity) as GameObject;
					_effect.transform.parent = transform;
				}
			}

            if (_controller.PathFinder != null)
            {
                _controller.PathFinder.enabled = false;
            }

            // Only the current state is disabled here; OnFinish finishes that state instead of
            // re-enabling it.
            if (_controller.StateMachine.CurrentState != null)
            {
                _controller.StateMachine.CurrentState.enabled = false;
            }

            // The velocity parameters are zeroed so the animator does not keep showing movement
            // while the unit is down.
            _controller.Animator.SetFloat("VelocityX", 0);
            _controller.Animator.SetFloat("VelocityY", 0);
            _controller.enabled = false;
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
            if (_knockedDown && _controller != null && !_controller.Model.IsDead())
            {
                _controller.OnStandUp();

                if (_controller.StateMachine.CurrentState != null)
                {
                    _controller.StateMachine.CurrentState.Finish(true);
                }

                _controller.enabled = true;
            }

            if (_effect != null)
            {
                Destroy(_effect);
            }

            base.OnFinish();
        }
    }
}

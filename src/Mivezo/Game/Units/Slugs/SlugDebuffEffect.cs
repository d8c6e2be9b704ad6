/*
 * Shows a timed visual on a unit and ends it when the time runs out or the unit is destroyed or
 * dead. It changes no unit stats itself: it only spawns the prefab given in args[2] under this
 * object and destroys it on finish.
 */
using UnityEngine;

using Mivezo.Domain.Game.Units;

namespace Mivezo.Game.Units.Slugs
{
    public class SlugDebuffEffect : UnitEffect
    {
        private float _finishTime;
        private UnitController _controller;
        private GameObject _effect;

        /// <summary>
        /// Expects args: UnitController, duration in seconds, and an effect prefab that may be
        /// null.
        /// </summary>
        override protected void OnStart(object[] args)
        {
            base.OnStart(args);
            _controller = (UnitController)args[0];
            _finishTime = (float)args[1] + Time.time;

            // _effect is created only when none exists yet, so starting again keeps the existing
            // instance.
            if (_effect == null)
            {
				GameObject slugDebuffEffectInstance = (GameObject)args[2];
				if (slugDebuffEffectInstance != null)
				{
					_effect = Instantiate(slugDebuffEffectInstance, transform.position, Quaternion.identity) as GameObject;
					_effect.transform.parent = transform;
				}
			}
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

            if (_controller != null)
            {
                _controller = null;
            }

            if (_effect != null)
            {
                Destroy(_effect);
            }
        }
    }
}

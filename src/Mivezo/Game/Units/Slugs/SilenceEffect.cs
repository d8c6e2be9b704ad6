/*
 * Shrinks a unit's SocialRadius by a factor for a set time and restores the saved value when the
 * effect ends, with an optional particle effect parented to this object.
 */
using UnityEngine;
using Mivezo.Domain.Game.Units;
using Mivezo.Game.AI;

namespace Mivezo.Game.Units.Slugs
{
    class SilenceEffect : UnitEffect
    {
        private float _finishTime;
        private UnitController _unitController;
        private GameObject _effect;
        private float _originRadius;

        public SilenceEffect()
        {
        }

        /// <summary>
        /// Expects args: UnitController, duration, radius factor, optional prefab. With
        /// SocialRadius 10 and factor 0.2, the radius becomes 2 until OnFinish writes 10 back.
        /// </summary>
        override protected void OnStart(params object[] args)
        {
            base.OnStart(args);
            _unitController = (UnitController)args[0];
            _finishTime = (float)args[1] + Time.time;
            float rateRadius = (float)args[2];
            _originRadius = _unitController.SocialRadius;
            _unitController.SocialRadius = _unitController.SocialRadius * rateRadius;

            // The prefab argument may be omitted, so the argument count is checked before reading
            // it.
            if (args.Length > 3)
            {
                GameObject effectPrefab = args[3] as GameObject;
                if (effectPrefab != null)
                {
                    _effect = Instantiate(effectPrefab, transform.position, Quaternion.identity) as GameObject;
                    _effect.transform.parent = transform;
                }
            }
        }

        private void Update()
        {
            if (_unitController == null || _unitController.Model.IsDead())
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

            // The original radius is restored even if the unit died, and then the reference is
            // dropped.
            if (_unitController != null)
            {
                _unitController.SocialRadius = _originRadius;
                _unitController = null;
            }

            if (_effect != null)
            {
                Destroy(_effect);
            }
        }
    }
}

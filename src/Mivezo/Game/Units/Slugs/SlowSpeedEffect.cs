/*
 * Slows a unit by registering a speed coefficient keyed by this effect's type, and removes that
 * key when the time ends or the unit dies.
 */
using Mivezo.Game.Units.Player;
using Mivezo.Domain.Game.Units;
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    public class SlowSpeedEffect : UnitEffect
    {
        private float _finishTime;
        private Unit _unit;
        private GameObject _effect;

        override protected void OnStart(object[] args)
        {
            base.OnStart(args);
            _unit = (Unit)args[0];
            _finishTime = (float)args[1] + Time.time;
            // args[2] is the fraction of speed removed: 0.4 registers a coefficient of 0.6, and 1
            // gives 0.
            _unit.AddSpeedCoeficient(GetType(), 1 - (float)args[2]);

            if (_effect == null)
            {
                GameObject particleEffect = args[3] as GameObject;
                if (particleEffect != null)
                {
                    _effect = Instantiate(particleEffect, transform.position, Quaternion.identity) as GameObject;
                    _effect.transform.parent = transform;
                }
            }
        }

        private void Update()
        {
            if (_unit == null || _unit.IsDead())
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
            // Removal uses the same type key passed to AddSpeedCoeficient, and it also runs for a
            // dead unit.
            if (_unit != null)
            {
                _unit.RemoveSpeedCoeficient(GetType());
                _unit = null;
            }
            if (_effect != null)
            {
                Destroy(_effect);
            }
        }
    }
}

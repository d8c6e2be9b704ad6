using UnityEngine;

using Mivezo.Domain.Game.Units;

namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// Heals the model at a fixed rate per second until the time runs out or the model dies.
    /// </summary>
    public class RegenerationEffect : UnitEffect
    {
        private float _finishTime;
        private Unit _model;
        private float _hpPerSecond;
        private GameObject _effect;

        override protected void OnStart(object[] args)
        {
            base.OnStart(args);
            _model = (Unit)args[0];
            _finishTime = (float)args[1] + Time.time;
            // Healing per second; Update scales it by the frame time so it does not depend on frame rate.
            _hpPerSecond = (float)args[2];

            if (_effect == null)
            {
                GameObject regenerationEffectInstance = args[3] as GameObject;
                if (regenerationEffectInstance != null)
                {
                    _effect = Instantiate(regenerationEffectInstance, transform.position, Quaternion.identity) as GameObject;
                    _effect.transform.parent = transform;
                }
            }
        }

        private void Update()
        {
            if (_model == null || _model.IsDead())
            {
                Finish(true);
                return;
            }

            if (_finishTime <= Time.time)
            {
                Finish(true);
                return;
            }

            _model.Health += _hpPerSecond * Time.deltaTime;
        }

        override protected void OnFinish()
        {
            base.OnFinish();
            if (_model != null)
            {
                _model = null;
            }
            if (_effect != null)
            {
                Destroy(_effect);
            }
        }
    }
}

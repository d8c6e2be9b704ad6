using UnityEngine;

using Mivezo.Domain.Game.Units;

namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// Heals the model by a fixed amount on every frame until the time runs out or the model dies.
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
            // Named per second but added once per frame, so the healing scales with frame rate: 2
            // at 60 fps gives 120 per second.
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

            _model.Health += _hpPerSecond;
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

using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// Hurts a unit for a time, a tenth of a second's share of its damage per second at each tenth
    /// of a second of it. Args: unit, time, damage per second, attacker, [effect prefab].
    /// </summary>
    public class DamageOverTimeEffect : UnitEffect
    {
        private const float SPAN = 0.1f;

        private UnitController _controller;
        private float _finishTime;
        private float _damagePerSecond;
        private Attacker _attacker;
        private float _nextDamage;
        private int _ticksLeft;
        private GameObject _effect;

        protected override void OnStart(object[] args)
        {
            _controller = (UnitController)args[0];
            _finishTime = (float)args[1] + Time.time;
            _damagePerSecond = (float)args[2];
            _attacker = args.Length > 3 ? args[3] as Attacker : null;
            _nextDamage = Time.time + SPAN;
            _ticksLeft = Mathf.RoundToInt((float)args[1] / SPAN);
            GameObject effectPrefab = args.Length > 4 ? args[4] as GameObject : null;
            if (_effect == null && effectPrefab != null)
            {
                _effect = Instantiate(effectPrefab, transform.position, Quaternion.identity) as GameObject;
                _effect.transform.parent = transform;
            }
        }

        private void Update()
        {
            if (_controller == null || _controller.Model.IsDead())
            {
                Finish(true);
                return;
            }
            // A tick due within a thousandth of a second counts as due, against the sum of frame times.
            while (_ticksLeft > 0 && _nextDamage <= Time.time + 0.001f)
            {
                _controller.OnDamage(_damagePerSecond * SPAN, _attacker);
                _nextDamage += SPAN;
                _ticksLeft--;
            }
            if (_ticksLeft == 0 || _finishTime + 0.001f < Time.time)
            {
                Finish(true);
            }
        }

        protected override void OnFinish()
        {
            if (_effect != null)
            {
                Destroy(_effect);
            }
        }
    }
}

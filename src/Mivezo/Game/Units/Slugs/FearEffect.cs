/*
 * Frightens a unit for a number of seconds. OnStart clears its attack target and, on a unit with
 * behaviour data, sets the InFear flag in that data. Update ends the effect at the set time or
 * when the unit is gone or dead. OnFinish clears the flag again and destroys the effect object.
 */
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// Frightens a unit for a time: it drops its target, and its behaviour tree (on the new AI) runs
    /// from the danger. Args: unit, time, [effect prefab].
    /// </summary>
    public class FearEffect : UnitEffect
    {
        private UnitController _controller;
        private float _finishTime;
        private GameObject _effect;

        protected override void OnStart(object[] args)
        {
            _controller = (UnitController)args[0];
            _finishTime = (float)args[1] + Time.time;
            GameObject effectPrefab = args.Length > 2 ? args[2] as GameObject : null;
            // The effect object is made only once, and only when a prefab is given. It is parented
            // to this object so it follows the unit, and OnFinish removes it.
            if (_effect == null && effectPrefab != null)
            {
                _effect = Instantiate(effectPrefab, transform.position, Quaternion.identity) as GameObject;
                _effect.transform.parent = transform;
            }
            _controller.AttackTarget = null;
            // Units without behaviour data still lose their target, but have no flag to set.
            if (_controller.MyBehavior != null)
            {
                _controller.MyBehavior.Me.Effects.InFear = true;
            }
        }

        private void Update()
        {
            if (_controller == null || _controller.Model.IsDead() || _finishTime <= Time.time)
            {
                Finish(true);
            }
        }

        protected override void OnFinish()
        {
            if (_controller != null && _controller.MyBehavior != null)
            {
                _controller.MyBehavior.Me.Effects.InFear = false;
            }
            if (_effect != null)
            {
                Destroy(_effect);
            }
        }
    }
}

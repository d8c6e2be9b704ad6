/*
 * Shrinks a unit's view radius to a share of its model's radius for a number of seconds and clears
 * its attack target. Update ends the effect when the time is up or the unit is gone or dead.
 * OnFinish puts back the model's full radius and destroys the attached effect object.
 */
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// Blinds a unit for a time: it sees only the given share of its view radius and loses its
    /// target. Args: unit, time, view share, [effect prefab].
    /// </summary>
    public class BlindEffect : UnitEffect
    {
        private UnitController _controller;
        private float _finishTime;
        private GameObject _effect;

        protected override void OnStart(object[] args)
        {
            _controller = (UnitController)args[0];
            _finishTime = (float)args[1] + Time.time;
            float viewRate = (float)args[2];
            GameObject effectPrefab = args.Length > 3 ? args[3] as GameObject : null;
            // The effect object is made only when a prefab is given and none exists yet. It is
            // parented to this object so it moves with it.
            if (_effect == null && effectPrefab != null)
            {
                _effect = Instantiate(effectPrefab, transform.position, Quaternion.identity) as GameObject;
                _effect.transform.parent = transform;
            }
            // A share of 0.5 with a model radius of 20 sets the radius to 10. The model's own
            // ViewRadius is left as it is, which lets OnFinish restore the full value from it.
            _controller.ViewArea.SetRadius(_controller.Model.ViewRadius * viewRate);
            _controller.AttackTarget = null;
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
            if (_controller != null)
            {
                _controller.ViewArea.SetRadius(_controller.Model.ViewRadius);
            }
            if (_effect != null)
            {
                Destroy(_effect);
            }
        }
    }
}

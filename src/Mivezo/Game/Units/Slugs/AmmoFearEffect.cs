/*
 * Keeps a humanoid from attacking for a number of seconds. OnStart turns its CanAttack off and
 * notes the end time. Update ends the effect once that time has passed, or when the humanoid is
 * gone or dead. OnFinish turns CanAttack back on.
 */
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// A frightened humanoid does not attack for a time. Args: humanoid, time.
    /// </summary>
    public class AmmoFearEffect : UnitEffect
    {
        private HumanoidController _controller;
        private float _finishTime;

        protected override void OnStart(object[] args)
        {
            _controller = args[0] as HumanoidController;
            // If args[0] is not a HumanoidController, the effect ends at once, before the time
            // argument is read.
            if (_controller == null)
            {
                Finish(true);
                return;
            }
            // The time counts in seconds from now: a time of 3 started at Time.time 10 ends at 13.
            _finishTime = (float)args[1] + Time.time;
            _controller.CanAttack = false;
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
                _controller.CanAttack = true;
            }
        }
    }
}

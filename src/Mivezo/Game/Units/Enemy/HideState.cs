/*
 * Finds cover against the attack target through CoverSystem, takes one of the cover's spots and
 * runs there. On arrival it stops and sets the animator's Hide flag, and once the hide time has
 * passed it clears the flag, turns to the target and tries one shot.
 */
using CytaVan.Core;
using UnityEngine;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// The enemy runs to a spot behind the cover that suits it against its target, stays hidden
    /// there for the time given, then leans out to shoot once and the state finishes. Args: hide
    /// time in seconds.
    /// </summary>
    public class HideState : EnemyState
    {
        private const string ANIMATOR_HIDE = "Hide";
        /// <summary>
        /// Squared, so within 0.5 units on the ground the spot counts as reached.
        /// </summary>
        private const float SPOT_REACHED_SQR = 0.25f;

        private float _hideTime;
        private Transform _spot;
        private bool _isHidden;
        private float _showTime;

        protected override void OnStart(object[] args)
        {
            _hideTime = (float)args[0];
            _isHidden = false;
            CoverNode node = MonoSingleton<CoverSystem>.Instance.GetOptimalNode(Controller.Transform, Controller.AttackTarget, CoverSystem.COVER_RADIUS);
            if (node == null)
            {
                Finish(false);
                return;
            }
            // With no spot within the radius this gives the cover's own transform, so _spot is
            // never null here.
            _spot = node.GetNextPathPoint(Controller.Transform.position, CoverSystem.COVER_RADIUS);
            Controller.Model.Run();
            // Without a path finder the enemy hides where it stands, and the countdown still runs.
            if (!GoTo(_spot.position, Controller.Model.RunSpeed))
            {
                Hide();
            }
        }

        protected override void OnUpdate()
        {
            if (!_isHidden)
            {
                if (SqrDistanceTo(_spot.position) <= SPOT_REACHED_SQR)
                {
                    Hide();
                }
                return;
            }
            // Example: hidden at 10 s with a hide time of 2, it shows at 12 s.
            if (_showTime > Time.time)
            {
                return;
            }
            Controller.Animator.SetBool(ANIMATOR_HIDE, false);
            if (Controller.AttackTarget != null)
            {
                TurnTo(Controller.AttackTarget.position);
                // The state finishes whether or not the shot went off.
                Controller.Fire();
            }
            Finish(true);
        }

        protected override void OnFinish()
        {
            Controller.Animator.SetBool(ANIMATOR_HIDE, false);
        }

        private void Hide()
        {
            Stop();
            _isHidden = true;
            _showTime = Time.time + _hideTime;
            Controller.Animator.SetBool(ANIMATOR_HIDE, true);
        }
    }
}

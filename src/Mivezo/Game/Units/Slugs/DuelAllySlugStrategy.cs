using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// The player's slug in a duel: it flies at the boss and fights the foe it reaches, by itself or as the
    /// player steers it. Hitting level geometry is handled as for any ally slug.
    /// </summary>
    public class DuelAllySlugStrategy : AllySlugStrategy
    {
        // How close the slug comes to the boss to reach it.
        private const float HIT_DISTANCE = 1f;

        private readonly Transform _target;

        public DuelAllySlugStrategy(SlugController controller, int[] layers, Transform target)
            : base(controller, layers)
        {
            _target = target;
            controller.Target = target;
        }

        public Transform Target
        {
            get { return _target; }
        }

        /// <summary>
        /// Called each frame of the flight: a slug that reached the boss fights it.
        /// </summary>
        public void OnUpdate()
        {
            Transform enemy = DetectCollision();
            if (enemy != null)
            {
                Fight(enemy);
            }
        }

        public override bool OnTriggerEnter(Transform transform)
        {
            if (IsTargetLayer(transform.gameObject.layer))
            {
                Fight(transform);
                return true;
            }
            return base.OnTriggerEnter(transform);
        }

        private void Fight(Transform enemy)
        {
            if (Controller.IsAutoAttack)
            {
                AutoFigting(enemy);
            }
            else
            {
                ManualFigting(enemy);
            }
        }

        protected virtual void AutoFigting(Transform enemy)
        {
            base.OnTriggerEnter(enemy);
        }

        protected virtual void ManualFigting(Transform enemy)
        {
            base.OnTriggerEnter(enemy);
        }

        /// <summary>
        /// The boss, once the slug is within reach of it; else null.
        /// </summary>
        protected virtual Transform DetectCollision()
        {
            if (_target == null || !_target.gameObject.activeInHierarchy)
            {
                return null;
            }
            return Vector3.Distance(Controller.Transform.position, _target.position) <= HIT_DISTANCE ? _target : null;
        }
    }
}

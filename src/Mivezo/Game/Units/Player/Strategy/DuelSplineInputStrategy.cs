using Mivezo.Configuration;
using UnityEngine;

namespace Mivezo.Game.Units.Player.Strategy
{
    /// <summary>
    /// The local fighter of a duel: the stick runs him along his line at his speed, a sideways swipe
    /// rolls him a stretch that way, and the slug buttons load their slug.
    /// </summary>
    public class DuelSplineInputStrategy : BaseSplineInputStrategy
    {
        /// <summary>
        /// How far a roll takes the fighter along his line.
        /// </summary>
        public const float ROLL_DISTANCE = 2f;

        private float _moveAxis;

        public DuelSplineInputStrategy(PlayerController controller) : base(controller)
        {
        }

        public override void OnUpdate()
        {
            if (_moveAxis == 0f || Controller.Model.IsDead() || Controller.IsFallDown)
            {
                return;
            }
            float distance = _moveAxis * Controller.Model.CurrentSpeed * Time.deltaTime;
            CurrentParam += distance / (2f * HALF_LENGTH);
        }

        public override void OnMove(Vector2 axises)
        {
            _moveAxis = Mathf.Clamp(axises.x, -1f, 1f);
        }

        public override void OnMoveEnd()
        {
            _moveAxis = 0f;
        }

        public override void OnSwipe(Vector2 direction)
        {
            if (!Controller.CanSwipe || direction.x == 0f || Controller.Model.IsDead() || Controller.IsFallDown)
            {
                return;
            }
            Roll(direction.normalized);
            CurrentParam += Mathf.Sign(direction.x) * ROLL_DISTANCE / (2f * HALF_LENGTH);
        }

        public override void OnUseSlug(SlugType slugType)
        {
            LoadSlug(slugType);
        }
    }
}

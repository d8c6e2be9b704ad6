using Mivezo.Configuration;
using UnityEngine;

namespace Mivezo.Game.Units.Player.Strategy
{
    /// <summary>
    /// The input of the third-person camera mode: the movement stick gives the axes the player's
    /// controller walks him by, the rotation stick turns him, and the slug buttons load their slug.
    /// </summary>
    public class TPActionInputStrategy : InputStrategy
    {
        /// <summary>
        /// Degrees a second the player turns with the rotation stick fully over.
        /// </summary>
        public const float ROTATION_SPEED = 180f;

        private float _rotationAxis;

        public TPActionInputStrategy(PlayerController controller) : base(controller)
        {
        }

        public override void OnUpdate()
        {
            if (_rotationAxis != 0f)
            {
                Controller.Transform.Rotate(0f, _rotationAxis * ROTATION_SPEED * Time.deltaTime, 0f);
            }
        }

        public override void OnMove(Vector2 axises)
        {
            Controller.MoveAxises = Vector2.ClampMagnitude(axises, 1f);
        }

        public override void OnMoveEnd()
        {
            Controller.MoveAxises = Vector2.zero;
        }

        public override void OnRotate(Vector2 axises)
        {
            _rotationAxis = Mathf.Clamp(axises.x, -1f, 1f);
        }

        public override void OnRotateEnd()
        {
            _rotationAxis = 0f;
        }

        public override void OnUseSlug(SlugType slugType)
        {
            LoadSlug(slugType);
        }
    }
}

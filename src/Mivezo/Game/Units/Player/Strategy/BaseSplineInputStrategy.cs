using System;
using UnityEngine;

namespace Mivezo.Game.Units.Player.Strategy
{
    /// <summary>
    /// A duel fighter keeps to his line across the arena: a line through where he stood at the start,
    /// along his right hand. CurrentParam is his place on it, from 0 (left end) to 1 (right end);
    /// setting it puts him there. A roll is told through OnRollEvent.
    /// </summary>
    public class BaseSplineInputStrategy : InputStrategy
    {
        /// <summary>
        /// Half the length of the fighter's line.
        /// </summary>
        public const float HALF_LENGTH = 4f;

        private readonly Vector3 _center;
        private readonly Vector3 _right;
        private float _currentParam = 0.5f;

        public event Action<Vector2> OnRollEvent;

        public BaseSplineInputStrategy(PlayerController controller) : base(controller)
        {
            _center = controller.Transform.position;
            _right = controller.Transform.right;
        }

        public float CurrentParam
        {
            get { return _currentParam; }
            set
            {
                _currentParam = Mathf.Clamp01(value);
                Controller.Transform.position = _center + _right * ((_currentParam - 0.5f) * 2f * HALF_LENGTH);
            }
        }

        /// <summary>
        /// The fighter rolls to the side of the direction given.
        /// </summary>
        protected void Roll(Vector2 direction)
        {
            Controller.Animator.SetFloat("RollDirectionX", direction.x);
            Controller.Animator.SetFloat("RollDirectionY", direction.y);
            Controller.Animator.SetBool("RollTrigger", true);
            if (OnRollEvent != null)
            {
                OnRollEvent(direction);
            }
        }
    }
}

/*
 * Each frame the wagon's speed moves toward the model's speed, or drops while braked, and the
 * wagon then advances along its own forward axis by that speed times the frame time.
 */
namespace Mivezo.Game.Units.Mechanisms
{
    using Mivezo.Domain.Game.Units.Mechanisms;

    using UnityEngine;

    /// <summary>
    /// A wagon that rolls forward at its model's speed. A pushed brake slows it for that frame; let
    /// go, it speeds up again.
    /// </summary>
    public class WagonController : MonoBehaviour
    {
        [SerializeField]
        private float _health = 100f;

        [SerializeField]
        private float _speed = 2f;

        [SerializeField]
        private float _acceleration = 1f;

        [SerializeField]
        private float _deceleration = 2f;

        private Wagon _model;
        private Transform _transform;
        private float _currentSpeed;
        private bool _isBraking;

        public Wagon Model
        {
            get { return _model; }
        }

        public Transform Transform
        {
            get { return _transform; }
        }

        public float CurrentSpeed
        {
            get { return _currentSpeed; }
        }

        public void PushBrake()
        {
            _isBraking = true;
        }

        private void Awake()
        {
            _transform = transform;
            _model = new Wagon(_health, _speed);
            // The wagon starts at full model speed rather than from zero, so it does not ramp up
            // at spawn.
            _currentSpeed = _model.Speed;
        }

        private void Update()
        {
            // The brake flag is cleared after one frame, so PushBrake must be called every frame
            // to keep slowing; for example, at deceleration 2 and a 0.5 s frame, speed 2 drops to
            // 1, floored at 0.
            if (_isBraking)
            {
                _currentSpeed = Mathf.Max(0f, _currentSpeed - _deceleration * Time.deltaTime);
                _isBraking = false;
            }
            else
            {
                // Min caps the speed at the model's speed, and snaps it down at once if that speed
                // is lower than the current one.
                _currentSpeed = Mathf.Min(_model.Speed, _currentSpeed + _acceleration * Time.deltaTime);
            }
            _transform.position += _transform.forward * _currentSpeed * Time.deltaTime;
        }
    }
}

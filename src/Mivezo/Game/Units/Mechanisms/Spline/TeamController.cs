namespace Mivezo.Game.Units.Mechanisms.Spline
{
    using UnityEngine;

    /// <summary>
    /// A team of wagons that rolls along its path of points. Once set moving it speeds up to its
    /// top speed; a pushed brake slows it for that frame, and a stop halts it at once.
    /// </summary>
    public class TeamController : MonoBehaviour
    {
        [SerializeField]
        private Transform[] _path;

        [SerializeField]
        private float _acceleration = 0.5f;

        [SerializeField]
        private float _deceleration = 1f;

        [SerializeField]
        private float _maxSpeed = 2f;

        [SerializeField]
        private bool _moveOnStart;

        private Transform _transform;
        private int _nextPoint;
        private float _speed;
        private bool _isMoving;
        private bool _isBraking;

        public float Speed
        {
            get { return _speed; }
        }

        public bool IsMoving
        {
            get { return _isMoving; }
        }

        /// <summary>
        /// How fast the team speeds up and slows down under the brake (per second), and its top
        /// speed.
        /// </summary>
        public void SetSpeed(float acceleration, float deceleration, float maxSpeed)
        {
            _acceleration = acceleration;
            _deceleration = deceleration;
            _maxSpeed = maxSpeed;
        }

        public void OnMove()
        {
            _isMoving = true;
        }

        public void OnStop()
        {
            _isMoving = false;
            _speed = 0f;
        }

        /// <summary>
        /// Slows the team for this frame; pushed every frame, it brings the team to a halt.
        /// </summary>
        public void PushBrake()
        {
            _isBraking = true;
        }

        private void Awake()
        {
            _transform = transform;
            _isMoving = _moveOnStart;
        }

        private void Update()
        {
            if (_isBraking)
            {
                _speed = Mathf.Max(0f, _speed - _deceleration * Time.deltaTime);
                _isBraking = false;
            }
            else if (_isMoving)
            {
                _speed = Mathf.Min(_maxSpeed, _speed + _acceleration * Time.deltaTime);
            }

            if (_speed > 0f)
            {
                MoveAlongPath(_speed * Time.deltaTime);
            }
        }

        private void MoveAlongPath(float distance)
        {
            while (distance > 0f && _path != null && _nextPoint < _path.Length)
            {
                Vector3 target = _path[_nextPoint].position;
                Vector3 toTarget = target - _transform.position;
                float left = toTarget.magnitude;
                if (left > distance)
                {
                    _transform.position += toTarget / left * distance;
                    _transform.rotation = Quaternion.LookRotation(toTarget);
                    return;
                }
                _transform.position = target;
                distance -= left;
                _nextPoint++;
            }

            // At the end of the path the team halts.
            if (_path == null || _nextPoint >= _path.Length)
            {
                OnStop();
            }
        }
    }
}

/*
 * Provides a duel camera that frames the player against a target. OnDuel stores both transforms,
 * disables any CameraSmoothFollow on the same object, enables this component and applies a fixed
 * rotation. Update then smooth-damps the position to an offset from the player along the
 * target-to-player line and smooth-damps the yaw toward the target. It also adds shake started by
 * DoShake.
 */
using UnityEngine;
using CytaVan.Utils;

namespace Mivezo.UI.Game.Camera
{
    public class DuelSmoothFollow : MonoBehaviour
    {
        /// <summary>
        /// A single smoothing time shared by position and yaw.
        /// </summary>
        private const float SMOOTH_TIME = 0.15f;

        private CameraSmoothFollow _cameraSmoothFollow;

        [SerializeField]
        private Vector3 _duelRotation;
        [SerializeField]
        private Vector3 _duelOffset;

        private Transform _playerTransform;
        private Transform _target;

        private Transform _transform;

        private Vector3 _moveVelocity;
        private Vector3 _rotationVelocity;

        private void Awake()
        {
            // May be null; OnDuel checks for it before disabling it.
            _cameraSmoothFollow = GetComponent<CameraSmoothFollow>();
            _transform = transform;
            _rotationVelocity = Vector3.zero;
            _moveVelocity = Vector3.zero;
        }

        private float timerShake = 0.0f;
        public float RadiusShake = 0.3f;
        public float TimeShake = 0.5f;
        private Vector3 Shake = Vector3.zero;
        public bool SmoothShake = false;
        public float ReduceSmooth = 1f;

        public void OnDuel(Transform playerTransform, Transform target)
        {
            _playerTransform = playerTransform;
            _target = target;

            if (_cameraSmoothFollow != null)
            {
                // Switched off so the two components do not both write the transform each frame.
                _cameraSmoothFollow.enabled = false;
            }

            this.enabled = true;
            this.transform.localEulerAngles = _duelRotation;
        }

        public void SetTarget(Transform target)
        {
            _target = target;
        }

        private void Update()
        {
            // Does nothing until OnDuel or SetTarget supplies a target.
            if (_target == null)
            {
                return;
            }

            // Example: with the player at the origin and the target at (10,0,0), direction is
            // (-1,0,0).
            Vector3 direction = (_playerTransform.position - _target.position).normalized;

            // Continuing the example, a _duelOffset.z of 5 gives offset.x = 5; y is the fixed
            // height _duelOffset.y.
            Vector3 offset = new Vector3(direction.x * -_duelOffset.z, _duelOffset.y, direction.z * -_duelOffset.z);

            if (timerShake > 0.0f)
            {
                timerShake -= Time.deltaTime;
                if (!SmoothShake)
                {
                    Shake = UnityEngine.Random.insideUnitSphere * RadiusShake;
                }
                else
                {
                    Shake = Vector3.Lerp(Shake, UnityEngine.Random.insideUnitSphere * RadiusShake, Time.deltaTime * ReduceSmooth);
                }
                offset.z = direction.z * -_duelOffset.z;
                offset += Shake;
            }
            else if (Shake != Vector3.zero)
            {
                Shake = Vector3.zero;
                offset += Shake;
            }



            // Takes the MathUtil.GetAngle value for the x axis and the flat camera-to-target
            // vector; plus 90 degrees, it becomes the target yaw.
            float angle = MathUtil.GetAngle(new Vector2(1, 0), new Vector2(_target.position.x - _transform.position.x,
                                                                           _target.position.z - _transform.position.z));

            _transform.position = Vector3.SmoothDamp(_transform.position, _playerTransform.position + offset, ref _moveVelocity, SMOOTH_TIME);
            // SmoothDampAngle eases across the 0/360 wrap instead of spinning the long way round.
            angle = Mathf.SmoothDampAngle(_transform.localEulerAngles.y, angle + 90.0f, ref _rotationVelocity.y, SMOOTH_TIME);

            _transform.localEulerAngles = new Vector3(_transform.localEulerAngles.x, angle, _transform.localEulerAngles.z);
        }

        public void DoShake(float timer = 0.0f)
        {
            // A timer of 0 means "use the default TimeShake".
            if (timer == 0.0f)
            {
                timerShake = TimeShake;
            }
            else
            {
                timerShake = timer;
            }
        }
    }
}

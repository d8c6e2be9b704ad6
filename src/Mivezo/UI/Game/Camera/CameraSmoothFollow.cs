/*
 * Drives a follow camera that tries to keep both the local player and the player's waypoint target
 * in view by easing its look point and position toward a mix of the two each LateUpdate. Awake
 * registers OnSpawnPlayer with PlayerManager, and that callback fills in _player and _target;
 * until _player is set, LateUpdate does nothing. InputManager events feed zoom, tap and touch-end
 * state, and Update eases the field of view toward _zoom. LateUpdate picks follow, detour or drag
 * behaviour and applies any shake started by DoShake. SetTarget and SetPlayer let other code swap
 * the followed transforms.
 */
using UnityEngine;
using System;
using CytaVan.Core;
using CytaVan.Core.Input;
using CytaVan.Utils;
using Mivezo.Game.Input;
using Mivezo.Game.Triggers;
using Mivezo.Game.Units.Player;

namespace Mivezo.UI.Game.Camera
{
    [RequireComponent(typeof(UnityEngine.Camera))]
    public class CameraSmoothFollow : MonoBehaviour
    {
        [SerializeField]
        private float _smoothTime = 1.5f;

        [SerializeField]
        public Vector3 cameraOffset;
        public float _damping = 6.0f;
        public float _dragSpeed = 0.04f;
        /// <summary>
        /// A value of 0.5 puts the tracked point halfway between player and target; 0 would track
        /// the player alone and 1 the target alone.
        /// </summary>
        public float _posMixer = 5.0f/10.0f;
        private Vector3 _drag = Vector3.zero;

        [SerializeField]
        private Transform _player;
        [SerializeField]
        private Transform _target;
        private UnityEngine.Camera _camera;
        [SerializeField]
        private float _maxZoom = 65.0f;
        [SerializeField]
        private float _minZoom = 45.0f;
        [SerializeField]
        private float _zoom = 65.0f;
        private float _maxFollowSpeed = 0.0f;
        /// <summary>
        /// Caps the detour speed ramp and scales the follow-mode speed limit.
        /// </summary>
        private const float SPEED_RATIO = 20.0f;

        private Transform _transform;
        private Vector3 _cameraVelocity;
        private Vector3 _pointToLookAtVelocity;
        private Vector3 _pointToLookAt;
        private float _zoomVelocity;
        private float v_CameraY = 0.0f;
        private float _CameraMaxHeight = 12.0f;
        private Vector3 _previosPlayerPos;
        private bool _isDrag;
        private float _speed = 0.0f;
        private bool _isDetour = false;

        private void Awake()
        {
            _transform = transform;

            _camera = GetComponent<UnityEngine.Camera>();
            // Nonzero starting velocities for the SmoothDamp calls; only the y of _cameraVelocity
            // is ever passed on, in the height smoothing.
            _cameraVelocity = new Vector3(0.3f, 0.3f, 0.3f);
            _pointToLookAtVelocity = new Vector3(0.3f, 0.3f, 0.3f);
            // Both heights start from cameraOffset.y, so the height factor in the follow speed is
            // 1 unless cameraOffset.y changes later.
            v_CameraY = cameraOffset.y;
            _CameraMaxHeight = v_CameraY;

            // Until this callback runs with a non-null player, _player and _target keep their
            // serialized values.
            PlayerManager.OnAddLocalPlayer(OnSpawnPlayer);
        }

        private void OnSpawnPlayer(PlayerController player)
        {
            if (player!=null)
            {
                _player = player.transform;
                _target = player.Waypoint.transform;
                // Seeds the look point just above the waypoint, so the first SmoothDamp does not
                // start from the zero vector.
                _pointToLookAt = _target.position + Vector3.up;
            }
        }

        private void OnEnable()
        {
            // Unity's bool conversion is also false for a destroyed transform, so the look point
            // is only reset above a live player.
            if((bool)_player) {
                _pointToLookAt = _player.position + Vector3.up;
            }

            InputManager.Instance.OnTouchEnd += OnRelease;
            InputManager.Instance.OnTap += OnTap;
            InputManager.Instance.OnZoom += OnZoom;        
        }

        private void OnDisable()
        {
            // Unsubscribes only while the InputManager singleton still exists, so disabling during
            // teardown does not touch a missing instance.
            if (DonDestroyMonoSingleton<InputManager>.Instance != null)
            {
                InputManager.Instance.OnTouchEnd -= OnRelease;
                InputManager.Instance.OnTap -= OnTap;
                InputManager.Instance.OnZoom -= OnZoom;
            }
        }

        private void OnDrag(Vector3 drag)
        {
            // Stored inverted so the camera moves against the finger; LateUpdate uses its drag
            // branch until OnRelease clears the flag.
            _drag = -drag;
            _isDrag = true;
        }

        private void OnZoom(float zoom)
        {
            _zoom -= zoom;
            // Keeps _zoom within [_minZoom, _maxZoom]; with the defaults, a zoom of 30 from 65
            // gives 35, which is raised to 45.
            _zoom = Mathf.Min(Mathf.Max(_zoom, _minZoom), _maxZoom);
        }

        private void OnTap(Vector3 position)
        {
            Vector3 worldPosition;
            // A tap that hits terrain ends detour mode, so mixed follow can resume once both
            // points are visible again.
            if (MonoSingleton<GameCollisionMap>.Instance.IsTapOnTerrain(position, out worldPosition))
            {
                _isDetour = false;
            }
        }

        private void OnRelease(Vector3 position, float actionTime)
        {
            _drag = Vector3.zero;
            _isDrag = false;
        }

        private void Update()
        {
            if (_camera)
            {
                // Eases the field of view toward _zoom over about 0.3 s instead of jumping on each
                // pinch event.
                _camera.fieldOfView = Mathf.SmoothDamp(_camera.fieldOfView, _zoom, ref _zoomVelocity, 0.3f);
            }
        }

        /// <summary>
        /// Shake state: DoShake arms timerShake, and LateUpdate adds a random offset of up to
        /// RadiusShake while it counts down.
        /// </summary>
        private float timerShake = 0.0f;
        public float RadiusShake = 0.1f;
        public float TimeShake = 0.5f;
        private Vector3 Shake = Vector3.zero;
        public bool SmoothShake = false;
        public float ReduceSmooth = 1f;
        private Vector3 oldCameraPos;

        private void LateUpdate()
        {
            if (_player == null)
            {
                return;
            }
            Vector3 cameraPos = Vector3.zero;
            Vector3 pointToLookAt = Vector3.zero;
            Vector3 targetPosWorld = Vector3.zero;
            Vector3 playerPosWorld = Vector3.zero;
            Vector3 targetPosition = Vector3.zero;
            targetPosition = (_target.position - _player.position) * _posMixer + _player.position;
            // test detour mode
            if (_camera)
            {
                // Viewport coordinates run from 0 to 1 across the camera, so the checks below
                // treat points strictly inside that square as visible.
                playerPosWorld = _camera.WorldToViewportPoint(_player.position + Vector3.up);
                targetPosWorld = _camera.WorldToViewportPoint(_target.position);

                var playerVisible = playerPosWorld.x > 0.0f && playerPosWorld.x < 1.0f && playerPosWorld.y > 0.0f && playerPosWorld.y < 1.0f;
                var targetVisible = targetPosWorld.x > 0.0f && targetPosWorld.x < 1.0f && targetPosWorld.y > 0.0f && targetPosWorld.y < 1.0f;

                // The larger of the horizontal and vertical viewport gaps between player and
                // target.
                float distance = Mathf.Max(Mathf.Abs(playerPosWorld.x - targetPosWorld.x), Mathf.Abs(playerPosWorld.y - targetPosWorld.y));

                // camera follow 
                if (playerVisible && targetVisible && !_isDetour)
                {                    
                    targetPosition = (_target.position - _player.position) * _posMixer + _player.position;
                    // Example: with a distance of 0.3 and the height factor at 1, the limit is
                    // (0.8 - 0.3) * 20 = 10. At 0.8 or more it clamps to 0, and SmoothDamp then
                    // holds the look point still.
                    _maxFollowSpeed = (0.8f - distance) * SPEED_RATIO * cameraOffset.y / _CameraMaxHeight;
                    _maxFollowSpeed = _maxFollowSpeed > 0.0f ? _maxFollowSpeed : 0.0f;
                    _speed = 1.0f;
                }
                else
                {
                    // In detour the camera tracks the player alone, with a speed limit that grows
                    // each frame.
                    targetPosition = _player.position;
                    _maxFollowSpeed = _speed;
                    // Adds 0.1 per frame up to SPEED_RATIO, and this frame's limit is last frame's
                    // value. After ten detour frames starting from 1.0, _speed is about 2.0.
                    _speed = (_speed < SPEED_RATIO) ? _speed + 0.1f : SPEED_RATIO;
                    // Detour stays on even when both points come back into view; only a terrain
                    // tap in OnTap clears it.
                    _isDetour = true;
                }
            }

            // camera free mode
            if (!_isDrag)
            {
                pointToLookAt = Vector3.SmoothDamp(_pointToLookAt, targetPosition + Vector3.up, ref _pointToLookAtVelocity, _smoothTime, _maxFollowSpeed);

                // Logs when the look point moves more than 5 units in one frame (squared distance
                // above 25).
                if (Vector3.SqrMagnitude(_pointToLookAt - pointToLookAt) > 25.0f)
                {
			        Debug.Log("Point " + Vector3.SqrMagnitude(_pointToLookAt - pointToLookAt));
                }

                // x and z sit rigidly at the look point plus offset, while y is smoothed
                // separately toward the target's height.
                cameraPos.x = pointToLookAt.x + cameraOffset.x;
                cameraPos.z = pointToLookAt.z + cameraOffset.z;
                cameraPos.y = Mathf.SmoothDamp(_transform.position.y, targetPosition.y + cameraOffset.y, ref _cameraVelocity.y, _smoothTime);

                if(timerShake > 0.0f)
                {
                    // While time is paused, the countdown and the jitter both freeze.
                    if(Time.timeScale > 0.0f)
                    {    
                        timerShake -= Time.deltaTime;
                        if(!SmoothShake)
                        {
                            Shake = UnityEngine.Random.insideUnitSphere * RadiusShake;
                        }
                        else
                        {
                            // Smooth mode eases toward a fresh random point each frame, so
                            // ReduceSmooth sets how quickly the jitter changes direction.
                            Shake = Vector3.Lerp(Shake, UnityEngine.Random.insideUnitSphere * RadiusShake, Time.deltaTime * ReduceSmooth);
                        }
                        cameraPos += Shake;
                    }
                }
                else if(Shake != Vector3.zero)
                {
                    // Clears the stored offset once the timer has run out, so a later shake starts
                    // from zero.
                    Shake = Vector3.zero;
                    cameraPos += Shake;
                }
            }
            else
            {
                if (playerPosWorld.x > 0.9 || playerPosWorld.x > 0.9)
                {
                    if (_drag.z > 0)
                    {
                        _drag.z = 0;
                    }
                }

                // Beyond 25 units from the player (625 squared), drag toward negative z is zeroed.
                if (Vector3.SqrMagnitude(_player.position - _transform.position) > 625.0f)
                {
                    if (_drag.z < 0)
                    {
                        _drag.z = 0;
                    }
                }

                // These checks zero any drag axis that would push the player past a 10% margin at
                // a viewport edge.
                if (playerPosWorld.x > 0.9 && _drag.x < 0)
                {
                    _drag.x = 0;
                }
                if (playerPosWorld.x < 0.1 && _drag.x > 0)
                {
                    _drag.x = 0;
                }
                if (playerPosWorld.y < 0.1 && _drag.z > 0)
                {
                    _drag.z = 0;
                }
                if (playerPosWorld.y > 0.9 && _drag.z < 0)
                {
                    _drag.z = 0;
                }

                // Adds the player's movement since last frame to both camera and look point, so
                // the player keeps its place on screen while dragging.
                Vector3 deltaPos = _player.position - _previosPlayerPos;
                cameraPos.x = _transform.position.x + _drag.x * _dragSpeed + deltaPos.x;
                // Height stays fixed while dragging.
                cameraPos.y = _transform.position.y;
                cameraPos.z = _transform.position.z + _drag.z * _dragSpeed + deltaPos.z;

                pointToLookAt.x = _pointToLookAt.x + _drag.x * _dragSpeed + deltaPos.x;
                pointToLookAt.y = _pointToLookAt.y;
                pointToLookAt.z = _pointToLookAt.z + _drag.z * _dragSpeed + deltaPos.z;
            }      

            // Aims at the look point stored last frame, since _pointToLookAt is replaced only
            // below. The Slerp covers about _damping * deltaTime of the remaining angle per frame.
            Quaternion destRot = Quaternion.LookRotation(_pointToLookAt + (-_transform.position));
            _transform.rotation = Quaternion.Slerp(_transform.rotation, destRot, Time.deltaTime * _damping);
            _transform.position = cameraPos;
            oldCameraPos = cameraPos;
            _pointToLookAt = pointToLookAt;
            // Kept for the next frame's drag delta.
            _previosPlayerPos = _player.position;
        }

        public void SetTarget(Transform target)
        {
            _target = target;
        }

        public void SetPlayer(Transform target)
        {
            _player = target;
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

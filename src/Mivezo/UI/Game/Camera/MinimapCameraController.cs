/*
 * Pans an orthographic minimap camera with touch drags and keeps its view inside the _viewZone
 * box. _cameraPosition holds the desired position, and MoveToPlayer, OnMove and OnTouchEnd change
 * it only through TranslateCamera, which clamps it. LateUpdate eases the real transform toward it
 * using unscaled time, so panning also works while the game is paused.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan.Core.Input;
using Mivezo.Game.Units.Player;

namespace Mivezo.UI.Game.Camera
{
    [RequireComponent(typeof(UnityEngine.Camera))]
    [DisallowMultipleComponent]
    public class MinimapCameraController : MonoBehaviour
    {
        /// <summary>
        /// Multiplier for the fling on release; a last drag step of length 2 adds a further 16
        /// units.
        /// </summary>
        public const float SwipeForceFactor = 8f;

        [SerializeField]
        private BoxCollider _viewZone;

        private UnityEngine.Camera _camera;
        private Transform _cameraTransform;
        private Vector3 _cameraPosition;
        private PlayerController _player;
        private Vector3 _prevMovePos = Vector3.zero;
        private Vector3 _lastWorldDelta = Vector3.zero;

        [SerializeField]
        private float _smoothSpeed = 15f;

        private void Start() {
            _camera = GetComponent<UnityEngine.Camera>();
            _cameraTransform = _camera.transform;
            _cameraPosition = _cameraTransform.position;
            _player = PlayerManager.LocalPlayer;
            // On the first enable, OnEnable runs before _player is set, so the initial centring
            // happens here.
            MoveToPlayer();
        }

        private void OnEnable() {            
            MoveToPlayer();   
            InputManager.Instance.OnTouch += OnMove;
            InputManager.Instance.OnTouchEnd += OnTouchEnd;
        }

        private void OnDisable() {
            if (DonDestroyMonoSingleton<InputManager>.Instance != null)
            {
                InputManager.Instance.OnTouch -= OnMove;
                InputManager.Instance.OnTouchEnd -= OnTouchEnd;
            }
        }

        private void MoveToPlayer() {
            if(_player != null) {
                Vector3 playerPos = _player.transform.position;
                Vector3 cameraPos = _cameraPosition;
                // Zeroes both heights so the delta is horizontal only and the camera keeps its
                // altitude.
                cameraPos.y = playerPos.y = 0f;
                Vector3 clientDelta = playerPos - cameraPos;
                TranslateCamera(clientDelta);
            }
        }

        private Vector3 ScreenToWorld(Vector2 position) {
            float worldScreenHeight = 2 * _camera.orthographicSize;
            float worldScreenWidth = worldScreenHeight * _camera.aspect;

            // World units per pixel; with orthographicSize 10, a 1000-pixel-high screen and a
            // full-height rect, that is 20 / 1000 = 0.02.
            float xFactor = worldScreenHeight / (Screen.height * _camera.rect.height);
            float zFactor = worldScreenWidth / (Screen.width * _camera.rect.width);

            // Screen x maps to world x and screen y to world z, on the flat ground plane.
            return new Vector3(position.x * zFactor, 0f, position.y * xFactor);
        }

        private Vector3 RotatePoint(Vector3 point, Quaternion rotation) {
            Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, rotation, Vector3.one);
            return m.MultiplyPoint(point);
        }

        private void TranslateCamera(Vector3 offset) {
            Vector3 halfSize = new Vector3 (_camera.orthographicSize * _camera.aspect, 0f, _camera.orthographicSize);
            // Shrinks the box by half the visible area, so the clamped centre keeps the view's
            // edges inside the zone.
            Vector3 boundMin = _viewZone.bounds.min + halfSize;
            Vector3 boundMax = _viewZone.bounds.max - halfSize;

            _cameraPosition += offset;
            _cameraPosition.x = Mathf.Clamp(_cameraPosition.x, boundMin.x, boundMax.x);
            _cameraPosition.z = Mathf.Clamp(_cameraPosition.z, boundMin.z, boundMax.z);
        }

        private void OnMove(Vector3 position, float actionTime) {
            // A zero vector marks the start of a touch, so the first event of a drag yields a zero
            // delta.
            if(_prevMovePos == Vector3.zero) {
                _prevMovePos = position;
            }
            // Negated so the map content moves with the finger.
            Vector3 screenDelta = -(position - _prevMovePos);
            Vector3 eulerAngles = _cameraTransform.rotation.eulerAngles;
            // Rotates the step by the camera's yaw and roll, so drag direction matches the map as
            // displayed.
            Vector3 worldDelta = RotatePoint(ScreenToWorld(screenDelta), Quaternion.Euler(0, eulerAngles.y, eulerAngles.z));
            TranslateCamera(worldDelta);
            // Remembered so OnTouchEnd can fling in the last drag direction.
            _lastWorldDelta = worldDelta;
            _prevMovePos = position;
        }

        private void OnTouchEnd(Vector3 position, float ationTime) {
            _prevMovePos = Vector3.zero;
            
            float speed = _lastWorldDelta.magnitude;
            // A fling happens only if the last step was longer than 1 world unit.
            if(speed > 1) {
                TranslateCamera(_lastWorldDelta.normalized * speed * SwipeForceFactor);
            }
            
            _lastWorldDelta = Vector3.zero;
        }

        private void LateUpdate () {
            // With the default 15 and a 0.016 s frame, the camera covers about 24% of the
            // remaining gap each frame.
            _cameraTransform.position = Vector3.Lerp(_cameraTransform.position, _cameraPosition, _smoothSpeed * Time.unscaledDeltaTime);
        }
    }
}

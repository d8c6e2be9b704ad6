namespace Mivezo.UI.Game
{
    using UnityEngine;

    /// <summary>
    /// Shows a marker at the edge of the UI camera's view, turned toward a target that is off the
    /// screen; while the target is on the screen, or there is none, the marker is hidden.
    /// </summary>
    public class OffScreenTarget : MonoBehaviour
    {
        [SerializeField]
        private Transform _target;

        [SerializeField]
        private Vector3 _targetOffset = Vector3.zero;

        // How far inside the view's edge the marker stays.
        [SerializeField]
        private float _screenOffset = 0.5f;

        [SerializeField]
        private UnityEngine.Camera _cameraUI;

        private UnityEngine.Camera _camera;
        private Transform _transform;
        private Renderer _renderer;

        private void Awake()
        {
            _camera = UnityEngine.Camera.main;
            _transform = transform;
            _renderer = GetComponent<Renderer>();
        }

        public void SwitchTarget(Transform newTarget)
        {
            _target = newTarget;
            if (_target == null && _renderer != null)
            {
                _renderer.enabled = false;
            }
        }

        private void LateUpdate()
        {
            if (_target == null)
            {
                return;
            }

            Vector3 screenPoint = _camera.WorldToScreenPoint(_target.position + _targetOffset);
            Vector2 screenSize = new Vector2(Screen.width, Screen.height);
            bool behind = screenPoint.z <= 0f;
            bool onScreen = !behind && screenPoint.x > 0f && screenPoint.x < screenSize.x && screenPoint.y > 0f && screenPoint.y < screenSize.y;
            _renderer.enabled = !onScreen;
            if (onScreen)
            {
                return;
            }

            // From the centre of the screen; a target behind the camera shows mirrored.
            Vector2 direction = new Vector2(screenPoint.x - screenSize.x * 0.5f, screenPoint.y - screenSize.y * 0.5f);
            if (behind)
            {
                direction = -direction;
            }
            if (direction == Vector2.zero)
            {
                direction = Vector2.down;
            }
            direction = direction.normalized;

            // The UI camera's view: 2 * orthographicSize high, scaled by the screen's aspect in width.
            float halfWidth = _cameraUI.orthographicSize * screenSize.x / screenSize.y - _screenOffset;
            float halfHeight = _cameraUI.orthographicSize - _screenOffset;
            float toEdge = Mathf.Min(
                direction.x != 0f ? halfWidth / Mathf.Abs(direction.x) : float.MaxValue,
                direction.y != 0f ? halfHeight / Mathf.Abs(direction.y) : float.MaxValue);
            _transform.localPosition = new Vector3(direction.x * toEdge, direction.y * toEdge, _transform.localPosition.z);
            _transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f);
        }
    }
}

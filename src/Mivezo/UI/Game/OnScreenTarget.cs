/*
 * Each frame after updates, the target's offset world position is projected through the main
 * camera. When the target is behind the camera or outside the screen, this object's renderer is
 * turned off. Otherwise the screen point is turned into UI-camera units centred on the screen, and
 * the object is placed on the ray from the centre toward the target, pulled back by _screenOffset.
 * It can be rotated to face along that ray. SwitchTarget changes what is tracked, and a null
 * target stops all updates.
 */
namespace Mivezo.UI.Game
{
    using UnityEngine;

    public class OnScreenTarget : MonoBehaviour
    {

        [SerializeField]
        private Transform _target;

        [SerializeField]
        private Vector3 _targetOffset = Vector3.zero;

        /// <summary>
        /// Distance, in UI-camera units, subtracted from the centre-to-target distance.
        /// </summary>
        [SerializeField]
        private float _screenOffset = 0.5f;

        [SerializeField]
        private UnityEngine.Camera _cameraUI;

        private UnityEngine.Camera _camera;
        private Transform _transform;
        private Renderer _renderer;

        public bool UseRotation = false;

        private void Awake()
        {
            // The main camera is cached once at Awake; a later change of main camera is not picked
            // up.
            _camera = UnityEngine.Camera.main;
            _transform = transform;
            _renderer = GetComponent<Renderer>();
        }

        public void SwitchTarget(Transform _newTarget)
        {
            _target = _newTarget;
        }

        private static float Vector2dSignedAngle(Vector2 v1, Vector2 v2)
        {
            // The negated atan2 of cross and dot. When v2 is Vector2.right this reduces to
            // atan2(v1.y, v1.x), the polar angle of v1; for example, (0,1) gives π/2.
            return -Mathf.Atan2(v1.x * v2.y - v1.y * v2.x, v1.x * v2.x + v1.y * v2.y);
        }

        private void LateUpdate()
        {
            if (_target == null)
            {
                return;
            }

            Vector3 position = _target.position + _targetOffset;
            Vector3 viewportPoint = _camera.WorldToScreenPoint(position);
            Vector2 screenSize = new Vector2(Screen.width, Screen.height);
            // Positive z means the point is in front of the camera. Points exactly on a screen
            // edge count as off screen.
            bool onScreen = viewportPoint.z > 0f && viewportPoint.x > 0f && viewportPoint.x < screenSize.x && viewportPoint.y > 0f && viewportPoint.y < screenSize.y;
            _renderer.enabled = onScreen;

            // When off screen the renderer is hidden, and position and rotation keep their last
            // values.
            if (!onScreen)
            {
                return;
            }

            float screenAspect = 1f;
            float targetZ = 0f;
            Vector2 normalized = Vector2.zero;

            // viewport to camera top right coordinates
            screenAspect = screenSize.x/screenSize.y;
            // View height is taken as 2 * orthographicSize, width as that times width/height, so a
            // 1920x1080 screen with size 5 gives 17.78 x 10.
            Vector2 viewSize = new Vector2(_cameraUI.orthographicSize * screenAspect * 2.0f, _cameraUI.orthographicSize * 2.0f);
            // Pixels to UI units. For example, x = 1440 on a 1920-wide screen with a view 17.78
            // wide gives 13.33, and subtracting half the width below gives 4.44.
            viewportPoint.x = viewportPoint.x / screenSize.x * viewSize.x;
            viewportPoint.y = viewportPoint.y / screenSize.y * viewSize.y;

            // translate into camera centered coordinates
            viewportPoint.x -= viewSize.x * 0.5f;
            viewportPoint.y -= viewSize.y * 0.5f;

            // get angle
            targetZ = Mathf.Atan2(viewportPoint.y, viewportPoint.x) * Mathf.Rad2Deg - 90.0f;
            normalized = ((Vector2)viewportPoint).normalized;

            // set position
            float distance = Vector2.Distance(viewportPoint, Vector2.zero) - _screenOffset;
            float signedAngle = Vector2dSignedAngle(normalized, Vector2.right);
            // Rebuilds the point from its angle and shortened length, keeping the current z. For
            // example, (4.44, 0) with offset 0.5 becomes (3.94, 0).
            _transform.localPosition = new Vector3(distance * Mathf.Cos(signedAngle), distance * Mathf.Sin(signedAngle), _transform.localPosition.z);
   
            // set rotation
            if (UseRotation)
            {
                _transform.localEulerAngles = new Vector3(0, 0, targetZ);
            }
            else
            {
                // Without UseRotation, any earlier rotation is cleared every frame.
                _transform.localEulerAngles = Vector3.zero;
            }
        }
    }
}

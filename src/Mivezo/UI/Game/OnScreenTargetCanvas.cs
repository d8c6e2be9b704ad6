/*
 * Keeps a UI Image over a world-space target by projecting the target's position, plus an offset,
 * through the main camera each frame. The image shows only while the linked OnScreenTarget
 * renderer is enabled, and it is hidden whenever there is no target.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Mivezo.UI.Game
{
    public class OnScreenTargetCanvas : MonoBehaviour {
        private RectTransform rectTransform;
        private Image _renderer;

        public Renderer OnScreenTarget;

        [SerializeField]
        private Vector3 _targetOffset = Vector3.zero;

        public Transform target;

        /// <summary>
        /// Clearing the target hides the image at once instead of waiting for the next Update.
        /// </summary>
        public void SwitchTarget(Transform _newTarget)
        {
            target = _newTarget;
            if (target == null)
                _renderer.enabled = false;
        }

        void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            _renderer = GetComponent<Image>();
        }

        void Update()
        {
            if (target == null)
            {
                _renderer.enabled = false;
                return;
            }

            // _targetOffset moves the anchor point in world space before projection, for example
            // above the target's pivot.
            Vector3 targetPos = target.position + _targetOffset;
            Vector3 pos = RectTransformUtility.WorldToScreenPoint(UnityEngine.Camera.main, targetPos);
            Vector2 screenBounds = new Vector2(Screen.width, Screen.height);

            // Visibility follows the renderer's enabled flag, not whether the projected point
            // falls inside the screen.
            bool cameraView = OnScreenTarget.enabled;
            _renderer.enabled = cameraView;
            if (!cameraView) return;

            rectTransform.position = pos;
        }
    }
}

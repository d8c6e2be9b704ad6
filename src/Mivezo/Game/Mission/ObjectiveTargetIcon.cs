/*
 * Drives an on-screen pointer built from a circle sprite and an arrow sprite. `SetPosition` eases
 * the icon toward a local position; the smoothing time starts at 1 s after each enable and shrinks
 * by the frame time on each call, down to 0.15 s, so the icon glides in first and then tracks
 * closely. `SetDirection` scales the icon by the target's distance, and turns and offsets the
 * arrow using the direction's x and z components.
 */
namespace Mivezo.Game.Mission
{
    using UnityEngine;

    public class ObjectiveTargetIcon : MonoBehaviour
    {
        private const float BASE_OFFSET = 0.045f;
        private const float MIN_SMOOTH_TIME = 0.15f;

        [SerializeField]
        private tk2dSprite _circle;
        [SerializeField]
        private tk2dSprite _arrow;

        /// <summary>
        /// Cached transform of the arrow sprite.
        /// </summary>
        private Transform _arrtowTransform;

        private Transform _transform;

        private Vector3 _positionVelocity;

        private float _angleVelocity;

        private Vector3 _arrowPositionVelocity;

        /// <summary>
        /// Current SmoothDamp time for `SetPosition`; it is reset to 1 in `OnEnable`.
        /// </summary>
        private float positionSmoothTime;

        private void Awake()
        {
            this._arrtowTransform = this._arrow.transform;
            this._transform = this.transform;
        }

        private void OnEnable()
        {
            // Recenters the icon and restarts the slow glide-in each time it is enabled.
            this._transform.localPosition = new Vector3(0f, 0f, this._transform.localPosition.z);
            this.positionSmoothTime = 1f;
        }

        public void SetPosition(Vector3 position)
        {
            // Depth is fixed at 0.5 whatever the caller passes.
            position.z = 0.5f;

            this.positionSmoothTime -= Time.deltaTime;
            this.positionSmoothTime = Mathf.Max(this.positionSmoothTime, MIN_SMOOTH_TIME);

            this._transform.localPosition = Vector3.SmoothDamp(this._transform.localPosition, position, ref this._positionVelocity, this.positionSmoothTime);
        }

        public void SetDirection(Vector3 direction)
        {
            if (!this.gameObject.activeSelf)
            {
                return;
            }

            // The squared distance is capped at 75, and the scale falls from 8 at zero distance to
            // 4 at 75 or more; for example, a value of 30 gives (2 - 0.4) * 4 = 6.4.
            float distanceSqrMagn = Mathf.Min(Vector3.SqrMagnitude(direction), 75.0f);
            float scale = (2 - (distanceSqrMagn / 75.0f)) * 4;

            this._transform.localScale = Vector3.one * scale;

            direction = direction.normalized;

            // Converts the heading on the x-z plane to degrees and subtracts 90, so a direction
            // along +z gives an angle of 0.
            float targetAngle = Mathf.Atan2(direction.z, direction.x) * 57.295f - 90;
            targetAngle = Mathf.SmoothDampAngle(this._arrtowTransform.localEulerAngles.z, targetAngle, ref this._angleVelocity, MIN_SMOOTH_TIME);

            // Keeps a NaN from ever reaching the arrow's rotation.
            if (float.IsNaN(targetAngle))
            {
                targetAngle = 0f;
            }

            this._arrtowTransform.localEulerAngles = new Vector3(0, 0, targetAngle);

            // Pushes the arrow 0.045 units from the center toward the direction, keeping its own
            // depth.
            var targetPosition = new Vector3(BASE_OFFSET * direction.x, BASE_OFFSET * direction.z, this._arrtowTransform.localPosition.z);
            this._arrtowTransform.localPosition = Vector3.SmoothDamp(this._arrtowTransform.localPosition, targetPosition, ref this._arrowPositionVelocity, MIN_SMOOTH_TIME);

        }
    }
}

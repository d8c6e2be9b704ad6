/*
 * Moves and turns this object each frame to trail a target transform at a distance set by the duel
 * offset, which is swung around by the target's yaw. Position and yaw ease toward their goals with
 * SmoothDamp over 0.15 s. A separate roll around Z eases toward the value set by SetRotateZ, and
 * OnEnable sets that roll back to zero. SetTarget can swap the followed transform at any time, and
 * nothing moves while the target is null or inactive.
 */
using UnityEngine;

namespace Mivezo.UI.Game.Camera {
	public class SlugSmoothFollow : MonoBehaviour {
		#region Const
		private const float SMOOTH_TIME = 0.15f;
		#endregion

		[SerializeField] private Transform _target;

		[SerializeField] private Vector3 _duelRotation;

		[SerializeField] private Vector3 _duelOffset;

		private Transform _transform;
		private Vector3 _moveVelocity;
		private Vector3 _rotationVelocity;
		private float _maxRotateZ;
		private float _rotateZ;

		private void Awake() {
			_transform = transform;
	    	_transform.eulerAngles = _duelRotation;
	    	_moveVelocity = Vector3.zero;
			_rotationVelocity = Vector3.zero;
			_maxRotateZ = 15.0f;
			_rotateZ = 0.0f;
		}

		private void OnEnable() {
			SetRotateZ(0.0f);
    		_transform.eulerAngles = new Vector3(_transform.eulerAngles.x, _transform.eulerAngles.y, 0.0f);
        }

		private void Update() {
		    if(_target != null && _target.gameObject.activeSelf) {
		    	float targetAngle = _target.eulerAngles.y;
				// Converts degrees to radians, e.g. a yaw of 90 gives π/2.
				float angle = (targetAngle / 180) * Mathf.PI;
		    	
		    	// Only the offset's z is used as a radius and x is ignored, e.g. yaw 90 with z -5
		    	// gives x -5 and z about 0.
		    	float z = _duelOffset.z * Mathf.Cos(angle);
				float x = _duelOffset.z * Mathf.Sin(angle);
				Vector3 offset = new Vector3(x, _duelOffset.y, z);
	    	    _transform.position = Vector3.SmoothDamp(_transform.position, _target.position + offset, ref _moveVelocity, SMOOTH_TIME);
	       	    targetAngle = Mathf.SmoothDampAngle(_transform.eulerAngles.y, targetAngle, ref _rotationVelocity.y, SMOOTH_TIME);

			    // Roll eases over 0.3 s, twice as slow as position and yaw.
			    float rotateZ = Mathf.SmoothDampAngle(_transform.eulerAngles.z, _rotateZ, ref _rotationVelocity.z, 0.3f);
	       	    // A NaN yaw leaves the previous rotation in place.
	       	    if(! float.IsNaN(targetAngle)) {
	       	    	_transform.eulerAngles = new Vector3(_transform.eulerAngles.x, targetAngle, rotateZ);
	       	    }
	        }
		}

		public void SetRotateZ(float percent) {
	  		// Negates and scales to at most 15 degrees, e.g. 0.5 gives -7.5.
	  		_rotateZ = - (_maxRotateZ * percent);
		}

		public void SetTarget(Transform target) {
			_target = target;
		}
	}
}

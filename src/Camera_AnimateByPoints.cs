/*
 * Moves one camera object through an ordered list of point objects, bringing it to each point's
 * position, rotation and field of view in turn. Start caches the transforms and Camera components
 * of the animated object and of the points, and it stops the sequence if the animated object, the
 * point list or any point is missing. Each frame, Update compares the squared distance to the
 * current target with a threshold. While the distance is above it, StartTransition steps toward
 * the target; once within it, NextPositionSwitch advances _TargetIndex. The speed arrays and mode
 * flags are read at the same _TargetIndex, so they need an entry for each point.
 */
using UnityEngine;
using System.Collections;
using Mivezo.UI.Game.Camera;


public class Camera_AnimateByPoints : MonoBehaviour {
	public GameObject _CameraToAnimate; // Cam object for anim
	public bool _isPlayerCamera;
	public GameObject[] _CameraPositions; // position on position
	public float[] _LerpSpeedToPos;
	public float[] _ConstSpeedToPos;
	public float[] _PauseTimeInPoint;
	public bool[] _Lerp_Constant_move;
	Camera _CameraComponent;
	Camera[] _CameraComponentPoints;
	Transform _CameraToAnimateTRS;
	Transform[] _CameraPositionsTRS;
	public int _TargetIndex;
	Quaternion _StartRotation;
	/// <summary>
	/// This is compared with a squared distance, so 0.1 means about 0.316 units of real distance.
	/// </summary>
	public float _CameraReachPointDistanceDetect = 0.1f;
	bool b_StartSequence = true;
	bool b_Paused;
	public CameraSmoothFollow _CameraController;
	//debug
	public string DEBUG_____G = "==================";
	// Use this for initialization
	void Start () {
		b_Paused  = false;
		if (_CameraToAnimate != null) {

			_CameraToAnimateTRS = _CameraToAnimate.transform;
			_CameraComponent = _CameraToAnimate.GetComponent<Camera> ();
		} else
			b_StartSequence = false;
	
						// An empty point list stops the sequence, and the arrays below are sized
						// to match the point list.
						if (_CameraPositions.Length > 0) {

								_CameraPositionsTRS = new Transform[_CameraPositions.Length];
				_CameraComponentPoints = new Camera[_CameraPositions.Length];
				for(int i = 0; i<_CameraComponentPoints.Length; i++)
				{
					// Each point object supplies its target field of view through its own Camera
					// component.
					_CameraComponentPoints[i] = _CameraPositions[i] != null ? _CameraPositions[i].GetComponent<Camera>() : null;
				}

								for (int i = 0; i < _CameraPositionsTRS.Length; i++) {
										if (_CameraPositions [i] != null) {

												_CameraPositionsTRS [i] = _CameraPositions [i].transform;
										} else {
												Debug.Log ("!!!---Empty element in:" + "Camera_AnimateByPoints");
												b_StartSequence = false;
										}
								}

								// If no mode flags were assigned, a zeroed array of the same
								// length sends every point down the Lerp branch.
								if (_Lerp_Constant_move.Length < 1 && _CameraPositionsTRS.Length > 0)
										_Lerp_Constant_move = new bool[_CameraPositions.Length];
			
								// If no pause times were assigned, every point gets a zero pause.
								if (_PauseTimeInPoint.Length < 1 && _CameraPositionsTRS.Length > 0)
										_PauseTimeInPoint = new float[_CameraPositions.Length];
						} else
								b_StartSequence = false;

		if (_CameraToAnimateTRS != null)
			_StartRotation = _CameraToAnimateTRS.rotation;
	}
	
	// Update is called once per frame
	void Update () {

		if (b_StartSequence) {
						// Control goes to NextPositionSwitch instead of moving when the index is
						// past the last point, when the sequence is paused, or when the point is
						// null.
						if (_TargetIndex < _CameraPositions.Length && !b_Paused && _CameraPositions [_TargetIndex] != null) {
								if ((_CameraPositionsTRS [_TargetIndex].position - _CameraToAnimateTRS.position).sqrMagnitude > _CameraReachPointDistanceDetect) {
										StartTransition ();
								} else
										NextPositionSwitch ();

						} else
								NextPositionSwitch ();
				}

	}
	void StartTransition()
	{
		// True selects constant-rate movement, which moves speed*deltaTime units of position,
		// degrees of rotation and degrees of field of view per frame.
		if (_Lerp_Constant_move [_TargetIndex])
			{
			// A speed above 1000 is treated as instant and snaps the camera to the point.
			if (_ConstSpeedToPos[_TargetIndex] > 1000f)
				SwitchToPosition();
			else
			{
				_CameraToAnimateTRS.position = Vector3.MoveTowards (_CameraToAnimateTRS.position, _CameraPositionsTRS [_TargetIndex].position, 
				                                                    Time.deltaTime * _ConstSpeedToPos [_TargetIndex]);
				_CameraToAnimateTRS.rotation = Quaternion.RotateTowards (_CameraToAnimateTRS.rotation, _CameraPositionsTRS [_TargetIndex].rotation, 
				                                                         Time.deltaTime * _ConstSpeedToPos [_TargetIndex]);
				_CameraComponent.fieldOfView = Mathf.MoveTowards(_CameraComponent.fieldOfView, _CameraComponentPoints[_TargetIndex].fieldOfView, 
				                                                 Time.deltaTime * _ConstSpeedToPos[_TargetIndex]);
			}
			} 
		else
		{
			// Lerp covers the fraction deltaTime*speed of the remaining gap: at speed 5 and 60 fps
			// that is about 8% per frame, so the camera slows near the point and depends on the
			// distance threshold to move on.
			if (_LerpSpeedToPos[_TargetIndex] > 1000f)
				SwitchToPosition();
			else
			{
				_CameraToAnimateTRS.position = Vector3.Lerp (_CameraToAnimateTRS.position, _CameraPositionsTRS [_TargetIndex].position, 
				                                             Time.deltaTime * _LerpSpeedToPos [_TargetIndex]);
				_CameraToAnimateTRS.rotation = Quaternion.Lerp (_CameraToAnimateTRS.rotation, _CameraPositionsTRS [_TargetIndex].rotation, 
				                                                Time.deltaTime * _LerpSpeedToPos [_TargetIndex]);
				_CameraComponent.fieldOfView = Mathf.Lerp(_CameraComponent.fieldOfView, _CameraComponentPoints[_TargetIndex].fieldOfView, 
				                                          Time.deltaTime * _LerpSpeedToPos[_TargetIndex]);
			}
		}
	}
	/// <summary>
	/// Copies all three values at once, so on the next Update the distance is zero and the index
	/// advances.
	/// </summary>
	void SwitchToPosition()
	{
		_CameraToAnimateTRS.position = _CameraPositionsTRS [_TargetIndex].position;
		_CameraToAnimateTRS.rotation = _CameraPositionsTRS [_TargetIndex].rotation;
		_CameraComponent.fieldOfView = _CameraComponentPoints[_TargetIndex].fieldOfView;
	}
	void NextPositionSwitch()
	{
		// With 3 points the index goes 0→1→2→3. At 3 Update finds the index out of range and calls
		// here again, and that call clears b_StartSequence so all movement stops.
		if (_TargetIndex < _CameraPositions.Length) {
			_TargetIndex ++;
			_StartRotation = _CameraToAnimateTRS.rotation;
		} else 
			b_StartSequence = false;
	}
	/// <summary>
	/// Holds b_Paused for the given seconds of scaled time, then logs the pause length and the
	/// current time.
	/// </summary>
	IEnumerator PauseTime(float _Pausetime)
	{
		b_Paused = true;
		yield return new WaitForSeconds(_Pausetime);
		b_Paused = false;
		Debug.Log("Pause "+ _Pausetime.ToString()+ " Time:" +Time.time.ToString());
	}

	/// <summary>
	/// Enables or disables the animated object's Camera component, and does nothing if Start found
	/// none.
	/// </summary>
	void ActivateFollowerCamera(bool _inBool)
	{
		if (_CameraComponent != null)
						_CameraComponent.enabled = _inBool;
	}
}

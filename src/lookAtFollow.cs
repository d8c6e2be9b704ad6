/*
 * Each frame, turns this object to face _LookAtTarget and moves it a fixed fraction of the way
 * toward that target, until the target comes near _FollowTargetConnector.
 */
using UnityEngine;

public class lookAtFollow : MonoBehaviour {


    public GameObject _FollowTargetConnector;
    public GameObject _LookAtTarget;
    Transform _FollowTargetConnectorTRS;
    Transform _LookAtTargetTRS;
    Transform _FollowerTRS;
    public float _FollowSpeed = 0.01f;
    public float _StopDistance = 0.01f;
	// Use this for initialization
	void Start () 
    {
        _FollowerTRS = this.transform;
        _FollowTargetConnectorTRS = _FollowTargetConnector.transform;
        _LookAtTargetTRS = _LookAtTarget.transform;
	}
	
	// Update is called once per frame
	void Update ()
    {
        _FollowerTRS.LookAt(_LookAtTargetTRS.position);
        // This compares a squared distance, so 0.01 stops the movement within 0.1 units. The gap
        // it measures is between the target and the connector, not this object.
        if((_LookAtTargetTRS.position - _FollowTargetConnectorTRS.position).sqrMagnitude > _StopDistance)
        {
            _FollowerTRS.position = Vector3.Lerp(_FollowerTRS.position, _LookAtTargetTRS.position, _FollowSpeed);
        }   
	}
}

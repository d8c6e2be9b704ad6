using UnityEngine;

/// <summary>
/// Script used for making lights flicker on and off, and animatable using an animation curve
/// </summary>
[RequireComponent(typeof(Light))]
public class SM_FlickerLight : MonoBehaviour {

	Light myLight;//the light being animated. Should be attached to the same object
	public AnimationCurve curve;//the curve that specifies the lights intensity over time
	public float manualDuration = 3;//The duration between the start and end of the curve

	/// <summary>
	/// At the start, get  a reference to the lightcomponent
	/// </summary>
	void Start () {
		myLight = GetComponent<Light> ();
	}
	
	/// <summary>
	/// On every update, set the Light's intensity according to the curve
	/// </summary>
	void Update () {
		// Repeat wraps time into the range from 0 to manualDuration, so the curve loops. With 3 s,
		// a time of 7.5 samples the curve at 1.5.
		myLight.intensity = curve.Evaluate(Mathf.Repeat(Time.time, manualDuration));
	}
}

/*
 * Extends the timed self-destruct so that, after a wait, an optional light fades smoothly to zero
 * intensity over lowerIntensityTime seconds, while the object is still destroyed on schedule.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This is destroy gameObject after destroyTime seconds
/// </summary>
public class SM_destroyThisTimedUseLight : SM_destroyThisTimed {

	public float			weitBeforelowerIntensity = 1;
	public float			lowerIntensityTime = 1;

	public Light			FxLight;
	
	float					maxIntensity;
	float					Lowertimer;
	float					offset;
	float					startTime;

	protected override void OnStart ()
	{
		if (FxLight != null)
			StartCoroutine (LightLower (weitBeforelowerIntensity));
	}

	IEnumerator LightLower(float t)
	{
		yield return new WaitForSeconds(t);
		maxIntensity = FxLight.intensity;
		startTime = Time.time;

		while (FxLight.intensity > 0)
		{
			// Fraction of the fade elapsed; SmoothStep clamps it, so with lowerIntensityTime 1 the
			// light is at half after 0.5 seconds and reaches 0, ending the loop, once past 1.
			offset = (Time.time - startTime)/lowerIntensityTime;
			FxLight.intensity = Mathf.SmoothStep (maxIntensity, 0, offset);
			yield return new WaitForSeconds(Time.deltaTime);
		}
		
	}
}

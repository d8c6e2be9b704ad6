/*
 * Replays the attached particle system at random intervals, each time also playing the optional
 * sound and shaking the camera if one was found. Start records the starting clock and draws the
 * first interval. Update compares elapsed time against that interval, then restarts the clock,
 * draws a new interval and schedules the particle stop.
 */
using UnityEngine;
using System.Collections;
using Mivezo.UI.Game.Camera;
using CytaVan.Core.Sound;

/// <summary>
/// Play this effect in random time
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class SM_PlayEffectRNDTime : MonoBehaviour {

	private ParticleSystem			particle;
	private float					timer;
	private float					timeOffset;
	private float					rndTimer;
	private CameraSmoothFollow		camera;

	public float					intervalMinTime = 30;
	public float					intervalMaxTime = 60;
	public float					effectWorkTime = 3;
	public float					shakeCameraTime = 3;
	public float					shakeRadius = 0.1f;

	[SerializeField] SoundContainer _effectSound;

	// Use this for initialization
	void Start ()
	{
		timeOffset = Time.time;

		particle = GetComponent<ParticleSystem> ();
		camera = FindObjectOfType<CameraSmoothFollow>();
		if (camera != null)
			camera.RadiusShake = shakeRadius;

		if (_effectSound != null)
		{
			_effectSound.RegisterInSoundManager();
		}

		SetTime ();
	}
	
	// Update is called once per frame
	void Update () {
		// Seconds since Start or the last trigger; if rndTimer drew 42, the effect fires on the
		// first frame at or past 42 seconds.
		timer = Time.time - timeOffset;
		if (timer >= rndTimer)
		{
			particle.Play();
			if (_effectSound != null)
				_effectSound.Play();
			if (camera != null)
				camera.DoShake (shakeCameraTime);

			// Restarting the clock and drawing a new interval here keeps Update from firing again
			// on the next frame.
			timeOffset = Time.time;
			SetTime ();
			StartCoroutine (StopParticle ());
		}
	}

	IEnumerator StopParticle()
	{
		yield return new WaitForSeconds (effectWorkTime);
		particle.Stop();
	}

	void SetTime()
	{
		rndTimer = Random.Range (intervalMinTime, intervalMaxTime);
	}
}

/*
 * Plays animation clips on target Animation components after a delay, once the player enters,
 * stays in or leaves this trigger, depending on the selected mode. The trigger callbacks only set
 * b_StartSequence. Update then counts _StartTimerLocal down and, when it drops below zero, plays
 * each clip, deactivates the object if b_Once is set, and resets the timer.
 */
using UnityEngine;

public class Trigger_RunAnimAction : MonoBehaviour
{
	public enum TriggerMode
	{
		OnEnter = 0,
		OnExit = 1,
		OnStay = 2
	}

	public bool b_Once;

	public Trigger_RunAnimAction.TriggerMode _TriggerOnEventSelector;

	public Animation[] _TargetObjectAnimationComponent;

	/// <summary>
	/// Paired by index with _TargetObjectAnimationComponent, so it must be at least as long or
	/// indexing in Action throws.
	/// </summary>
	public AnimationClip[] _EventAnimation;

	public float _StartTimer = 1f;

	private float _StartTimerLocal;

	private bool b_StartSequence;

	private void Start()
	{
		_StartTimerLocal = _StartTimer;
	}

	private void Update()
	{
		if (b_StartSequence)
		{
			_StartTimerLocal -= Time.deltaTime;
			// For example, with _StartTimer 1, about one second of frames passes before Action
			// runs. Re-triggering meanwhile does not restart the countdown.
			if (_StartTimerLocal < 0f)
			{
				Action();
				OnceModeCheck();
				_StartTimerLocal = _StartTimer;
				b_StartSequence = false;
			}
		}
	}

	private void OnTriggerEnter(Collider _OtherCollider)
	{
		if (_OtherCollider.tag == "Player" && _TargetObjectAnimationComponent.Length > 0 && _TriggerOnEventSelector == TriggerMode.OnEnter)
		{
			b_StartSequence = true;
		}
	}

	private void OnTriggerExit(Collider _OtherCollider)
	{
		if (_OtherCollider.tag == "Player" && _TargetObjectAnimationComponent.Length > 0 && _TriggerOnEventSelector == TriggerMode.OnExit)
		{
			b_StartSequence = true;
		}
	}

	private void OnTriggerStay(Collider _OtherCollider)
	{
		if (_OtherCollider.tag == "Player" && _TargetObjectAnimationComponent.Length > 0 && _TriggerOnEventSelector == TriggerMode.OnStay)
		{
			// In OnStay mode this re-arms on every physics step while the player stays, so the
			// clips replay every _StartTimer seconds unless b_Once is set.
			b_StartSequence = true;
		}
	}

	private void OnceModeCheck()
	{
		if (b_Once)
		{
			base.gameObject.SetActive(false);
		}
	}

	private void Action()
	{
		for (int i = 0; i < _TargetObjectAnimationComponent.Length; i++)
		{
			// A null pair is logged and skipped; the remaining pairs still play.
			if (_TargetObjectAnimationComponent[i] == null || _EventAnimation[i] == null)
			{
				Debug.Log("-----!!! Some errors on:+" + base.gameObject.name);
				Debug.Log("-----!!! Null _TargetObjectAnimationComponent on :" + i + " OR null _EventAnimation on:" + i);
			}
			else
			{
				_TargetObjectAnimationComponent[i].clip = _EventAnimation[i];
				_TargetObjectAnimationComponent[i].Play();
			}
		}
	}
}

/*
 * Runs a scripted scene in which Eli and the assistant move to set points while a camera animation
 * plays and three lines of dialogue show, then hands control back to the player. Start launches
 * StartDelay only when Eli is alive. StartDelay fades the screen, locks input and starts two timed
 * chains: StartCameraTrack for the camera and unit movement, and TextHint_10 for the dialogue.
 * Each dialogue step starts the next with a delay and continues only while the inherited
 * _isSkipEnable stays true. The last step calls Fade, which ends in Skip, where cameras, HUD and
 * input are restored.
 */
using Mivezo.UI.Game;
using UnityEngine;
using CytaVan.Core;
using CytaVan.Core.Input;
using Mivezo.Game.Units.Ally;
using Mivezo.Game.Units.Ally.Assistant;
using CytaVan.UI.Camera;
using Mivezo.UI.Game.Camera;
using System.Collections;
using Mivezo.Game.Units.Behaviours.Components;
using Mivezo.Game.Units.Behaviours.Components.Damage;
using Mivezo.Domain.Locations;
using Mivezo.Domain.Game.Units;
using Mivezo.Scene.Data.Mivezo.Locations;
using Mivezo.Scene;
using Mivezo.Game.Platform.Reporter;

public class CutScene_2_1_4 : Mivezo.Scene.MivezoCutScene
{
	[SerializeField]
	private GameController gameController;

	[SerializeField]
	private GameObject Pronto;

	[SerializeField]
	private GameObject InfurnusButton;

	[SerializeField]
	private Transform GoToOnStart;

	[SerializeField]
	private Transform ProntoStart;

	[SerializeField]
	private Transform ProntoOnEnd;

	[SerializeField]
	private AvatarInfoView AssistantHUD;

	private GameObject MainCamera;

	private GameObject UICamera;

	private GameObject cutSceneCamera;

	private EliController _eliController;

	private AssistantController _assistantController;

	private CameraFade _cameraFade;

	private CameraSmoothFollow _cameraSmoothFollow;

	private Animation _camerAnimation;

	[SerializeField]
	private GameObject HandFinish;

	[SerializeField]
	private GameObject PopupConfirm;

	[SerializeField]
	private GameObject PopupAppStore;

	/// <summary>
	/// Seconds of real time that the game must stay paused before HandFinish appears; it is never
	/// reset, so separate pauses add up.
	/// </summary>
	private float temp = 2.0f;

	private void Start()
	{
		_eliController = GameObject.FindObjectOfType<EliController>();
		// With Eli dead, the cut scene never starts, but HandFinish is still hidden below.
		if (_eliController.Model.Health > 0)
		{
		StartCoroutine(StartDelay());

		}
		HandFinish.SetActive(false);
	}

	private IEnumerator StartDelay()
	{
		// Timeline from here, in seconds: camera track at 4, first line at 6, second at 11, third
		// at 16, fade at 20 and Skip at 22.
		yield return new WaitForSeconds(3.0f);
		RisePlayCutSceneEvent(true);
		Pronto.SetActive(true);
		MainCamera = GameObject.Find("MainCamera");
		UICamera = GameObject.Find("UICamera");
		cutSceneCamera = GameObject.Find("CameraCutSceneText");
		_assistantController = GameObject.FindObjectOfType<AssistantController>();
		// The animation, fade and follow components all come from the object named "MainCamera",
		// so that object must carry all three.
		_camerAnimation = MainCamera.GetComponent<Animation>();
		_cameraFade = MainCamera.GetComponent<CameraFade>();
		_cameraSmoothFollow = MainCamera.GetComponent<CameraSmoothFollow>();
		// The screen starts fully black and is faded out.
		_cameraFade.StartFade(new Color(0f, 0f, 0f, 1f), 1.0f, 0.1f, 2.0f);
		gameController.PlayCutScene(true);
		InputManager.Instance.DisableInputEvents(this.GetType());
		float time = 3f;
		StartCoroutine(TextHint_10(time));
		float _time = 1.0f;
		StartCoroutine(StartCameraTrack(_time));
	}

	private IEnumerator StartCameraTrack(float a)
	{
		GameObject[] _ActiveEnemies;
		// Enemies are hidden as soon as this coroutine starts, a second before the camera track
		// begins.
		_ActiveEnemies = GameObject.FindGameObjectsWithTag("Enemy");
		for (int i = 0; i < _ActiveEnemies.Length; i++)
			{
				_ActiveEnemies[i].SetActive(false);
			}
		yield return new WaitForSeconds(a);
		Pronto.SetActive(true);
		UICamera.SetActive(false);
		// Points the skip button at this object, and Fade clears it again.
		_cutSceneView.SkipButton.targetObject = this.gameObject;
		_cameraSmoothFollow.enabled = false;
		_camerAnimation.Play("CameraTrack_5");
		EliGoTo();
		ProntoGoTo();
	}

	private IEnumerator DelaySkip(float a)
	{
		yield return new WaitForSeconds(a);
		Skip();
	}

	private void Skip()
	{
		_camerAnimation.Stop();
		cutSceneCamera.SetActive(false);
		UICamera.SetActive(true);
		_cameraFade.StopFade();
		AssistantUITurnOn();
		_eliController.SetCanAttack(false);
		// Also marks the game as finished, so this scene closes the level.
		gameController.OnFinishGame(true);
		InputManager.Instance.EnableInputEvents(this.GetType());
		gameController.PlayCutScene(false);
		RisePlayCutSceneEvent(false);
	}

	private void LateUpdate()
	{
		if(HandFinish != null)
		{
			if(PopupConfirm.activeSelf || PopupAppStore.activeSelf)
			{
				HandFinish.GetComponent<MeshRenderer>().enabled = false;
			}
			else
			{
				HandFinish.GetComponent<MeshRenderer>().enabled = true;
			}
		}
	
		if (Time.timeScale == 0)
		{
			// Unscaled time is used because deltaTime is zero while timeScale is 0.
			temp -= Time.unscaledDeltaTime;
			if (temp <= 0)
			{
				HandFinish.SetActive(true);
			}
		}
	}

	private IEnumerator TextHint_10(float a)
	{
		yield return new WaitForSeconds(a);
		_cutSceneView.SpeakerIcon = "icon_pronto";
		ShowScreens(true);
		_cutSceneView.DialogueText = Localization.Instance["2_1_cutscene_5_text_01"];
		float time = 4f;
		StartCoroutine(HideTextHint_10(time));
		// From here the skip button is shown, and each following step checks _isSkipEnable before
		// going on.
		_isSkipEnable = true;
		_cutSceneView.SkipButton.gameObject.SetActive(true);
	}

	private IEnumerator HideTextHint_10(float a)
	{
		yield return new WaitForSeconds(a);
		if (_isSkipEnable)
		{
			float time = 1f;
			StartCoroutine(TextHint_11(time));
		}
	}

	private IEnumerator TextHint_11(float a)
	{
		yield return new WaitForSeconds(a);
		if (_isSkipEnable)
		{
			float _time = 0.1f;
			// Eli's rotation is snapped again, 0.1 s after this line appears.
			StartCoroutine(RotateEly(_time));
			_cutSceneView.SpeakerIcon = "icon_eli";
			_cutSceneView.DialogueText = Localization.Instance["2_1_cutscene_5_text_02"];
			float time = 4f;
			StartCoroutine(HideTextHint_11(time));
		}
	}

	private IEnumerator HideTextHint_11(float a)
	{
		yield return new WaitForSeconds(a);
		if (_isSkipEnable)
		{
			float time = 1f;
			StartCoroutine(TextHint_12(time));
		}
	}

	private IEnumerator TextHint_12(float a)
	{
		yield return new WaitForSeconds(a);
		if (_isSkipEnable)
		{
			_cutSceneView.SpeakerIcon = "icon_pronto";
			_cutSceneView.DialogueText = Localization.Instance["2_1_cutscene_5_text_03"];
			float time = 4f;
			StartCoroutine(HideTextHint_12(time));
		}
	}

	private IEnumerator HideTextHint_12(float a)
	{
		yield return new WaitForSeconds(a);
		if (_isSkipEnable)
		{
			ShowScreens(false);
			// Fade sets _isSkipEnable to false, which stops any dialogue coroutine still waiting.
			Fade();
		}
	}

	private void Fade()
	{
		_isSkipEnable = false;
		// The fade here uses different arguments from the one in StartDelay, so it runs at its own
		// timing.
		_cameraFade.StartFade(new Color(0f, 0f, 0f, 1f), 1.0f, 1f, 0f);
		_cutSceneView.SkipButton.gameObject.SetActive(false);
		_cutSceneView.SkipButton.targetObject = null;
		float a = 2f;
		// Skip runs 2 s after the fade starts.
		StartCoroutine(DelaySkip(a));
	}

	private void EliGoTo()
	{
		// Eli is teleported: the move target and the transform are both set to GoToOnStart, and
		// OnMove gets 0.
		_eliController.MoveTarget.transform.position = GoToOnStart.position;
		_eliController.OnMove(0.0f);
		_eliController.transform.position = GoToOnStart.position;
		float a = 1.5f;
		StartCoroutine(RotateEly(a));
	}

	private void ProntoGoTo()
	{
		// An assistant that is missing or in DeathState is left where it is.
		if (_assistantController!=null && !(_assistantController.StateMachine.CurrentState is DeathState))
		{
		_assistantController.MoveTarget.position = ProntoOnEnd.transform.position;
		_assistantController.OnMove(6);
		float a = 6f;
		// The 6 s wait matches the value passed to OnMove, after which the assistant's facing is
		// set to match ProntoOnEnd.
		StartCoroutine(RotatePronto(a));
		}
	}

	private void AssistantUITurnOn()
	{
		AssistantHUD.gameObject.SetActive(true);
		InfurnusButton.SetActive(false);
	}

	private IEnumerator RotateEly(float a)
	{
		yield return new WaitForSeconds(a);
		_eliController.transform.rotation = Quaternion.Euler(GoToOnStart.eulerAngles);
	}

	private IEnumerator RotatePronto(float a)
	{
		yield return new WaitForSeconds(a);
		_assistantController.transform.eulerAngles = ProntoOnEnd.eulerAngles;
	}
}

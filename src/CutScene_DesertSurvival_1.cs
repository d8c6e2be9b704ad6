/*
 * Plays an opening camera flyover for a desert survival level and then hands control to the
 * player. Start raises the cutscene event, blocks input and starts a fade. At time zero
 * StartCameraTrack plays the CameraTrack_1 animation and hides the UI camera and black plane. At 4
 * s TextHint shows a localized line with the skip button. At 8 s HideTextHint calls Fade if
 * skipping is still enabled. Fade starts another fade, and one second later Skip hides the canyon
 * and props and restores camera follow, UI, input and cutscene state. It then deactivates this
 * object.
 */
using UnityEngine;
using System.Collections;
using CytaVan.Core.Audio;
using Mivezo.Networking;
using CytaVan.Core.Input;
using CytaVan.UI.Camera;
using DG.Tweening;
using Mivezo.Drawing;
using Mivezo.Game.Units.Ally.Assistant;
using CytaVan.Core;
using Mivezo.UI.Game.Camera;
using Mivezo.UI.Game;
using Mivezo.Scene;
using Mivezo.Game.Avatars;
using Mivezo.Game.Units.Ally;

public class CutScene_DesertSurvival_1 : MivezoCutScene
{
	[SerializeField] private GameController gameController;
	[SerializeField] private GameObject startBlackPlane;

	GameObject MainCamera;
	GameObject UICamera;
	EliController _eliController;
	AssistantController _assistantController;
	CameraFade _cameraFade;
	CameraSmoothFollow _cameraSmoothFollow;
	Animation _camerAnimation;

	GameObject canyon;
	GameObject props;

	void Start()
	{
		RisePlayCutSceneEvent(true);
		MainCamera = GameObject.Find("MainCamera");
		UICamera = GameObject.Find("UICamera");
		_cameraFade = MainCamera.GetComponent<CameraFade>();
		_cameraSmoothFollow = MainCamera.GetComponent<CameraSmoothFollow>();
		_eliController = FindObjectOfType<EliController>();
		_assistantController = FindObjectOfType<AssistantController>();

		_camerAnimation = MainCamera.GetComponent<Animation>();
		_cameraFade.StartFade(new Color(0, 0, 0, 1), 2f, 0.1f, 2.0f);
		_cutSceneView.SkipButton.targetObject = gameObject;
		gameController.PlayCutScene(true);
		InputManager.Instance.DisableInputEvents(GetType());


		// Both objects are looked up by name here because Skip switches them off later. If either
		// is missing, Skip throws on a null reference.
		canyon = GameObject.Find ("Desert_Canyon");
		props = GameObject.Find ("=PROPS");


		float t1 = 4f;
		// The line appears at 4 s, while the camera track is already running.
		StartCoroutine(TextHint(t1));

		float t2 = 0f;
		StartCoroutine(StartCameraTrack(t2));



	}

	private IEnumerator StartCameraTrack(float a)
	{
		yield return new WaitForSeconds(a);
		UICamera.SetActive(false);
		// This repeats the skip target assignment from Start; Fade later clears it.
		_cutSceneView.SkipButton.targetObject = gameObject;
		_cameraSmoothFollow.enabled = false;
		_camerAnimation.Play("CameraTrack_1");
		startBlackPlane.SetActive(false);
	}

	private IEnumerator DelaySkip(float a)
	{
		yield return new WaitForSeconds(a);
		Skip();
	}

	/// <summary>
	/// Within this class, Skip is reached only through DelaySkip, one second after Fade. It undoes
	/// every change Start and StartCameraTrack made, stopping the animation before camera follow is
	/// turned back on.
	/// </summary>
	void Skip()
	{
		canyon.SetActive (false);
		props.SetActive (false);

		_camerAnimation.Stop();
		_cameraSmoothFollow.enabled = true;
		UICamera.SetActive(true);
		ShowScreens(false);
		InputManager.Instance.EnableInputEvents(GetType());
		gameController.PlayCutScene(false);
		RisePlayCutSceneEvent(false);

		gameObject.SetActive(false);
	}

	private IEnumerator TextHint(float a){
		yield return new WaitForSeconds(a);

		ShowScreens(true);
		_cutSceneView.DialogueText = MonoSingleton<Localization>.Instance["Survival_Single_1_cutscene_1_text_01"];
		float time = 4f;
		StartCoroutine(HideTextHint(time));
		// _isSkipEnable is set after HideTextHint is scheduled, but it is read only four seconds
		// later.
		_isSkipEnable = true;
		_cutSceneView.SkipButton.gameObject.SetActive(true);
	}

	private IEnumerator HideTextHint(float a){
		yield return new WaitForSeconds(a);
		// Fade clears this flag, so once Fade has run, the timed hide does nothing.
		if (_isSkipEnable) {
			ShowScreens (false);
			Fade ();
		}
	}


	void Fade()
	{
		_isSkipEnable = false;
		_cameraFade.StartFade(new Color(0, 0, 0, 1), 2f, 1f, 1.0f);
		_cutSceneView.SkipButton.gameObject.SetActive(false);
		// The skip button's target is cleared so it no longer points at this object before it is
		// deactivated.
		_cutSceneView.SkipButton.targetObject = null;
		// The one-second wait gives the fade time before Skip tears the scene down.
		float time3 = 1f;
		StartCoroutine(DelaySkip(time3));
	}
}

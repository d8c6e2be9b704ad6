/*
 * Runs a mission's opening cutscene and watches for its ending. Start hides the HUD and UI camera,
 * blocks input, starts a camera fade and turns off camera follow. Two seconds later TextHint shows
 * a localized line with the skip button. After four more seconds HideTextHint calls Fade, unless
 * Fade has already run and cleared _isSkipEnable. Fade hands control back to the player once,
 * through _part_0. Separately, FixedUpdate waits for the finish object to become active and then
 * ends the game through _part_End.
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

public class CutScene_DailyMission_04_A :MivezoCutScene
{
	[SerializeField] private GameController gameController;

	public GameObject HUDPanel;
	GameObject MainCamera;
	GameObject UICamera;


	CameraFade _cameraFade;
	public GameObject _fade;

	private EliController _eliController;

	CameraSmoothFollow _cameraSmoothFollow;

	public GameObject finish;
	private bool _completedMain = false;

	public string[] text;

	private bool part_0;

	void Start()
	{
				
		// Cutscene mode is switched on before the cameras are looked up; the same call with false
		// in _part_0 and _part_End is what leaves it.
		gameController.PlayCutScene(true);
		InputManager.Instance.DisableInputEvents(GetType());

		MainCamera = GameObject.Find("MainCamera");
		UICamera = GameObject.Find("UICamera");
		UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
		HUDPanel.SetActive(false);

		_eliController = FindObjectOfType<EliController>();


		_cutSceneView.SkipButton.targetObject = gameObject;
		_cameraFade = MainCamera.GetComponent<CameraFade>();
		_cameraFade.StartFade(new Color(0, 0, 0, 1), 1f, 0.1f, 2.0f);
		_cameraSmoothFollow = MainCamera.GetComponent<CameraSmoothFollow>();
		_cameraSmoothFollow.enabled = false;
		part_0 = true;
			
		// text[0] is used as a localization key, so text needs at least one entry or Start throws.
		StartCoroutine(TextHint(2, "icon_eli", text[0]));

		// This runs at 0.1 s, well before the hint at 2 s.
		StartCoroutine(AfterStart(0.1f));
	}

	private void FixedUpdate(){
		// The finish object is polled every physics step. Deactivating it at once stops later
		// steps from starting a second _part_End.
		if (finish.activeSelf) {
			finish.SetActive(false);
			StartCoroutine(_part_End(2.5f));
		}
	}


	private IEnumerator AfterStart(float t){
		yield return new WaitForSeconds(t);
		InputManager.Instance.DisableInputEvents (GetType ());
		_fade.SetActive (false);
	}
	public void Fade()
	{
		ShowScreens (false);
		_cameraFade.StartFade(new Color(0, 0, 0, 0), 1f, 0.5f, 2.0f);
		_cutSceneView.SkipButton.gameObject.SetActive(false);
		_isSkipEnable = false;
		// part_0 lets gameplay resume only on the first call, whether Fade comes from HideTextHint
		// or from elsewhere.
		if (part_0) {
			StartCoroutine(_part_0(0.5f));			
			part_0 = false;
		}
	}

	private IEnumerator TextHint(float t, string icon, string key){
		yield return new WaitForSeconds(t);

		// Cutscene mode, the hidden UI camera and the HUD are set again here, two seconds after
		// Start also set them.
		gameController.PlayCutScene(true);

		UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
		HUDPanel.SetActive(false);

		_cutSceneView.ShowScreens(true);
		_cutSceneView.SpeakerIcon = icon;
		_cutSceneView.DialogueText = MonoSingleton<Localization>.Instance[key];	
		InputManager.Instance.DisableInputEvents(GetType());
		_cutSceneView.SkipButton.gameObject.SetActive(true);
		_isSkipEnable = true;

		// Timeline: the hint appears at 2 s, is hidden at 6 s, and _part_0 restores control at 6.5
		// s.
		StartCoroutine(HideTextHint(4f));
	}

	private IEnumerator HideTextHint(float a){
		yield return new WaitForSeconds(a);
		// A false flag means Fade already ran, since Fade clears it, so the timed hide does
		// nothing.
		if (_isSkipEnable) {
			ShowScreens(false);
			_isSkipEnable = false;
			_cutSceneView.SkipButton.gameObject.SetActive(false);
			Fade ();
		}
	}

	private IEnumerator _part_0( float t){
		yield return new WaitForSeconds(t);
		_cameraSmoothFollow.enabled = true;
		InputManager.Instance.EnableInputEvents(GetType());
		gameController.PlayCutScene(false);
		UICamera.GetComponent<UnityEngine.Camera>().enabled = true;
		HUDPanel.SetActive(true);

	}

	/// <summary>
	/// After 2.5 s the UI returns and the controller gets OnFinishGame(true); deactivating this
	/// object also ends its FixedUpdate polling.
	/// </summary>
	private IEnumerator _part_End( float t){
		yield return new WaitForSeconds(t);
		UICamera.GetComponent<UnityEngine.Camera>().enabled = true;
		HUDPanel.SetActive(true);
		gameController.OnFinishGame(true);
		gameController.PlayCutScene(false);
		gameObject.SetActive(false);
	}
}

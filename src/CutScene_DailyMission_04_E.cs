/*
 * Runs an escort mission's opening cutscene and checks for its ending. It uses the same timed
 * sequence as the other daily-mission cutscene: hide the HUD, show one localized line, then fade
 * back into play. The ending works differently. Once the finish object is active, FixedUpdate
 * checks on every physics step whether every escort unit is within radius of finishPoint. Only
 * then does it start _part_End. FindAfterRes can replace the escort array at runtime, and the next
 * step checks the new set.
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

public class CutScene_DailyMission_04_E :MivezoCutScene
{
	[SerializeField] private GameController gameController;

	public GameObject HUDPanel;
	GameObject MainCamera;
	GameObject UICamera;


	CameraFade _cameraFade;
	public GameObject _fade;

	CameraSmoothFollow _cameraSmoothFollow;

	public GameObject finish;
	private bool _completedMain = false;

	public string[] text;

	public Transform finishPoint;
	public float radius;

	/// <summary>
	/// Entries can be null; the distance check skips them.
	/// </summary>
	public FollowerController[] UnitsEscort;

	private byte _unitIndex;
	private bool part_0;

	void Start()
	{

		gameController.PlayCutScene(true);
		InputManager.Instance.DisableInputEvents(GetType());

		MainCamera = GameObject.Find("MainCamera");
		UICamera = GameObject.Find("UICamera");
		UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
		HUDPanel.SetActive(false);


		_cutSceneView.SkipButton.targetObject = gameObject;
		_cameraFade = MainCamera.GetComponent<CameraFade>();
		_cameraFade.StartFade(new Color(0, 0, 0, 1), 1f, 0.1f, 2.0f);
		_cameraSmoothFollow = MainCamera.GetComponent<CameraSmoothFollow>();
		_cameraSmoothFollow.enabled = false;
		part_0 = true;

		StartCoroutine(TextHint(2, "icon_eli", text[0]));

		StartCoroutine(AfterStart(0.1f));
	}

	/// <summary>
	/// Replaces the escort list outright rather than adding to it.
	/// </summary>
	public void FindAfterRes(FollowerController[] _unitsEscort){
		UnitsEscort = _unitsEscort;
	}


	private void FixedUpdate(){
		if (finish.activeSelf) {
			// The flag is reset to true on each step and cleared by any escort that is too far
			// away. Example: with radius 3, escorts at distances 2 and 5 leave it false, and the
			// step finishes nothing. Null entries are skipped, so an array holding only nulls, or
			// an empty one, counts as complete.
			_completedMain = true;
			for (_unitIndex = 0; _unitIndex < UnitsEscort.Length; _unitIndex++) {
				if(UnitsEscort[_unitIndex] != null){
					if(Vector3.Distance(UnitsEscort[_unitIndex].transform.position, finishPoint.position) > radius){
						_completedMain = false;
					}
				}
			}
		}

		// Both conditions are checked because _completedMain keeps its last value while finish is
		// inactive.
		if (finish.activeSelf && _completedMain) {
			// Finish is switched off before the coroutine starts, so the next step cannot start
			// _part_End a second time.
			finish.SetActive(false);
			StartCoroutine(_part_End(2.5f));
		}
	}


	private IEnumerator AfterStart(float t){
		yield return new WaitForSeconds(t);
		_fade.SetActive (false);
		InputManager.Instance.DisableInputEvents (GetType ());
	}
	public void Fade()
	{
		ShowScreens (false);
		_cameraFade.StartFade(new Color(0, 0, 0, 0), 1f, 0.5f, 2.0f);
		_cutSceneView.SkipButton.gameObject.SetActive(false);
		_isSkipEnable = false;
		// part_0 lets control return only on the first Fade.
		if (part_0) {
			StartCoroutine(_part_0(0.5f));			
			part_0 = false;
		}
	}

	private IEnumerator TextHint(float t, string icon, string key){
		yield return new WaitForSeconds(t);

		gameController.PlayCutScene(true);

		UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
		HUDPanel.SetActive(false);

		_cutSceneView.ShowScreens(true);
		_cutSceneView.SpeakerIcon = icon;
		_cutSceneView.DialogueText = MonoSingleton<Localization>.Instance[key];	
		InputManager.Instance.DisableInputEvents(GetType());
		_cutSceneView.SkipButton.gameObject.SetActive(true);
		_isSkipEnable = true;

		// Timeline: the hint appears at 2 s and the automatic Fade comes at 6 s. If the flag is
		// still set then, control returns at 6.5 s.
		StartCoroutine(HideTextHint(4f));
	}

	private IEnumerator HideTextHint(float a){
		yield return new WaitForSeconds(a);
		// The flag is false if Fade already ran.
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
	/// Control returns 2.5 s after the escorts gather, then OnFinishGame(true) is called and this
	/// object is deactivated.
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

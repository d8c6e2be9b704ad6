/*
 * Plays a short intro in which the player's blaster is replaced and animated while the camera runs
 * a track and two lines of dialogue show. Start locks input and starts four timed coroutines.
 * StartCameraTrack runs at 1 s and creates the blaster clone, and StartIntro uses that clone at
 * 2.5 s. The dialogue runs as a chain: Eli's line at 4 s, Pronto's at 9 s, then a fade at 13 s and
 * Skip at 14 s. Each later dialogue step continues only while _isSkipEnable is true.
 */
using Mivezo.UI.Game;
using UnityEngine;
using CytaVan.Core;
using CytaVan.Core.Input;
using Mivezo.Game.Units.Ally;
using CytaVan.UI.Camera;
using Mivezo.UI.Game.Camera;
using System.Collections;
using Mivezo.Scene;

public class CutScene_2_1_5 : Mivezo.Scene.MivezoCutScene
{
	[SerializeField]
	private GameController gameController;

	[SerializeField]
	private GameObject startBlackPlane;

	private GameObject MainCamera;

	private GameObject UICamera;

	private EliController _eliController;

	private CameraFade _cameraFade;

	private CameraSmoothFollow _cameraSmoothFollow;

	private Animation _camerAnimation;

	public GameObject DamageBlaster;

	private GameObject clone;

	private void Start()
	{
		RisePlayCutSceneEvent(true);
		MainCamera = GameObject.Find("MainCamera");
		UICamera = GameObject.Find("UICamera");
		_camerAnimation = MainCamera.GetComponent<Animation>();
		_cameraFade = MainCamera.GetComponent<CameraFade>();
		_cameraSmoothFollow = MainCamera.GetComponent<CameraSmoothFollow>();
		_eliController = GameObject.FindObjectOfType<EliController>();
		// The screen starts fully black and is faded out.
		_cameraFade.StartFade(new Color(0f, 0f, 0f, 1f), 2.0f, 0.1f, 2.0f);
		_DisableInput();
		// Input is disabled a second time, 0.001 s after the first call in _DisableInput.
		StartCoroutine(AfterStart(0.001f));
		float a = 4f;
		StartCoroutine(TextHint_0(a));
		float b = 1f;
		StartCoroutine(StartCameraTrack(b));
		StartCoroutine(StartIntro(2.5f));
	}

	private void _DisableInput()
	{
		Debug.Log("Disable in cut scene");
		gameController.PlayCutScene(true);
		InputManager.Instance.DisableInputEvents(this.GetType());
	}

	private IEnumerator AfterStart(float t)
	{
		yield return new WaitForSeconds(t);
		InputManager.Instance.DisableInputEvents(this.GetType());
	}

	private IEnumerator StartCameraTrack(float a)
	{
		yield return new WaitForSeconds(a);
		UICamera.SetActive(false);
		_cutSceneView.SkipButton.targetObject = this.gameObject;
		_cameraSmoothFollow.enabled = false;
		_camerAnimation.Play("CameraTrack_7");
		startBlackPlane.SetActive(false);
		// The old blaster is looked up by the instance name Unity gives a spawned "SlugBlaster"
		// prefab, under Eli's ShotPoint.
		GameObject oldblaster = _eliController.ShotPoint.transform.FindChild("SlugBlaster(Clone)").gameObject;
		if(oldblaster!=null)
		{
		// The new blaster takes the old one's position and parent but a neutral rotation.
		clone = Instantiate(DamageBlaster, oldblaster.transform.position, Quaternion.identity) as GameObject;
		// The old blaster is destroyed once its replacement takes its place.
		clone.transform.parent = oldblaster.transform.parent;
		Destroy(oldblaster);
		}
		}


	    private IEnumerator StartIntro(float a)
	    {
		yield return new WaitForSeconds(a);
		// StartIntro runs at 2.5 s, after StartCameraTrack has set clone at 1 s.
		_eliController.Animator.SetTrigger("Intro");
		clone.GetComponent<Animation>().enabled = true;
		yield return new WaitForSeconds(1.0f);
		// The clone's sound starts 1 s after its animation.
		clone.GetComponent<AudioSource>().Play();
	    }


	private IEnumerator DelaySkip(float a)
	{
		yield return new WaitForSeconds(a);
		Skip();
	}

	private void Skip()
	{

		_camerAnimation.Stop();
		_cameraSmoothFollow.enabled = true;
		UICamera.SetActive(true);
		ShowScreens(false);
		_eliController.SetCanAttack(false);
		InputManager.Instance.EnableInputEvents(this.GetType());
		gameController.PlayCutScene(false);
		RisePlayCutSceneEvent(false);
		// Deactivating this object stops its remaining coroutines, but the rest of this method
		// still runs, so the IntroEnd trigger still fires.
		this.gameObject.SetActive(false);
		_eliController.Animator.SetTrigger("IntroEnd");
	}

	private IEnumerator TextHint_0(float a)
	{
		yield return new WaitForSeconds(a);
		ShowScreens(true);
		_cutSceneView.SpeakerIcon = "icon_eli";
		_cutSceneView.DialogueText = Localization.Instance["2_2_cutscene_1_text_01"];
		float time = 4f;
		StartCoroutine(HideTextHint_0(time));
		// The skip button appears together with the first line.
		_isSkipEnable = true;
		_cutSceneView.SkipButton.gameObject.SetActive(true);
	}

	private IEnumerator HideTextHint_0(float a)
	{
		yield return new WaitForSeconds(a);
		if (_isSkipEnable)
		{
			float time = 1f;
			StartCoroutine(TextHint_1(time));
		}
	}

	private IEnumerator TextHint_1(float a)
	{
		yield return new WaitForSeconds(a);
		if (_isSkipEnable)
		{
			_cutSceneView.SpeakerIcon = "icon_pronto";
			_cutSceneView.DialogueText = Localization.Instance["2_2_cutscene_1_text_02"];
			float time = 4f;
			StartCoroutine(HideTextHint_1(time));
		}
	}

	private IEnumerator HideTextHint_1(float a)
	{
		yield return new WaitForSeconds(a);
		if (_isSkipEnable)
		{
			ShowScreens(false);
			Fade();
		}
	}

	private void Fade()
	{
		_isSkipEnable = false;
		// Skip follows 1 s after this fade starts.
		_cameraFade.StartFade(new Color(0f, 0f, 0f, 1f), 1.0f, 1f, 1f);
		_cutSceneView.SkipButton.gameObject.SetActive(false);
		_cutSceneView.SkipButton.targetObject = null;
		float a = 1f;
		StartCoroutine(DelaySkip(a));
	}
}

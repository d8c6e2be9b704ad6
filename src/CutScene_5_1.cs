/*
 * Drives a scripted level as a chain of parts. Each part holds the player in cutscene mode (input
 * off, HUD and UI camera hidden, camera follow off), plays camera and tower animations with timed
 * dialogue hints, then hands control back. Start picks the entry point from _cutScenePart. Update
 * advances _cutScenePart as guard groups are destroyed and fires each new part's cutscene once,
 * while FixedUpdate runs the ending and the roof scan. Most steps are coroutines started with a
 * delay, so a sequence is a set of parallel waits measured from one moment. The lowercase part_
 * flags record which sequence is on screen, so Fade can stop all pending coroutines and jump to
 * that sequence's end state.
 */
using CytaVan.Core;
using CytaVan.Core.Input;
using CytaVan.UI.Camera;
using Mivezo.Game.Units.Ally;
using Mivezo.Game.Units.Ally.Assistant;
using Mivezo.Game.Units.Enemy;
using Mivezo.Scene;
using Mivezo.UI.Game;
using Mivezo.UI.Game.Camera;
using System.Collections;
using UnityEngine;

public class CutScene_5_1 : MivezoCutScene
{

    /// <summary>
    /// Stages of the level in order. The inspector value of _cutScenePart is where Start begins,
    /// and Update only ever moves it forward.
    /// </summary>
    public enum CutScenePart
    {
        Part_0,
        Part_1,
        Part_2,
        Part_3,
        Part_4,
        Part_5,
        Part_6,
        Part_7
    }

    public bool CutSceneUse;
	public CutScenePart _cutScenePart;

	/// <summary>
	/// One-shot guards for Update, so a part's entry action (opening the gate or door, calling
	/// KillGuard) runs only on the first frame that part is current.
	/// </summary>
	bool Part_0 = false;
	bool Part_1 = false;
	bool Part_2 = false;
	bool Part_3 = false;
	bool Part_4 = false;
	bool Part_5 = false;
	bool Part_6 = false;
	bool Part_7 = false;

	[SerializeField]
	private GameController gameController;
	public GameObject HUDPanel;

	GameObject MainCamera;
	GameObject UICamera;

	CameraFade _cameraFade;

	public GameObject _fade; // чёрный экран

	CameraSmoothFollow _cameraSmoothFollow;
	EliController _eliController;

	public GameObject finish;

	//----------------------------------------INTRO-----------------------//
	public AnimationClip AninationStartScene; // анимация начала катсцены
	public Transform[] Objective;
	public string[] text;//to Localization

	//----------------------------------------FIRST GUARD-----------------------//
	public Transform[] WarningRadius;
	public Transform WarningRadiusPivot;
	/// <summary>
	/// Random spot picked from WarningRadius in _part_2_start; it stays null if Eli was not near
	/// WarningRadiusPivot at that moment.
	/// </summary>
	Transform ClearPoint;
	public Transform CoverPoint2;
	/// <summary>
	/// Set by FindDoor when every first guard is already dead, so _part_2_start neither snaps Eli
	/// to the pivot nor walks Eli to ClearPoint.
	/// </summary>
	bool ClearPointStop = false;

	/// <summary>
	/// Which skippable sequence is on screen; read and cleared by Fade.
	/// </summary>
	bool part_0, part_1, part_2, part_3, part_4, part_5; 
	public SentinelController[] guard; // персонаж
	/// <summary>
	/// Loop index shared by every method and coroutine here; each loop resets it before use, and
	/// all of them run on Unity's main thread.
	/// </summary>
	int g = 0;// счетчик цикл
	int count = 0;// счетчик для if
	public GameObject TrigerPart_0;
	public GameObject TrigerPart_3;

	public Transform TrigerMessage;
	public GameObject FirstFindTriger;
	/// <summary>
	/// Set once FirstFindSlug has shown its hint; picks text[8] over text[9] in _part_6_end.
	/// </summary>
	bool _firstFindTriger = false;
	public Transform FinishTarget;
	/// <summary>
	/// Arms the FinishTarget distance check in Update; it is cleared once finish is raised, so the
	/// ending starts only once.
	/// </summary>
	bool Scan = false;
	/// <summary>
	/// Cooldown for FirstFindSlug, counted down in FixedUpdate.
	/// </summary>
	float timer = 0;

	//----------------------------------------SECOND GUARD-----------------------//
	public GameObject TowerDoor;
	public GameObject TowerGate;
	public GameObject TowerRoof;

	public GameObject AddGuardParent;
	public SentinelController[] AddGuard;
	public GameObject AddGuard2Parent;
	public SentinelController[] AddGuard2;
	public SentinelController[] AddGuard3;
	/// <summary>
	/// Destination points for the guard groups. _part_3_goGuard and _part_3_skip move their parent
	/// to Faza_2, so the same points serve AddGuard in part 2 and AddGuard2 in part 3.
	/// </summary>
	public Transform[] AddGuardPoint;



	public Transform Faza_2;
	//----------------------------------------THIRD GUARD-----------------------//
	public AnimationClip AninationDoorView;
	public AnimationClip GuardHelpView;

	public AnimationClip TowerDoorOpen; // анимация воротам 
	public AnimationClip TowerDoorClose; // анимация воротам 
	public AnimationClip TowerGateOpen;  // анимация воротам 
	public AnimationClip TowerGateClose; // анимация воротам 
	//----------------------------------------END-----------------------//
	public LayerMask RoofScan;
	/// <summary>
	/// Seconds until the next roof raycast. The inspector value delays the first scan.
	/// </summary>
	public float tempScan;

    /// <summary>
    /// Enters cutscene mode and fades in from black, then builds the world state for the chosen
    /// entry part. Later entry parts destroy the guard groups that earlier parts would have cleared
    /// and place Eli at that part's start.
    /// </summary>
    void Start(){
		
        gameController.PlayCutScene(true);
        CutSceneUse = true;

		DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());

		MainCamera = GameObject.Find("MainCamera");
		UICamera = GameObject.Find("UICamera");
		UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
		HUDPanel.SetActive(false);

		_eliController = FindObjectOfType<EliController>();

		_cutSceneView.SkipButton.targetObject = gameObject;

		_cameraFade = MainCamera.GetComponent<CameraFade>();
		_cameraSmoothFollow = MainCamera.GetComponent<CameraSmoothFollow>();
		_cameraSmoothFollow.enabled = false;

		_cameraFade.StartFade(new UnityEngine.Color(0f,0f,0f,1f), 1, 0.1f, 2);

		// первая часть катсцены
		if (_cutScenePart == CutScenePart.Part_0) {
			// Marks the intro as skippable. When the clip exists, the first hint is shown from 2 s
			// for length−2 s, so it closes as the clip ends (2 + length − 2 = length). The hints
			// at 8 s and 13 s have no timeout.
			part_0 = true;
			if (AninationStartScene) {
				MainCamera.GetComponent<UnityEngine.Animation>().Play(AninationStartScene.name);
				StartCoroutine (TextHint (2f, AninationStartScene.length - 2, "icon_eli", text [0]));
				StartCoroutine (TextHint (8f, 0f, "icon_eli", text [1]));
				StartCoroutine (TextHint (13f, 0f, "icon_eli", text [2]));
			}
			else
				StartCoroutine(TextHint(2, 4, "icon_eli", text[0]));
			AddGuardParent.SetActive (false);
			AddGuard2Parent.SetActive (false);
		}
		// Eli is put at the parent of the guard points, which is where part 2 leaves the first
		// reinforcements.
		if (_cutScenePart == CutScenePart.Part_3) {
			_eliController.transform.position = AddGuardPoint [0].transform.parent.transform.position;
		}
		if (_cutScenePart == CutScenePart.Part_4) {
			TrigerPart_0.SetActive (false);
			_eliController.transform.position = AddGuardPoint[0].transform.parent.transform.position;
				// AddGuard2 is indexed by AddGuard's indices, so AddGuard needs at least as many
				// entries as AddGuard2.
				for (g = 0; g < AddGuard2.Length; g++) {
					AddGuard2 [g].MoveTo (AddGuard [g].transform.parent.transform.position, 2.5f);
				}
			Destroy (AddGuard [0].transform.parent.transform.parent.transform.gameObject);
			Destroy (guard [0].transform.parent.transform.gameObject);
			Destroy (guard [1].transform.parent.transform.gameObject);
			// Objective markers are pulled onto Eli, and _part_0 returns control after 0.11 s,
			// with the HUD 1.5 s later.
			Objective [0].position = _eliController.transform.position;
			Objective [1].position = _eliController.transform.position;

			StartCoroutine (_part_0 (0.11f, 1.5f));
		}
		if (_cutScenePart == CutScenePart.Part_5) {
			TrigerPart_0.SetActive (false);
			TrigerPart_3.SetActive (false);
			_eliController.transform.position = Faza_2.position;

			Destroy (AddGuard [0].transform.parent.transform.parent.transform.gameObject);
			Destroy (AddGuard2 [0].transform.parent.transform.parent.transform.gameObject);
			Destroy (guard [0].transform.parent.transform.gameObject);
			Destroy (guard [1].transform.parent.transform.gameObject);
			Objective [0].position = _eliController.transform.position;
			Objective [1].position = _eliController.transform.position;

			StartCoroutine (_part_0 (0.11f, 1.5f));
		}
		if (_cutScenePart == CutScenePart.Part_6) {
			TrigerPart_0.SetActive (false);
			TrigerPart_3.SetActive (false);
			_eliController.transform.position = Faza_2.position;

			Destroy (AddGuard [0].transform.parent.transform.parent.transform.gameObject);
			Destroy (AddGuard2 [0].transform.parent.transform.parent.transform.gameObject);
			Destroy (AddGuard3 [0].transform.parent.transform.parent.transform.gameObject);
			Destroy (guard [0].transform.parent.transform.gameObject);
			Destroy (guard [1].transform.parent.transform.gameObject);

			// Update's Part_4 and Part_5 branches, which normally open the gate and door, never
			// run when starting here, so they are opened directly.
			StartCoroutine (AnimationPlay (TowerGate, 1f, TowerGateOpen.name , 4f));
			StartCoroutine (AnimationPlay (TowerDoor, 1f, TowerDoorOpen.name, 3f));
			if (FirstFindTriger) {
				FirstFindTriger.SetActive (false);
			}
			Objective [0].position = _eliController.transform.position;
			Objective [1].position = _eliController.transform.position;

			Scan = true;
			StartCoroutine (_part_0 (0.11f, 0f));
		}
        // Input is disabled again a moment later and the black _fade object is hidden.
        StartCoroutine(AfterStart(0.1f));
    }

	/// <summary>
	/// Time.deltaTime inside FixedUpdate yields the fixed step.
	/// </summary>
	void FixedUpdate(){
		// finish is raised by Update near FinishTarget; it is lowered here at once, so _part_6_end
		// starts a single time.
		if (finish.activeSelf) {
			finish.SetActive (false);
			StartCoroutine (_part_6_end (0.5f));
		}
		if (timer > 0) {
			timer -= Time.deltaTime;
		}

		// About every 0.25 s, a ray cast down from 40 units above Eli over 10 units checks for a
		// RoofScan collider between 30 and 40 units up. A hit hides TowerRoof, and a miss shows it
		// again.
		if (_cutScenePart == CutScenePart.Part_5 || _cutScenePart == CutScenePart.Part_6) {
			tempScan -= Time.deltaTime;
			if (tempScan <= 0) {
				if (Physics.Raycast (_eliController.transform.position + Vector3.up * 40, -Vector3.up, 10, (int)RoofScan)) {
					if (TowerRoof.activeSelf) {
						TowerRoof.SetActive (false);
					}
					tempScan = 0.25f;
				} else {
					if (!TowerRoof.activeSelf) {
						TowerRoof.SetActive (true);
					}
					tempScan = 0.25f;
				}
			}
		}
	}

    /// <summary>
    /// Runs after Start's first frame and repeats the input lock.
    /// </summary>
    IEnumerator AfterStart(float t)
    {
        yield return new WaitForSeconds(t);
		DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());

		_fade.SetActive(false);
	}

    /// <summary>
    /// Ends whatever sequence is on screen and restores play. The fade-in runs only when camera
    /// follow is off; FirstFindSlug leaves follow on, so its hint ends without a fade.
    /// </summary>
    public void Fade()
    {
		ShowScreens(false);
		if (!_cameraSmoothFollow.enabled) {
			_cameraFade.StartFade (new Color (0f, 0f, 0f, 0f), 1f, 0.5f, 2f);
		}

		_cutSceneView.SkipButton.gameObject.SetActive(false);
		_isSkipEnable = false;

		// Each branch first stops every coroutine on this component, so hints, animations and
		// guard moves still queued by the skipped sequence never fire. The _skip coroutines then
		// set their end positions at once.
		if (part_0) {
			StopAllCoroutines();
			StartCoroutine (_part_0 (0.5f, 1.5f));
			part_0 = false;
		}
		if (part_1) {
			StopAllCoroutines();
			StartCoroutine (_part_0 (0.5f, 1.5f));
			part_1 = false;
		}
		if (part_2) {
			StopAllCoroutines();
			StartCoroutine (_part_2_skip (0.5f));
			StartCoroutine (_part_0 (0.5f, 1.5f));
			part_2 = false;
		}
		if (part_3) {
			StopAllCoroutines();
			StartCoroutine (_part_3_skip (0.5f));
			StartCoroutine (_part_0 (0.5f, 1.5f));
			part_3 = false;
		}
		if (part_4) {
			StopAllCoroutines();
			// A delay of 0 for the HUD: these hints come during play rather than after a camera
			// move.
			StartCoroutine (_part_0 (0.5f, 0f));
			part_4 = false;
		}
		// Skipping the ending still places the message trigger and finishes the game, only sooner:
		// at 0.6 s and 4 s instead of 5 s and 7.5 s.
		if (part_5) {
			StopAllCoroutines();
			StartCoroutine (_part_0 (0.5f, 0f));
			StartCoroutine (_part_6_message (0.6f));
			StartCoroutine (_part_End (4f));
			part_5 = false;
		}
    }

    //----------------------------------------------------------------------

    IEnumerator TextHint(float t, float d, string icon, string key)
    {
        // After t seconds, re-enters cutscene mode and shows the localized line for key with the
        // given speaker icon. It enables skipping, and when d is nonzero it schedules
        // HideTextHint_0 to close the hint d seconds later.
        yield return new WaitForSeconds(t);

        gameController.PlayCutScene(true);
        CutSceneUse = true;

        UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
        HUDPanel.SetActive(false);

        _cutSceneView.ShowScreens(true);
		_cutSceneView.SpeakerIcon = icon;
		_cutSceneView.DialogueText = MonoSingleton<Localization>.Instance[key];

		DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());

		_cutSceneView.SkipButton.gameObject.SetActive(true);
		_isSkipEnable = true;

        if (d != 0)
        {
            StartCoroutine(HideTextHint_0(d));
        }
    }

    IEnumerator HideTextHint_0(float a)
    {
        yield return new WaitForSeconds(a);
        // _isSkipEnable is false once the hint was skipped or already closed, so a late timer does
        // nothing.
        if (_isSkipEnable)
        {
            ShowScreens(false);
            _isSkipEnable = false;
			_cutSceneView.SkipButton.gameObject.SetActive(false);
			Fade();
        }
    }

	/// <summary>
	/// Leaves cutscene mode and shows the HUD after weit seconds.
	/// </summary>
	IEnumerator ShowUIAuto(float weit)
	{
		yield return new WaitForSeconds(weit);

		gameController.PlayCutScene(false);
		CutSceneUse = false;

		HUDPanel.SetActive(true);
		UICamera.GetComponent<UnityEngine.Camera>().enabled = true;
	}

	/// <summary>
	/// Plays clip name on obj's Animation after weit seconds. A speed other than 1 is written to
	/// that clip's state first, e.g. 0.55 stretches a 4 s clip to about 7.3 s.
	/// </summary>
	IEnumerator AnimationPlay(GameObject obj, float speed = 1, string name = null, float weit = 0)
	{
			yield return new WaitForSeconds(weit);
		if (speed != 1) {
			obj.GetComponent<UnityEngine.Animation> () [name].speed = speed;
		}
		obj.GetComponent<UnityEngine.Animation> ().Play(name);
	}

	IEnumerator SetActiveTrue(GameObject obj, float weit)
	{
			yield return new WaitForSeconds(weit);
		obj.SetActive (true);
	}

	IEnumerator SetActiveFalse(GameObject obj, float weit)
	{
		yield return new WaitForSeconds(weit);
		obj.SetActive (false);
	}

	//----------------------------------------------------------------------

    IEnumerator _part_0(float t, float s = 1.5f)
	{
		// Shared return-to-play step: stops any camera animation, restores follow and input, then
		// shows the HUD after s seconds.
		yield return new WaitForSeconds(t);

		if (MainCamera.GetComponent<UnityEngine.Animation> ()) {
			MainCamera.GetComponent<UnityEngine.Animation> ().Stop ();
		}
		_cameraSmoothFollow.enabled = true;

		DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(GetType());
		StartCoroutine(ShowUIAuto(s));
    }

	/// <summary>
	/// Final step: restores input and UI, and reports the game as finished through
	/// gameController.OnFinishGame(true).
	/// </summary>
	IEnumerator _part_End(float t)//финал
	{
		yield return new WaitForSeconds(t);

		DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(GetType());

		UICamera.GetComponent<UnityEngine.Camera>().enabled = true;
		HUDPanel.SetActive(true);
		gameController.OnFinishGame (true);
		gameController.PlayCutScene(false);
		CutSceneUse = false;
	}

	//----------------------------------------------------------------------

	public void FindDoor()//ВАШ ЭЛИ НАШЕЛ ДВЕРЬ
	{
		// Destroyed Unity objects compare equal to null, so count is the number of first guards
		// already removed.
		count = 0;
		for (g = 0; g < guard.Length; g++) {
			if (guard [g] == null) {
				count++;
			}
		}
		AddGuardParent.SetActive (true);
		AddGuard2Parent.SetActive (true);

		// With every guard dead, the door cutscene is skipped. Update then sees Part_2 with all
		// guards gone and moves on to Part_3, which calls KillGuard.
		if (count == guard.Length) {
			_cutScenePart = CutScenePart.Part_2;

			ClearPointStop = true;
		} else {
			gameController.PlayCutScene(true);
			CutSceneUse = true;

			DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
			_cameraSmoothFollow.enabled = false;
			UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
			HUDPanel.SetActive(false);

			TrigerPart_0.SetActive (false);

			_eliController.MoveTarget.position = _eliController.transform.position;
			_eliController.AttackTarget = null;

			_cameraFade.StartFade(new Color(0f, 0f, 0f, 0f), 1f, 0.5f, 2);

			StartCoroutine (_part_1_start(0.5f));
			part_1 = true;
		}
	}

	/// <summary>
	/// Freezes Eli, disables both triggers and plays the part-3 sequence, marked skippable through
	/// part_3.
	/// </summary>
	public void KillHim()
	{
		gameController.PlayCutScene(true);
		CutSceneUse = true;

		DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
		_cameraSmoothFollow.enabled = false;
		UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
		HUDPanel.SetActive(false);

		TrigerPart_0.SetActive (false);
		TrigerPart_3.SetActive (false);

		_eliController.MoveTarget.position = _eliController.transform.position;
		_eliController.AttackTarget = null;

		_cameraFade.StartFade(new Color(0f, 0f, 0f, 0f), 1f, 0.5f, 2);

		StartCoroutine (_part_3_start(0.5f));
		part_3 = true;
	}

	//----------------------------------------SECOND GUARD-----------------------//

	public void On()
	{
		TowerRoof.SetActive(true);
	}

	public void Off()
	{
		TowerRoof.SetActive (false);
	}

	/// <summary>
	/// The cooldown is set before the AttackTarget check, so even an ignored call blocks further
	/// calls for 10, 11 or 12 s (integer Random.Range excludes its upper bound).
	/// </summary>
	public void FirstFindSlug()
	{
		if (timer > 0) {
			return;
		}
		timer = 10 + UnityEngine.Random.Range (0, 3);
		if (_eliController.AttackTarget != null) {
			return;
		}
		gameController.PlayCutScene(true);
		CutSceneUse = true;

		DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
		UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
		HUDPanel.SetActive(false);

		TrigerPart_0.SetActive (false);
		TrigerPart_3.SetActive (false);
		_firstFindTriger = true;

		_eliController.MoveTarget.position = _eliController.transform.position;
		_eliController.AttackTarget = null;

		// With six or more of AddGuard3 destroyed, the line text[6] is shown; otherwise text[7].
		// The hint closes after 4 s and Fade returns control through part_4.
		count = 0;
		for (g = 0; g < AddGuard3.Length; g++) {
			if (AddGuard3 [g] == null) {
				count++;
			}
		}
		if (count >= 6) {
			StartCoroutine (TextHint (0.1f, 4f, "icon_eli", text[6]));
		} else {
			StartCoroutine (TextHint (0.1f, 4f, "icon_eli", text[7]));
		}
		part_4 = true;
	}

	/// <summary>
	/// Called from Update on the first frame of Part_3; plays the part-2 reinforcement sequence.
	/// </summary>
	void KillGuard()
	{
		gameController.PlayCutScene(true);
		CutSceneUse = true;

		DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
		_cameraSmoothFollow.enabled = false;
		UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
		HUDPanel.SetActive(false);

		TrigerPart_0.SetActive (false);

		_eliController.MoveTarget.position = _eliController.transform.position;
		_eliController.AttackTarget = null;

		_cameraFade.StartFade(new Color(0f, 0f, 0f, 0f), 1f, 0.5f, 2);

		StartCoroutine (_part_2_start(0.5f));
		part_2 = true;
	}

	/// <summary>
	/// Plays the door view and holds the hint until the clip ends, then sets Part_2 so Update
	/// starts counting destroyed guards.
	/// </summary>
	IEnumerator _part_1_start(float t)
	{
		yield return new WaitForSeconds(t);

		MainCamera.GetComponent<UnityEngine.Animation> ().Play(AninationDoorView.name);
		StartCoroutine (TextHint (2, AninationDoorView.length - 2, "icon_eli", text[3]));


		_cutScenePart = CutScenePart.Part_2;
	}

	//----------------------------------------SECOND GUARD-----------------------//

	IEnumerator _part_2_start(float t)
	{
		// Every delay below is counted from this point. The door opens at 2.5 s and the guards
		// leave then, the gate opens at 4.5 s, the door closes at 7 s and the gate at 8 s.
		yield return new WaitForSeconds(t);

		StartCoroutine (AnimationPlay (MainCamera, 1f, GuardHelpView.name, 1f));
		StartCoroutine (AnimationPlay (TowerDoor, 1f, TowerDoorOpen.name, 2.5f));
		StartCoroutine (_part_2_goGuard (2.5f));
		// Only when Eli is within 14 units of the pivot is Eli snapped onto it and a random clear
		// point chosen.
		if (!ClearPointStop && Vector3.Magnitude (_eliController.transform.position - WarningRadiusPivot.position)  < 14) {
			_eliController.transform.position = WarningRadiusPivot.position;
			_eliController.transform.eulerAngles = WarningRadiusPivot.eulerAngles;
			ClearPoint = WarningRadius [UnityEngine.Random.Range(0, WarningRadius.Length)];
		}
		StartCoroutine (AnimationPlay (TowerGate, 1f, TowerGateOpen.name, 4.5f));
		StartCoroutine (AnimationPlay (TowerDoor, 1f, TowerDoorClose.name, 7f));
		StartCoroutine (AnimationPlay (TowerGate, 1f, TowerGateClose.name, 8f));

		StartCoroutine (TextHint (2.5f, GuardHelpView.length - 2, "icon_sentinel", text[4]));
		// At 6.2 s, if Eli is still within 14 units, Eli walks to ClearPoint at speed 6.
		yield return new WaitForSeconds (6.2f);
		if (!ClearPointStop && Vector3.Magnitude (_eliController.transform.position - WarningRadiusPivot.position) < 14) {
			_eliController.MoveTarget.position = ClearPoint.position;
			_eliController.OnMove (6f);
		}
	}
	/// <summary>
	/// Skip version of part 2: guards are given their target and placed on it at once, and the door
	/// and gate are closed immediately.
	/// </summary>
	IEnumerator _part_2_skip(float t)
	{
		yield return new WaitForSeconds(t);
		for (g = 0; g < AddGuard.Length; g++) {
			AddGuard [g].MoveTo (AddGuardPoint [g].position, 7f);
			AddGuard [g].transform.position = AddGuardPoint [g].position;
		}
		// AddGuard2 follows to the spots of AddGuard's parents.
		for (g = 0; g < AddGuard2.Length; g++) {
			AddGuard2 [g].MoveTo (AddGuard [g].transform.parent.transform.position, 2.5f);
		}
		StartCoroutine (AnimationPlay (TowerDoor, 1f, TowerDoorClose.name, 0f));
		StartCoroutine (AnimationPlay (TowerGate, 1f, TowerGateClose.name, 0f));
		if (ClearPoint != null) {
			_eliController.transform.position = ClearPoint.position;
			_eliController.transform.eulerAngles = ClearPoint.eulerAngles;
		}
	}

	/// <summary>
	/// Sends the first reinforcements to their points at speed 7, and the second group toward
	/// AddGuard's parents at 2.5.
	/// </summary>
	IEnumerator _part_2_goGuard(float t)
	{
		yield return new WaitForSeconds(t);
		for (g = 0; g < AddGuard.Length; g++) {
			AddGuard [g].MoveTo (AddGuardPoint [g].position, 7f);
		}
		for (g = 0; g < AddGuard2.Length; g++) {
			AddGuard2 [g].MoveTo (AddGuard [g].transform.parent.transform.position, 2.5f);
		}
	}

	/// <summary>
	/// Eli is moved to Faza_2. The camera clip runs at 0.55 speed from 1 s, the door opens at 2 s
	/// as AddGuard2 sets out, the door closes at 5 s and the gate at 6.5 s. After 3 s Eli walks to
	/// CoverPoint2.
	/// </summary>
	IEnumerator _part_3_start(float t)
	{
		yield return new WaitForSeconds(t);
		_eliController.transform.position = Faza_2.position;

		StartCoroutine (AnimationPlay (MainCamera, 0.55f, GuardHelpView.name, 1f));
		StartCoroutine (AnimationPlay (TowerDoor, 1f, TowerDoorOpen.name, 2f));
		StartCoroutine (_part_3_goGuard (2f));
		StartCoroutine (AnimationPlay (TowerDoor, 1f, TowerDoorClose.name, 5f));
		StartCoroutine (AnimationPlay (TowerGate, 1f, TowerGateClose.name, 6.5f));

		StartCoroutine (TextHint (3, 4.5f, "icon_sentinel", text[5]));
		yield return new WaitForSeconds (3f);
		_eliController.MoveTarget.position = CoverPoint2.position;
		_eliController.OnMove (6f);
	}

	IEnumerator _part_3_skip(float t)
	{
		yield return new WaitForSeconds(t);
		// Shifting the parent carries every AddGuardPoint with it, so the points now lie around
		// Faza_2.
		AddGuardPoint[0].transform.parent.transform.position = Faza_2.position;
		for (g = 0; g < AddGuard2.Length; g++) {
			AddGuard2 [g].MoveTo (AddGuardPoint [g].position, 7f);
			AddGuard2 [g].transform.position = AddGuardPoint [g].position;
		}
		StartCoroutine (AnimationPlay (TowerDoor, 1f, TowerDoorClose.name, 0f));
		// Speed 5 makes the gate close almost at once.
		StartCoroutine (AnimationPlay (TowerGate, 5f, TowerGateClose.name, 0f));
		_eliController.transform.position = CoverPoint2.position;
		// The assistant is moved with Eli only if one exists and is not dead.
		AssistantController _assistant = FindObjectOfType<AssistantController> ();
		if (_assistant != null && !_assistant.Model.IsDead ()) {
			_assistant.transform.position = _eliController.transform.position;
		}
	}

	IEnumerator _part_3_goGuard(float t)
	{
		yield return new WaitForSeconds(t);
		AddGuardPoint[0].transform.parent.transform.position = Faza_2.position;
		for (g = 0; g < AddGuard2.Length; g++) {
			AddGuard2 [g].MoveTo (AddGuardPoint [g].position, 7f);
		}
	}

	/// <summary>
	/// Stops Eli and shows the closing line chosen by _firstFindTriger. The message trigger is
	/// placed at 5 s and the game finishes at 7.5 s, skippable through part_5.
	/// </summary>
	IEnumerator _part_6_end(float t)
	{
		yield return new WaitForSeconds(t);

		_eliController.MoveTarget.position = _eliController.transform.position;
		_eliController.AttackTarget = null;

		if (_firstFindTriger) {
			StartCoroutine (TextHint (0f, 4f, "icon_eli", text[8]));
		} else {
			StartCoroutine (TextHint (0f, 4f, "icon_eli", text[9]));
		}
		StartCoroutine (_part_6_message (5.0f + 0));
		StartCoroutine (_part_End (7.5f + 0));
		part_5 = true;
	}

	/// <summary>
	/// Places TrigerMessage on Eli's current position after t seconds.
	/// </summary>
	IEnumerator _part_6_message(float t)
	{
		yield return new WaitForSeconds(t);
		TrigerMessage.position = _eliController.transform.position;
	}
		
//----------------------------------------------------------------------
	void Update()//ставит ограничения для переходов вперед по катсцене
	{
		// Every branch reads _cutScenePart as left by the branch above, so several parts can
		// advance in one frame. Here more than one destroyed first guard leads to Part_3.
		if(_cutScenePart == CutScenePart.Part_2) //2уничтожил 1ого
		{
			count = 0;
			for (g = 0; g < guard.Length; g++) {
				if (guard [g] == null) {
					count++;
				}
			}
			if (count > 1) {
				_cutScenePart = CutScenePart.Part_3;
				Part_2 = true;
			}
		}
		if(_cutScenePart == CutScenePart.Part_3)
		{
			// Part 3 ends once at least eight of the first guards and AddGuard together are
			// destroyed.
			if (!Part_3) {
				KillGuard ();
				Part_3 = true;
			}
			count = 0;
			for (g = 0; g < AddGuard.Length; g++) {
				if (AddGuard [g] == null) {
					count++;
				}
			}
			for (g = 0; g < guard.Length; g++) {
				if (guard [g] == null) {
					count++;
				}
			}
			if (count >= 8) {
				_cutScenePart = CutScenePart.Part_4;
			}
		}
		// Part 4 opens the gate once, 1 s in, and ends when six of AddGuard2 are gone.
		if(_cutScenePart == CutScenePart.Part_4)
		{
			if (!Part_4) {
				StartCoroutine (AnimationPlay (TowerGate, 1f, TowerGateOpen.name, 1f));
				Part_4 = true;
			}
			count = 0;
			for (g = 0; g < AddGuard2.Length; g++) {
				if (AddGuard2 [g] == null) {
					count++;
				}
			}
			if (count >= 6) {
				_cutScenePart = CutScenePart.Part_5;
			}
		}

		// Part 5 opens the door once, 3 s in, and ends when six of AddGuard3 are gone.
		// FirstFindTriger is then switched off and the finish check armed.
		if(_cutScenePart == CutScenePart.Part_5)
		{
			if (!Part_5) {
				StartCoroutine (AnimationPlay (TowerDoor, 1f, TowerDoorOpen.name, 3f));
				Part_5 = true;
			}
			count = 0;
			for (g = 0; g < AddGuard3.Length; g++) {
				if (AddGuard3 [g] == null) {
					count++;
				}
			}
			if (count >= 6) {
				_cutScenePart = CutScenePart.Part_6;
				if (FirstFindTriger) {
					FirstFindTriger.SetActive (false);
				}
				Scan = true;
			}
		}
		// Within 9 units of FinishTarget, finish is raised; FixedUpdate starts the ending from it.
		if(_cutScenePart == CutScenePart.Part_6 && Scan)
		{
			if (Vector3.Distance (_eliController.transform.position, FinishTarget.position) < 9) {
				finish.SetActive (true);
				Scan = false;
			}
		}
	}
}

/*
 * Runs a scripted tutorial fight between Eli and Kord as a stage machine driven from Update.
 * Update reads _cutScenePart and runs the matching block. On a stage's first frame, while its
 * close flag is false, it starts that stage's script coroutine. On later frames it watches health,
 * trigger flags, button latches and cameras, and moves to the next stage when the lesson's
 * condition holds. Scripts are built from small helpers that wait a delay and then do one action,
 * so a timeline is several coroutines started together with staggered delays. A dialogue pauses
 * the game by setting Time.timeScale to 0 until Next runs, and KordWeit shows hint texts and
 * pointing hands while the player idles.
 */
using System;
using Mivezo.Scene;
using Mivezo.Scene.Game;
using UnityEngine;
using System.Collections;
using CytaVan.Core;
using CytaVan.Core.Input;
using Mivezo.UI.Game;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Enemy;
using Mivezo.Game.Units.Ally;
using CytaVan.UI.Camera;
using Mivezo.App;
using System.Collections.Generic;
using Mivezo.Configuration;
using Mivezo.Domain.Shops;
using Mivezo.Game.Units.Slugs;
using Mivezo.Game.Duel;

/// <summary>
/// One component holds all tutorial state; the nested _part_N classes group the Inspector settings
/// and quest flags that each stage reads and writes.
/// </summary>
public class CutScene_0_1_2 : MivezoCutScene
{	
	/// <summary>
	/// Mirrors each gameController.PlayCutScene call made here: set true whenever cutscene mode is
	/// switched on and false when it is switched off.
	/// </summary>
	public bool CutSceneUse;
    [SerializeField]
	private GameController gameController;


	/// <summary>
	/// The two slug button states are toggled as a pair: Part_3 shows the off state until slug food
	/// is used, then Part_3 swaps back to the on state.
	/// </summary>
	public GameObject _SlugButtonOff;
    public GameObject _SlugButtonOn;

    /// <summary>
    /// Both controllers are found with FindObjectOfType in Start, so the scene must contain them by
    /// then; Start uses Kord's object and parent right away.
    /// </summary>
    private EliController _eliController;
    private BossKordController _kordController;

    /// <summary>
    /// HintHand, HintHand_R and HintHand_L are placed by ShowHand, ShowHand_R and ShowHand_L, and
    /// HideHand hides just these three; HintHandSlice and HintHandDuel are switched directly.
    /// </summary>
    public GameObject HintHand;
    public GameObject HintHandDuel;
    public GameObject HintHandSlice;
    public GameObject HintHand_R;
    public GameObject HintHand_L;

    /// <summary>
    /// Position of HintHandSlice recorded in Start; every place that hides the slice hint puts it
    /// back here so it reappears from the same spot.
    /// </summary>
    public Vector3 StartHintHandSlice;

    /// <summary>
    /// Filled from the localization key in AdditionalText[12] when the duel hand is first shown in
    /// Part_4.
    /// </summary>
    public TextMesh help;

    /// <summary>
    /// MainCamera and UICamera are looked up by object name in Start; UICamera's Camera component
    /// is switched off while dialogue is up.
    /// </summary>
    private GameObject MainCamera;
    private GameObject UICamera;
    private CameraFade _cameraFade;
	/// <summary>
	/// Stays null until Find_Camera assigns it; Part_2 and Part_4 use null to mean that no duel
	/// camera has appeared yet.
	/// </summary>
	public GameObject DuelCamera;
	private GameObject FightCamera;

	/// <summary>
	/// Each entry needs a TextMesh whose text is a localization key; the scripts read entries 0, 5,
	/// 6, 7, 10, 12, 14 and 15.
	/// </summary>
	public GameObject[] Text;
    /// <summary>
    /// Texts here are localization keys too; KordWeit uses pairs of entries 0/1, 2/3, 4/5, 6/7 and
    /// 8/9 (first and second nag), restart uses 10 and the duel help uses 12, so the array needs at
    /// least 13 entries.
    /// </summary>
    public TextMesh[] AdditionalText;
    public GameObject[] TopPanel;
    /// <summary>
    /// Loop index kept as a field and shared by ShowTextAdd and ShowUIAutoAdd.
    /// </summary>
    private int t;

    public GameObject BoostPanel;
    /// <summary>
    /// Records that the boost panel has been unlocked, so ShowUIAuto brings it back after each
    /// dialogue hides it; SlugActive does the same for SlugPanel.
    /// </summary>
    private bool BoostActive;

    public GameObject SlugPanel;
    private bool SlugActive;

    public GameObject SlugButton;
    /// <summary>
    /// Holds the slug button's original targetObject so Part_4 can restore it after clearing it
    /// during the medicine lesson.
    /// </summary>
    private GameObject ParantSlugButton;

    /// <summary>
    /// Latch so that one slug button or food press counts once; Part_2 clears it when the duel
    /// camera closes and Part_3 clears it on entry.
    /// </summary>
    private bool SlugButtonDown;

    public GameObject FadeStart;

    /// <summary>
    /// Made visible by TimeZero while the game is frozen; Next turns off its collider and resumes
    /// time.
    /// </summary>
    public GameObject ButomNext;

    public GameObject PopupConfirm;
    public TextMesh PopupConfirmText;
    /// <summary>
    /// True while the skip popup is open; Update uses it to resume time if the popup is closed by
    /// something other than No.
    /// </summary>
    public bool PopupConfirmShow;

    /// <summary>
    /// SkipTutor points these buttons at Yes and No on this object, and No points them back at the
    /// popup's own handlers.
    /// </summary>
    public tk2dButton btnYes;
    public tk2dButton btnNo;

    /// <summary>
    /// Two dialogue window styles: ShowTextHint uses the new one with text at point_new,
    /// ShowTextHintAdd uses the old one with text at point_old.
    /// </summary>
    public GameObject DialogueWindowNew;
    public GameObject DialogueWindowOld;
    public Transform point_new;
    public Transform point_old;
    public Transform Dialoguetext;
    public GameObject HUDPanel;
    /// <summary>
    /// Current stage; Update runs only the block for this value, and several blocks can run in the
    /// same frame when a block changes the stage.
    /// </summary>
    public CutScenePart _cutScenePart;
    public enum CutScenePart
    {
        Part_0,
        Part_1,
        Part_2,
        Part_3,
        Part_4,

        /// <summary>
        /// Holds the fight paused while the restart coroutines run; Part_RestartFight_Scene then
        /// returns to Part_4.
        /// </summary>
        Part_Restart
    }

    /// <summary>
    /// Stage 0 settings: close marks that Part_0_0 has been started, Mission turns the trigger
    /// objects on, and the Quest flags say which trigger is currently expected.
    /// </summary>
    [Serializable]
    public class _part_0
    {
        [HideInInspector]public bool close;
        public GameObject rightTrigger;
        public GameObject leftTrigger;
        public Transform LeftArrow;
        public Transform RightArrow;
        [HideInInspector]
        public bool QuestGoRight;
        [HideInInspector]
        public bool QuestGoLeft;

    }
    public _part_0 Part_0;

 
    /// <summary>
    /// Stage 1 settings: EliHealthCurent is a health snapshot, and the medicine lesson counts as
    /// done once Eli's health rises above it. FixDamage forces the damage branch from the
    /// Inspector.
    /// </summary>
    [Serializable]
    public class _part_1
    {
        [HideInInspector]public bool close;
        public float EliHealthCurent;
        public bool FixDamage;
        public Transform SlugMedicine;
        public tk2dButton BtnMedicine;
        public bool QuestEliDamage;
        public bool QuestAddHealth;
    }
    public _part_1 Part_1;

    /// <summary>
    /// Stage 2 settings: Kord's slug is found by Find_KordSlug, QuestFireComplite is set by the
    /// slug button, and CooldownCount is looked up under _SlugButtonOn in Start and blocks presses
    /// while it is visible.
    /// </summary>
    [Serializable]
    public class _part_2
    {
        [HideInInspector]
        public bool close;
        public Transform SlugFire;
        public GameObject SlugKord;
        public bool FindSlugKord;
        public Transform ArrowRight;
        public Transform ArrowLeft;


        [HideInInspector]
        public bool QuestFirstFire;
        [HideInInspector]
        public bool QuestFireComplite;
        [HideInInspector]
        public bool QuestMoveSlug;
        public GameObject CooldownCount;
        
    }
    public _part_2 Part_2;

    /// <summary>
    /// Stage 3 settings: QuestFoot latches the start of the food lesson, QuestSlugRestart waits for
    /// food, and OnBtnUseFood sets UseSlagFoot.
    /// </summary>
    [Serializable]
    public class _part_3
    {
        [HideInInspector]
        public bool close;
        public Transform SlugFood;
        public tk2dButton BtnSlugFood;
        public tk2dButton BtnSlugRun;
        public tk2dButton BtnSlugArmor;
        [HideInInspector]
        public bool QuestSlugRestart;
        [HideInInspector]
        public bool QuestFoot;
        [HideInInspector]
        public bool UseSlagFoot;
    }
    public _part_3 Part_3;

    /// <summary>
    /// Stage 4 settings: Part_0_4 takes health snapshots that the restart restores. The fight is
    /// lost when Eli drops below MinEliHeath, 200 by default. Part_0_4_fix records that the
    /// medicine lesson has already run.
    /// </summary>
    [Serializable]
    public class _part_4
    {
        [HideInInspector]
        public bool close;
        public float KordHelthStart;
        public float EliHealthCurent;
        public float MinEliHeath = 200;
        [HideInInspector]
        public bool QuestFight;
        [HideInInspector]
        public bool QuestGoBattle;
        [HideInInspector]
        public bool Part_0_4_fix;
    }
    public _part_4 Part_4;
    /// <summary>
    /// Idle timers used by KordWeit: prontoWeit paces spoken hints and prontoWeitHate paces hand
    /// hints; both count scaled time and are zeroed when the player acts.
    /// </summary>
    private float prontoWeit;
    private float prontoWeitHate;
    /// <summary>
    /// Chooses between a lesson's first and second hint text. Starting from 0, the nags at 10, 20
    /// and 30 s use the first text. At 3 the second text is shown, the count is rerolled to 0..2
    /// and then incremented, so it lands at 1..3.
    /// </summary>
    private int CountProntotext;
    /// <summary>
    /// Input state wanted outside dialogue; the Hide helpers re-enable input only when this is
    /// true, so a dialogue does not undo an earlier DisableInput.
    /// </summary>
    private bool ActiveInput;
    /// <summary>
    /// True while a dialogue is up; KordWeit does nothing then, and a second dialogue shown over
    /// the first skips hiding the HUD again.
    /// </summary>
    private bool ShowText;
    /// <summary>
    /// Set by Right_part and Left_part, then consumed and cleared by the Part_0 block of Update.
    /// </summary>
    private bool part_0_rightTrigger;
    private bool part_0_leftTrigger;

    public GameObject Eli;
    public GameObject Eli_Target;
    public GameObject Eli_Move_Target;
    public GameObject Eli_models;
    /// <summary>
    /// Eli's health snapshot from Part_0_1; health below it means Eli has been hit. Part_4 raises
    /// it by 10000 so that check stays true during the medicine lesson.
    /// </summary>
    public float EliHealthStart;

    public GameObject Kord;
    public GameObject Kord_Move_Target;

    /// <summary>
    /// Latch so Kord's stop and turn in Part_3 happens once; KordReadyMove(true) clears it.
    /// </summary>
    public bool kord_stoped;
    /// <summary>
    /// While true, Update keeps Eli_Target hidden every frame.
    /// </summary>
    private bool notReady;
    /// <summary>
    /// Euler buffer whose x and z are never set, so copying only the yaw into it flattens a
    /// rotation to a turn about the vertical axis.
    /// </summary>
    private Vector3 onlyB;
    private Vector3 offsetHand;
    /// <summary>
    /// Shop consumables; Start tops up medicine and slug food so both lessons have an item to use.
    /// </summary>
    private List<ConsumableItem> items;
    /// <summary>
    /// Set when Kord falls or a restart begins; Part_4 then delays its opening script by 2 s and
    /// clears it.
    /// </summary>
    private bool death;
    private bool finish;
    /// <summary>
    /// Distance from Eli to the active Part_0 trigger, truncated to a whole number, compared with
    /// the previous frame's value. For example, 4.9 and 4.1 both give 4, so Eli counts as idle
    /// until she crosses a whole unit.
    /// </summary>
    private float fixSpline;
    private Vector3 SplinePos;
    private float fixSplineOld;
	#region Start_Function
	/// <summary>
	/// Order matters: gameController, the cameras and both controllers must be found before the
	/// later steps use them. Kord's pathfinder is switched off so Kord stays in place until
	/// KordReadyMove(true).
	/// </summary>
	private void Start ()
	    {
		ActiveInput = false;
        MainCamera = GameObject.Find("MainCamera");
        UICamera = GameObject.Find("UICamera");
        gameController = FindObjectOfType<GameController>();
        
		gameController.PlayCutScene(true);
		CutSceneUse = true;
        _cameraFade = MainCamera.GetComponent<CameraFade>();
		_eliController = FindObjectOfType<EliController>();
        _kordController = FindObjectOfType<BossKordController>();

        Kord = _kordController.gameObject;
        // The move target is the child named MoveTarget under Kord's parent object.
        Kord_Move_Target = _kordController.transform.parent.transform.FindChild("MoveTarget").gameObject;
        _kordController.GetComponent<UnitPathFinder>().enabled = false;

		// Opens the tutorial with a fade that uses an opaque black colour.
		_cameraFade.StartFade (new Color (0, 0, 0, 1),1, 0.1f, 2f);

		Part_2.CooldownCount = _SlugButtonOn.transform.FindChild ("CooldownCount").gameObject;

        _kordController.WaitInWarPointTime = 0;

        ParantSlugButton = SlugButton.GetComponent<tk2dButton>().targetObject;

		items = MonoSingleton<AppController>.Instance.Model.ShopModel.Consumables;
		// Gives the first medicine item with a count below 1 a count of 1; break stops after one
		// item, and nothing changes when every medicine already has at least one.
		foreach (ConsumableItem i in items)
		   {
			if (i.Type == ConsumableType.Medicine&&i.Count<1)
			  {
				i.Count = 1;
				break;
			  }
		   }
		// Same top-up for slug food, so the Part_3 food lesson has an item to use.
		foreach (ConsumableItem i in items)
		   {
			if (i.Type == ConsumableType.SlugFood&&i.Count<1)
			  {
				i.Count = 1;
				break;
			  }
		   }

		// Player input stays off until Part_0_0 enables it 5 s later; AfterStart repeats this
		// disable after 0.1 s.
		DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        
        StartCoroutine(SetActiveFalse(FadeStart, 0.2f));
        
        ButomNext.SetActive(false);
        SlugPanel.SetActive(false);
        BoostPanel.SetActive(false);
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);

        // The triggers stay off until Mission turns them on for their quest.
        Part_0.rightTrigger.SetActive(false);
        Part_0.leftTrigger.SetActive(false);

        DialogueWindowNew.SetActive(false);
        DialogueWindowOld.SetActive(false);
        notReady = true;
        HintHand.SetActive(false);
        HintHand_R.SetActive(false);
        HintHand_L.SetActive(false);
        HintHandDuel.SetActive(false);
        StartHintHandSlice = HintHandSlice.transform.position;
        HintHandSlice.SetActive(false);
        
        // Kord starts without a target; KordReadyFire(true) later gives it Eli.
        _kordController.SetAttackTarget(null);
        Eli_Target.SetActive(false);
        StartCoroutine(AfterStart(0.1f));

    }

	private IEnumerator AfterStart(float t)
	  {
		yield return new WaitForSeconds(t);
		DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
	  }
    #endregion
    #region Text_Hit

	/// <summary>
	/// After weit: enters cutscene mode, shows the new-style window and a localized text, and turns
	/// off hands, panels and input. The HUD is hidden only when no dialogue is already up. TimeZero
	/// then freezes the game 0.5 s later.
	/// </summary>
	private IEnumerator ShowTextHint(string ico, string text, float weit)
	   {
		yield return new WaitForSeconds(weit);
		gameController.PlayCutScene(true);
		CutSceneUse = true;
        DialogueWindowOld.SetActive(false);
        DialogueWindowNew.SetActive(true);
        Dialoguetext.position = point_new.position;

        if (!ShowText)
         {
            UICamera.GetComponent<Camera>().enabled = false;
            StartCoroutine(SetActiveFalse(HUDPanel, 0f));
            _cutSceneView.ShowScreens (true);
		 }

        HintHand.SetActive(false);
        HintHand_R.SetActive(false);
        HintHand_L.SetActive(false);
        BoostPanel.SetActive(false);
        SlugPanel.SetActive(false);

		_cutSceneView.SpeakerIcon = ico;
		_cutSceneView.DialogueText = MonoSingleton<Localization>.Instance[text];
		DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        ShowText = true;

        // WaitForSeconds counts scaled time, so every pending delayed coroutine stalls while
        // timeScale is 0. A HideTextHint(1f) started with ShowTextHint(…, 0f) therefore finishes
        // 0.5 s after the player presses Next.
        StartCoroutine(TimeZero(0.5f));
    }

	/// <summary>
	/// Closes the dialogue screens, restores input according to ActiveInput, and brings the UI back
	/// 0.5 s later through ShowUIAuto. ShowText clears at once, so KordWeit resumes before the UI
	/// returns.
	/// </summary>
	private IEnumerator HideTextHint(float weit)
	   {
		yield return new WaitForSeconds(weit);
		_cutSceneView.ShowScreens (false);
		if (ActiveInput)
		   {
			DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(GetType());
		   }
		else
		   { DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType()); }

        StartCoroutine(ShowUIAuto(0.5f));
        ShowText = false;
	   }
	/// <summary>
	/// Like HideTextHint, but it leaves cutscene mode immediately and does not bring back the HUD
	/// or UI camera; the restart sequence uses it before fading.
	/// </summary>
	private IEnumerator HideTextHintFade(float weit)
	  {
		yield return new WaitForSeconds(weit);
		_cutSceneView.ShowScreens (false);
		gameController.PlayCutScene(false);
		CutSceneUse = false;
		if (ActiveInput)
		  {
			DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(GetType());
		  }
		else
		  { DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType()); }
        ShowText = false;
	  }

	/// <summary>
	/// Leaves cutscene mode and shows the boost and slug panels only if their Active flags were
	/// set, then shows the HUD and UI camera.
	/// </summary>
	private IEnumerator ShowUIAuto(float weit)
	   {
		yield return new WaitForSeconds(weit);
		gameController.PlayCutScene(false);
		CutSceneUse = false;
        if(BoostActive)BoostPanel.SetActive(true);
        if(SlugActive)SlugPanel.SetActive(true);

        StartCoroutine(SetActiveTrue(HUDPanel, 0f));
        

        UICamera.GetComponent<Camera>().enabled = true;
        

    }
    /// <summary>
    /// Freezes the game and arms the Next button; time resumes only through Next, Update's popup
    /// check, or No.
    /// </summary>
    private IEnumerator TimeZero(float weit)
    {
        yield return new WaitForSeconds(weit);
        
        ButomNext.SetActive(true);
        ButomNext.GetComponent<BoxCollider>().enabled = true;
        Time.timeScale = 0;
    }
	#endregion
	#region
	/// <summary>
	/// Old-style window without TimeZero, so the game keeps running; KordWeit uses it for idle nags
	/// and closes it with HideTextHintAdd after 3 s.
	/// </summary>
	private IEnumerator ShowTextHintAdd(string ico, string text, float weit)
	   {
		yield return new WaitForSeconds (weit);
		gameController.PlayCutScene (true);
		CutSceneUse = true;
        DialogueWindowOld.SetActive(true);
        DialogueWindowNew.SetActive(false);
        Dialoguetext.position = point_old.position;

        if (!ShowText)
         {
            UICamera.GetComponent<Camera>().enabled = false;
            StartCoroutine(SetActiveFalse(HUDPanel, 0f));
            _cutSceneView.ShowScreens (true);
		 }

        HintHand.SetActive(false);
        HintHand_R.SetActive(false);
        HintHand_L.SetActive(false);
        BoostPanel.SetActive(false);
        SlugPanel.SetActive(false);

		_cutSceneView.SpeakerIcon = ico;
		_cutSceneView.DialogueText = MonoSingleton<Localization>.Instance[text];
		DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        ShowText = true;
	   }

	private IEnumerator HideTextHintAdd(float weit)
	   {
		yield return new WaitForSeconds (weit);
		_cutSceneView.ShowScreens (false);
		if (ActiveInput)
		   {
			DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(GetType());
		   }
		else
		   { DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType()); }

        StartCoroutine (ShowUIAuto (0.5f));
        ShowText = false;
	   }
	/// <summary>
	/// Shows dialogue with the top panels hidden, without touching input, the HUD or ShowText;
	/// HideTextAdd and ShowUIAutoAdd reverse it.
	/// </summary>
	private IEnumerator ShowTextAdd(string ico, string text, float weit)
	   {
		yield return new WaitForSeconds (weit);
		gameController.PlayCutScene (true);
		CutSceneUse = true;
        DialogueWindowOld.SetActive(false);
        DialogueWindowNew.SetActive(true);
        Dialoguetext.position = point_old.position;

        for(  t = 0; t < TopPanel.Length; t++)
          {
            TopPanel[t].SetActive(false);
          }

        _cutSceneView.ShowScreens (true);

		_cutSceneView.SpeakerIcon = ico;
		_cutSceneView.DialogueText = MonoSingleton<Localization>.Instance[text];
	   }

	private IEnumerator HideTextAdd(float weit)
	  {
		yield return new WaitForSeconds (weit);
		_cutSceneView.ShowScreens (false);
        StartCoroutine(ShowUIAutoAdd(0.5f));
	  }

    /// <summary>
    /// Shows the top panels again and keeps cutscene mode switched on (true), unlike ShowUIAuto.
    /// </summary>
    private IEnumerator ShowUIAutoAdd(float weit)
    {
        yield return new WaitForSeconds(weit);
        gameController.PlayCutScene(true);
        CutSceneUse = true;

        for (t = 0; t < TopPanel.Length; t++)
        {
            TopPanel[t].SetActive(true);
        }
    }
    #endregion
    #region ...
    /// <summary>
    /// Only sets the flag read by ShowUIAuto; the panel itself is shown separately through
    /// SetActiveTrue.
    /// </summary>
    private IEnumerator BoostOn(float weit)
    {
        yield return new WaitForSeconds(weit);
        BoostActive = true;
    }

    private IEnumerator SlugOn(float weit)
    {
        yield return new WaitForSeconds(weit);
        SlugActive = true;
    }

    /// <summary>
    /// DisableInput and EnableInput also record the state in ActiveInput, which the Hide helpers
    /// read later.
    /// </summary>
    private IEnumerator DisableInput(float weit)
	{
		yield return new WaitForSeconds (weit);
		ActiveInput = false;
		DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents (GetType ());
	}

	private IEnumerator EnableInput(float weit)
	{
		yield return new WaitForSeconds (weit);
		ActiveInput = true;
		DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(GetType());
	}

    private IEnumerator SetActiveTrue(GameObject obj, float weit)
    {
        yield return new WaitForSeconds(weit);
        obj.SetActive(true);
    }

    private IEnumerator SetActiveFalse(GameObject obj, float weit)
    {
        yield return new WaitForSeconds(weit);
        obj.SetActive(false);
    }
    /// <summary>
    /// Starts a second fade with an alpha of 0 after weit; the restart sequence uses it.
    /// </summary>
    private IEnumerator Fade_Maincamera(float weit)
    {
        yield return new WaitForSeconds(weit);
        _cameraFade.StartFade(new Color(0, 0, 0, 0), 1, 1f, 2f);
    }

    /// <summary>
    /// After weit: once the fire quest is done and no duel camera is known, it takes DuelManager's
    /// follow camera object and falls back to a lookup by clone name. In Part_4 it looks for the
    /// fight camera by name, which stays null until that clone exists.
    /// </summary>
    private IEnumerator Find_Camera(float weit)
    {
        yield return new WaitForSeconds(weit);
		if (Part_2.QuestFireComplite && DuelCamera == null)
		  {
			DuelCamera = MonoSingleton<DuelManager>.Instance.SlugSmoothFollow.gameObject;
			if (DuelCamera == null)
			  {
				DuelCamera = GameObject.Find("DuelSlugCamera(Clone)");
			  }
		  }
		if (_cutScenePart == CutScenePart.Part_4 && FightCamera == null)
	      {
			FightCamera = GameObject.Find ("SlugFightCamera(Clone)");
	      }
    }
    /// <summary>
    /// Polls every 0.5 s until an active SlugController exists, then sets FindSlugKord, which
    /// Part_1 uses to detect that Kord's slug has gone.
    /// </summary>
    private IEnumerator Find_KordSlug(float weit)
    {
        yield return new WaitForSeconds(weit);
        SlugController slugKord = FindObjectOfType<SlugController>();
        Part_2.SlugKord = slugKord != null ? slugKord.gameObject : null;
        if (Part_2.SlugKord) { Part_2.FindSlugKord = true; }
        else { StartCoroutine(Find_KordSlug(0.5f)); }
    }

	/// <summary>
	/// Index 0 moves Eli and index 1 moves Kord, by moving the controller's MoveTarget and calling
	/// OnMove; any other index does nothing.
	/// </summary>
	private IEnumerator MoveTarget(int index, float speed, Vector3 target, float weit = 0f)
	   {
		yield return new WaitForSeconds(weit);
		switch(index)
		   {
			case 0:
				
                _eliController.MoveTarget.position = target;
                _eliController.OnMove(speed);
					
				break;
			case 1:

                _kordController.MoveTarget.position = target;
                _kordController.OnMove(speed);

				break;
		   }
	   }

	/// <summary>
	/// true aims Kord at Eli's transform directly; false clears the target with
	/// SetAttackTarget(null).
	/// </summary>
	private IEnumerator KordReadyFire(bool state, float weit)
	   {
		yield return new WaitForSeconds(weit);
		if (state)
		    {
                _kordController.AttackTarget = _eliController.Transform;
            }
		else
		   {
               _kordController.SetAttackTarget(null);
            }
	   }

	/// <summary>
	/// Switches Kord's pathfinder; true also clears kord_stoped so the Part_3 stop can trigger
	/// again.
	/// </summary>
	private IEnumerator KordReadyMove(bool state, float weit)
	   {
		yield return new WaitForSeconds(weit);
		if (state)
		    {
            kord_stoped = false;
            Kord.GetComponent<UnitPathFinder>().enabled = true;
		    }
		else
		    {
            Kord.GetComponent<UnitPathFinder>().enabled = false;
		    }
       }
	/// <summary>
	/// true aims Eli at Kord, shows the target marker and clears notReady. false sets notReady, so
	/// Update hides the marker, and disables the EliController component.
	/// </summary>
	private IEnumerator EliReadyFire(bool state, float weit)
	  {
		yield return new WaitForSeconds(weit);
		if (state)
		  {
            notReady = false;
            _eliController.SetAttackTarget(Kord.transform);
            Eli_Target.SetActive(true);
          }
		else
		  {
            notReady = true;
            _eliController.enabled = false;
          }
	  }
	/// <summary>
	/// Each ShowHand helper places its hand at the target's world position plus offset; KordWeit
	/// calls them every frame past a threshold, so the hand follows the target.
	/// </summary>
	private IEnumerator ShowHand(Transform obj, Vector3 offset, float weit)
	  {
		yield return new WaitForSeconds (weit);
		HintHand.transform.position = obj.position+offset;
		HintHand.SetActive(true);
	  }

    private IEnumerator ShowHand_R(Transform obj, Vector3 offset, float weit)
    {
        yield return new WaitForSeconds(weit);
        HintHand_R.transform.position = obj.position + offset;
        HintHand_R.SetActive(true);
    }
    private IEnumerator ShowHand_L(Transform obj, Vector3 offset, float weit)
    {
        yield return new WaitForSeconds(weit);
        HintHand_L.transform.position = obj.position + offset;
        HintHand_L.SetActive(true);
    }

    /// <summary>
    /// Hides only the three positioned hands; the slice and duel hands are switched off where they
    /// are used.
    /// </summary>
    private IEnumerator HideHand(float weit)
    {
        yield return new WaitForSeconds(weit);
        HintHand.SetActive(false);
        HintHand_R.SetActive(false);
        HintHand_L.SetActive(false);
    }

    /// <summary>
    /// Sets one quest flag after weit: 0 right, 1 left, 2 medicine, 3 first fire, 4 move slug, 5
    /// slug restart, 6 fight. Indices 0 and 1 also switch the matching trigger on, whatever the
    /// state. Other indices do nothing.
    /// </summary>
    private IEnumerator Mission(int index, bool state, float weit)
	  {
		yield return new WaitForSeconds(weit);

		switch(index)
		    {
			case 0:
                    Part_0.QuestGoRight = state;

                if (Part_0.rightTrigger != null)
                {
                    Part_0.rightTrigger.SetActive(true);
                }
                break;
			case 1:
					Part_0.QuestGoLeft = state;

                if (Part_0.leftTrigger != null)
                {
                    Part_0.leftTrigger.SetActive(true);
                }
                break;
			case 2:
					Part_1.QuestAddHealth = state;
			    break;

			case 3:
					Part_2.QuestFirstFire = state;
			    break;

			case 4:
					Part_2.QuestMoveSlug = state;
			    break;

			case 5:
					Part_3.QuestSlugRestart = state;
			    break;
			case 6:
					Part_4.QuestFight = state;
			    break;
			}
	  }
    #endregion
    #region Moveths
    /// <summary>
    /// Turns Eli a step toward the point each frame, with a Slerp factor of deltaTime*8, then keeps
    /// only the yaw; repeated calls settle on facing the point.
    /// </summary>
    private void LookNode( Vector3 GetNodeLook )
    {
        Eli.transform.forward = Vector3.Slerp(Eli.transform.forward, -(Eli.transform.position - GetNodeLook), Time.deltaTime * 8);
        onlyB.y = Eli.transform.eulerAngles.y;
        Eli.transform.eulerAngles = onlyB;
    }
    #endregion
    #region Triggers

    /// <summary>
    /// Public callbacks that only raise flags; Update acts on them in the next Part_0 pass.
    /// </summary>
    public void Right_part()
    {
        part_0_rightTrigger = true;
    }

    /// <summary>
    /// Also hides the hint hands and resets the slice hint at once, before Update moves the stage
    /// on.
    /// </summary>
    public void Left_part()
    {
        part_0_leftTrigger = true;
        StartCoroutine(HideHand(0f));
        HintHandSlice.SetActive(false);
        HintHandSlice.transform.position = StartHintHandSlice;
    }
    #endregion

    #region BtnStart

    /// <summary>
    /// Ignored while the latch is set or the cooldown counter is visible. A press completes the
    /// fire quest and looks for the duel camera 0.4 s later.
    /// </summary>
    private void OnBtnUseClick()
	   {
		if (!SlugButtonDown && !Part_2.CooldownCount.activeSelf)
		  {
            SlugButtonDown = true;
            Part_2.QuestFireComplite = true;
            StartCoroutine(Find_Camera(0.4f));
        }
	   }

    /// <summary>
    /// Shares the SlugButtonDown latch with the fire button; Part_3 consumes UseSlagFoot.
    /// </summary>
    private void OnBtnUseFood()
    {
        if (!SlugButtonDown)
        {
            SlugButtonDown = true;
            Part_3.UseSlagFoot = true;
        }
    }

    /// <summary>
    /// Resumes time and turns off the collider so the button cannot be pressed again before the
    /// next TimeZero.
    /// </summary>
    private void Next()
    {
        ButomNext.GetComponent<BoxCollider>().enabled = false;
        Time.timeScale = 1;
    }
    #endregion
    #region Weit
    /// <summary>
    /// Idle hinting for the current lesson, called from Update each frame. While the expected
    /// action has not happened, it advances the timers; past about 10 s it speaks a nag, and past
    /// the hand threshold it shows a pointer. Once the player acts, the first frame zeroes the
    /// timers, rerolls the text counter and hides the hands.
    /// </summary>
    private void KordWeit()
    {
        if (!ShowText)
        {
            if(_cutScenePart == CutScenePart.Part_0)
            {
                // Only while a Part_0 trigger is expected and not yet reached; if both quests were
                // set, the left trigger's distance wins.
                if (Part_0.QuestGoRight && !part_0_rightTrigger || Part_0.QuestGoLeft && !part_0_leftTrigger)
                {

                    if (Part_0.QuestGoRight && Part_0.rightTrigger)
                    {
                        fixSpline = (int)(Vector3.Distance(Eli.transform.position, Part_0.rightTrigger.transform.position));
                        SplinePos = Part_0.rightTrigger.transform.position;
                    }

                    if (Part_0.QuestGoLeft && Part_0.leftTrigger)
                    {
                        fixSpline = (int)(Vector3.Distance(Eli.transform.position, Part_0.leftTrigger.transform.position));
                        SplinePos = Part_0.leftTrigger.transform.position;
                    }


                    if (fixSpline == fixSplineOld)
                    {
                        prontoWeit += Time.deltaTime;
                        prontoWeitHate += Time.deltaTime;
                        // Every 10 s of idling the nag is repeated, with the text chosen by
                        // CountProntotext; the nag closes itself after 3 s.
                        if (prontoWeit > 10f)
                        {
                            if (CountProntotext < 3)
                            {
                                if (Part_0.QuestGoRight)
                                {
                                    StartCoroutine(ShowTextHintAdd("icon_kord", AdditionalText[0].text, 0f));
                                }
                                if (Part_0.QuestGoLeft)
                                {
                                    StartCoroutine(ShowTextHintAdd("icon_kord", AdditionalText[2].text, 0f));
                                }
                                
                            }
                            else
                            {
                                if (Part_0.QuestGoRight)
                                {
                                    StartCoroutine(ShowTextHintAdd("icon_kord", AdditionalText[1].text, 0f));
                                }
                                if (Part_0.QuestGoLeft)
                                {
                                    StartCoroutine(ShowTextHintAdd("icon_kord", AdditionalText[3].text, 0f));
                                }
                                CountProntotext = UnityEngine.Random.Range(0, 3);
                            }

                            StartCoroutine(HideTextHintAdd(3f));
                            prontoWeit = 0;
                            CountProntotext++;
                        }

                        // The hand appears after 0.5 s idle in Part_0; the left quest uses the
                        // slice hint instead of a hand.
                        if (prontoWeitHate > 0.5f)
                        {
                            if (Part_0.QuestGoRight)
                            {
                                offsetHand.x = -0.2f;
                                offsetHand.y = -0.76f;
                                offsetHand.z = 0;
                                StartCoroutine(ShowHand(Part_0.RightArrow, offsetHand, 0f));
                            }
                            if (Part_0.QuestGoLeft)
                            {
                                offsetHand.x = 0.2f;
                                offsetHand.y = -0.76f;
                                offsetHand.z = 0;
                                HintHandSlice.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        // Runs once per idle spell: prontoWeit is already 0 afterwards, so
                        // continued movement does not keep hiding or rerolling.
                        if (prontoWeit != 0f)
                        {
                            prontoWeit = 0f;
                            prontoWeitHate = 0;
                            CountProntotext = UnityEngine.Random.Range(0, 3);
                            StartCoroutine(HideHand(0f));
                            HintHandSlice.SetActive(false);
                            HintHandSlice.transform.position = StartHintHandSlice;
                        }
                    }

                    // Saved for comparison in the next frame and measured to whichever trigger
                    // position was last chosen.
                    fixSplineOld = (int)(Vector3.Distance(Eli.transform.position, SplinePos));
                }
            }
           
			// Medicine nag, active while the medicine quest waits and the boost panel is visible;
			// the hand points at the medicine slot after 2 s idle.
			if (_cutScenePart == CutScenePart.Part_1 || _cutScenePart == CutScenePart.Part_4)
				{

					if (Part_1.QuestAddHealth && BoostPanel.activeSelf)
                        {
                            prontoWeit += Time.deltaTime;
                            prontoWeitHate += Time.deltaTime;
                            if (prontoWeit > 10f)
                            {
                                if (CountProntotext < 3)
                                {
                                    StartCoroutine(ShowTextHintAdd("icon_kord", AdditionalText[4].text, 0f));
                                }
                                else
                                {
                                    StartCoroutine(ShowTextHintAdd("icon_kord", AdditionalText[5].text, 0f));
                                    CountProntotext = UnityEngine.Random.Range(0, 3);
                                }
                                StartCoroutine(HideTextHintAdd(3f));
                                prontoWeit = 0;
                                CountProntotext++;
                            }
                            if (prontoWeitHate > 2f)
                            {
								#region new hand
								offsetHand.x = 0.215f;
								offsetHand.y = -0.7335f;
								offsetHand.z = 0f;
								offsetHand.x = 0.4f;
								offsetHand.y = 0;
								offsetHand.z = 0;
								StartCoroutine(ShowHand_L(Part_1.SlugMedicine, offsetHand, 0f));
								#endregion
							}
                        }
                        else
                        {
                            if (prontoWeit != 0f)
                            {
                                prontoWeit = 0f;
                                prontoWeitHate = 0;
                                CountProntotext = UnityEngine.Random.Range(0, 3);
                                StartCoroutine(HideHand(0f));
                            }
                        }
				}

			// Fire nag before the first slug button press, while no duel camera exists.
			if (_cutScenePart == CutScenePart.Part_2 && DuelCamera == null)
			   {
					if (Part_2.QuestFirstFire && !Part_2.QuestFireComplite)
					   {
							prontoWeit += Time.deltaTime;
							prontoWeitHate += Time.deltaTime;
							if (prontoWeit > 10f)
							   {
								if (CountProntotext < 3)
								   {
									StartCoroutine(ShowTextHintAdd ("icon_kord", AdditionalText [6].text, 0f));
								   }
								else
								   {
									StartCoroutine(ShowTextHintAdd ("icon_kord", AdditionalText [7].text, 0f));
									CountProntotext = UnityEngine.Random.Range (0, 3);
								   }
								StartCoroutine (HideTextHintAdd (3f));
								prontoWeit = 0;
								CountProntotext++;
							   }
							if (prontoWeitHate > 2f)
							   {
									offsetHand.x = 0.215f;
									offsetHand.y = -0.3f;
									offsetHand.z = 0f;

									offsetHand.x = -0.4f;
									offsetHand.y = 0.8f;
									offsetHand.z = 0;
									StartCoroutine (ShowHand_R (Part_2.SlugFire, offsetHand, 0f));
							   }
					   }
					else
					   {
                            if (prontoWeit != 0f)
                            {
                                prontoWeit = 0f;
                                prontoWeitHate = 0f;
                                CountProntotext = UnityEngine.Random.Range(0, 3);
                                StartCoroutine(HideHand(0f));
                            }
					   }
			   }


					// While the duel camera is active and the move quest waits, the hand switches
					// every 0.333 s between the right arrow (even count) and the left arrow (odd
					// count).
					if (Part_2.QuestFireComplite && _cutScenePart == CutScenePart.Part_2)
					   {
						if (Part_2.QuestMoveSlug && DuelCamera != null && DuelCamera.activeSelf)
						   {
							prontoWeit += Time.deltaTime;
							prontoWeitHate += Time.deltaTime;
							if (prontoWeit > 0.333f)
							   {
								if (CountProntotext % 2 == 0)
								   {
										offsetHand.x = -0.2f;
										offsetHand.y = -0.76f;
										offsetHand.z = 0;
									StartCoroutine(ShowHand(Part_2.ArrowRight, offsetHand, 0f));
								   }
								else
								   {
										offsetHand.x = 0.2f;
										offsetHand.y = -0.76f;
										offsetHand.z = 0;
									StartCoroutine(ShowHand(Part_2.ArrowLeft, offsetHand, 0f));
								   }
								prontoWeit = 0;
								CountProntotext++;
							   }
						   }
						else
						   {
							if (prontoWeit != 0f)
							   {
								prontoWeit = 0f;
								prontoWeitHate = 0f;
								CountProntotext = UnityEngine.Random.Range (0, 3);
                                StartCoroutine(HideHand(0f));
                            }
						   }
					   }

			// Food nag in Part_3 while the boost panel is visible and food has not been used.
			if (Part_3.QuestSlugRestart && _cutScenePart == CutScenePart.Part_3)
			  {
					
					if (!Part_3.UseSlagFoot && BoostPanel.activeSelf)
						{
							prontoWeit += Time.deltaTime;
							prontoWeitHate += Time.deltaTime;
							if (prontoWeit > 10f)
							  {
								if (CountProntotext < 3)
								  {
									StartCoroutine (ShowTextHintAdd ("icon_kord", AdditionalText [8].text, 0f));
								  }
								else
								  {
									StartCoroutine (ShowTextHintAdd ("icon_kord", AdditionalText [9].text, 0f));
									CountProntotext = UnityEngine.Random.Range (0, 3);
									
								  }

								StartCoroutine (HideTextHintAdd (3f));
								prontoWeit = 0;
								CountProntotext++;
							  }
							if (prontoWeitHate > 2f)
							  {
                                #region new hand
                                offsetHand.x = 0.215f;
                                offsetHand.y = -0.7335f;
                                offsetHand.z = 0f;
								offsetHand.x = 0.4f;
								offsetHand.y = 0;
								offsetHand.z = 0;
								StartCoroutine (ShowHand_L (Part_3.SlugFood, offsetHand, 0f));
                                #endregion
                            }
						}
					else
						{
							if (prontoWeit != 0f)
								{
									prontoWeit = 0f;
									prontoWeitHate = 0;
									CountProntotext = UnityEngine.Random.Range (0, 3);
                                    StartCoroutine(HideHand(0f));
                                }
						}
				}
			}
    }

    #endregion

    #region Update
    private void Update ()
	   {
		// Resumes play if the skip popup has closed while time is still frozen, for example
		// through its own buttons instead of No.
		if (PopupConfirmShow && Time.timeScale == 0 && !PopupConfirm.activeSelf)
		  {
			Time.timeScale = 1;
			PopupConfirmShow = false;
			gameController.PlayCutScene (false);
			CutSceneUse = false;
		  }

        // Runs once when Kord's health reaches 1 or less. Eli stops firing, Kord falls, and the
        // tutorial's completion key is saved in PlayerPrefs.
        if (_kordController.Model.Health <= 1f && !death)
        {
            death = true;
            StartCoroutine(EliReadyFire(false, 0f));
            _kordController.OnFallDown();
            gameController.PlayCutScene(false);
            CutSceneUse = false;
            PlayerPrefs.SetInt(typeof(ScorchedSparksTutorial_1_1).Name, 1);
        }

        // Before the final fight, Kord cannot be worn down: below 150 it is given 151 minus its
        // health, so 120 receives 31.
        if (_kordController.Model.Health < 150f && _cutScenePart != CutScenePart.Part_4 && _cutScenePart != CutScenePart.Part_Restart && !Part_4.QuestFight)
        {
            _kordController.Model.AddHealth(151- _kordController.Model.Health);
        }

				#region Part_0
				if (_cutScenePart == CutScenePart.Part_0)
				  {
					if (!Part_0.close)
						{
							DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents (GetType ());

							// The opening script runs once per stage, because close is set in the
							// same frame.
							StartCoroutine ("Part_0_0");
							Part_0.close = true;
						}
					else
						{

							// Reaching the right trigger clears that quest and plays a dialogue;
							// the left quest starts 1 s later, which is 0.5 s after Next because
							// of the freeze.
							if (Part_0.QuestGoRight && part_0_rightTrigger)
							   {
								part_0_rightTrigger = false;
								StartCoroutine (Mission (0, false, 0f));
								StartCoroutine (ShowTextHint ("icon_kord", Text [5].GetComponent<TextMesh> ().text, 0f));
								StartCoroutine (HideTextHint (1f));
								StartCoroutine (Mission (1, true, 1f));
								}
							// Reaching the left trigger ends stage 0; the Part_1 block runs later
							// in this same Update.
							if (Part_0.QuestGoLeft && part_0_leftTrigger)
							  {
								part_0_leftTrigger = false;
								StartCoroutine (Mission (1, false, 0f));
                                    StartCoroutine(HideHand(0f));
                                    HintHandSlice.SetActive(false);
                                    HintHandSlice.transform.position = StartHintHandSlice;
                                    _cutScenePart = CutScenePart.Part_1;
							  }

                            KordWeit();
                        }
				  }
				#endregion
				#region Part_1
				if (_cutScenePart == CutScenePart.Part_1)
				  {
					if (!Part_1.close)
					  {
						StartCoroutine ("Part_0_1");
						Part_1.close = true;
					  }
					else
					  {
						// Eli has taken a hit since the snapshot, or FixDamage is set: 100 more
						// health is removed and Kord stops firing. The medicine script starts 3 s
						// later.
						if ((Part_1.QuestEliDamage && EliHealthStart > _eliController.Model.Health) || Part_1.FixDamage)
						  {
							Part_1.FixDamage = false;
							_eliController.Model.AddHealth (-100f);
							Part_1.QuestEliDamage = false;

							StartCoroutine (KordReadyFire (false, 0f));
							StartCoroutine (Part_0_1_1 (3f));

						  }
						// Health above the Part_0_1_1 snapshot means medicine was used; the button
						// is disabled and stage 2 starts 1 s later.
						if (Part_1.QuestAddHealth && Part_1.EliHealthCurent < _eliController.Model.Health)
						  {
							Part_1.QuestAddHealth = false;
                            Part_1.BtnMedicine.enabled = false;
                            StartCoroutine (Part_0_1_2 (1f));

						  }
                        KordWeit();

                        // Another way out of stage 1: Kord's slug has been found and is now gone
                        // or inactive while Eli is still at full start health, so the medicine
                        // lesson is skipped.
                        if ((Part_2.FindSlugKord && EliHealthStart == _eliController.Model.Health && !Part_2.SlugKord) 
                            ||(Part_2.FindSlugKord && EliHealthStart == _eliController.Model.Health && Part_2.SlugKord && !Part_2.SlugKord.activeSelf))
                        {
                            Part_2.FindSlugKord = false;
                            StartCoroutine(KordReadyFire(false, 0f));
                            Part_1.EliHealthCurent = _eliController.Model.Health;
                            Part_3.BtnSlugFood.enabled = false;
                            // The food button object must carry at least two tk2dButton
                            // components; the second is switched off as well.
                            Part_3.BtnSlugFood.GetComponents<tk2dButton>()[1].enabled = false;
                            Part_3.BtnSlugArmor.enabled = false;
                            Part_3.BtnSlugRun.enabled = false;
                            StartCoroutine(Part_0_1_2(0f));
                        }

                    }
				  }
				#endregion
				#region Part_2
				if (_cutScenePart == CutScenePart.Part_2)
				  {
					if (!Part_2.close)
					    {
						StartCoroutine ("Part_0_2");
						Part_2.close = true;
					    }
					else
					    {
						// Repeats every frame after the fire press until the duel camera is found,
						// keeping the move quest raised.
						if (Part_2.QuestFireComplite && DuelCamera == null)
						   {
							StartCoroutine(Mission(4, true, 0f));
						   }
						// Any left or right click while the duel camera is active and the move
						// quest waits finishes the slug lesson and moves to stage 3.
						if (DuelCamera != null && DuelCamera.activeSelf && Part_2.QuestMoveSlug && Input.GetMouseButtonDown(1) ||
						   DuelCamera != null && DuelCamera.activeSelf && Part_2.QuestMoveSlug && Input.GetMouseButtonDown(0))
						   {
										Part_2.QuestMoveSlug = false;
										Part_2.QuestFireComplite = false;
										StartCoroutine(HideHand(0f));
										_cutScenePart = CutScenePart.Part_3;
						   }

						// The duel ended before a click, so the fire lesson is reset: the latch
						// clears and DuelCamera becomes null, allowing another press and camera
						// search.
						if (DuelCamera != null && !DuelCamera.activeSelf && Part_2.QuestMoveSlug)
						  {
							StartCoroutine (HideHand (0f));
									StartCoroutine(Mission(4, false, 0f));
									SlugButtonDown = false;
									Part_2.QuestFireComplite = false;
									Part_2.QuestMoveSlug = false;
									DuelCamera = null;
						  }

                            KordWeit();
                        }
				  }
				#endregion
				#region Part_3
				if (_cutScenePart == CutScenePart.Part_3)
				  {
					// Entry: the latch is cleared, the boost panel is shown and remembered, and
					// the slug button is swapped to its off state until food is used.
					if (!Part_3.close)
					    {
						 Part_3.close = true;
						SlugButtonDown = false;
                        StartCoroutine(BoostOn(0f));

                        if (!BoostPanel.activeSelf)
                        {
                            BoostPanel.SetActive(true);
                        }
                        _SlugButtonOn.SetActive(false);
						_SlugButtonOff.SetActive(true);
					    }
					else
					    {
						// Starts the food lesson once, after the duel camera has closed and the
						// main camera is back. DuelCamera is not null here because Part_2 only
						// enters this stage with a camera set.
						if (!DuelCamera.activeSelf && MainCamera.activeSelf && !Part_3.QuestSlugRestart && !Part_3.QuestFoot)
						   {
							Part_3.QuestFoot = true;
							
							StartCoroutine(DisableInput(0f));
							Part_3.BtnSlugFood.enabled = true;
							Part_3.BtnSlugFood.GetComponents<tk2dButton>()[1].enabled = true;

							StartCoroutine(EliReadyFire(false,1f));
							StartCoroutine (ShowTextHint ("icon_kord", Text [12].GetComponent<TextMesh> ().text, 1f));
							StartCoroutine (HideTextHint (2f));
							StartCoroutine(Mission(5, true, 2f));
						   }

                        // Stops Kord once it is within 0.6 units of its move target during the
                        // food lesson. At 60 fps deltaTime*80 is about 1.33, and Vector3.Lerp
                        // clamps it to 1, so Kord turns straight to face Eli.
                        if (!kord_stoped && Vector3.Distance(Kord.transform.position, Kord_Move_Target.transform.position) < 0.6f && Part_3.QuestFoot)
                        {
                            kord_stoped = true;
            
                            StartCoroutine(KordReadyMove(false, 0f));

                            Kord.transform.forward = Vector3.Lerp(Kord.transform.forward, -(Kord.transform.position - Eli.transform.position), Time.deltaTime * 80);
                            onlyB.y = Kord.transform.eulerAngles.y;
                            Kord.transform.eulerAngles = onlyB;
                        }

                        KordWeit();

                        // Food used: the slug button returns to its on state and the final fight
                        // stage begins.
                        if (Part_3.QuestSlugRestart && Part_3.UseSlagFoot)
						   {
							Part_3.UseSlagFoot = false;
							_SlugButtonOn.SetActive (true);
							_SlugButtonOff.SetActive (false);
							_cutScenePart = CutScenePart.Part_4;
						   }
					    }
				  }
				#endregion
				#region Part_4
				if (_cutScenePart == CutScenePart.Part_4)
				  {
					if (!Part_4.close)
					   {
						// Back after a restart, death is still true, so the opening waits 2 s;
						// death is then cleared for the new attempt.
						if (!death)
						   {
							StartCoroutine (Part_0_4 (0f));
						   }
						else
						   {
							StartCoroutine (Part_0_4 (2f));
                            
							
							death = false;
						   }
						Part_4.close = true;
					   }
					else
					   {
						if (Part_4.QuestFight)
						   {
							// Eli dropping below MinEliHeath during the fight loses it, and the
							// restart sequence begins.
							if (_eliController.Model.Health < Part_4.MinEliHeath)
							   {
								Part_4.QuestFight = false;
								_cutScenePart = CutScenePart.Part_Restart;
                                death = true;
                                StartCoroutine ("Part_RestartFight");
							   }
						else
							if (FightCamera == null && !MainCamera.activeSelf && DuelCamera != null && !DuelCamera.activeSelf && !Part_4.QuestGoBattle)
						   {
							Part_4.QuestGoBattle = true;
							StartCoroutine (Find_Camera (0.4f));
						   }
						else
						   {
								if (FightCamera != null)
								   {
									// The duel hand and its localized help are shown while the
									// fight camera exists and hidden once it is gone.
									if (!HintHandDuel.activeSelf)
										{
										HintHandDuel.SetActive(true);
										MonoSingleton<Localization>.Instance.LocalizeTextMesh(help,AdditionalText [12].text, string.Empty);
									}
								   }
								else
								    {
									if (HintHandDuel.activeSelf)
									   {
										HintHandDuel.SetActive(false);
									   }
								    }

								Part_4.QuestGoBattle = false;
							}
					   }
						// Medicine lesson inside the fight, run when stage 1 left without it
						// (Part_0_4_fix still false). It needs Eli to be hurt and the duel camera
						// to be inactive.
						if (EliHealthStart > _eliController.Model.Health && Part_4.Part_0_4_fix == false && DuelCamera != null && !DuelCamera.activeSelf)
						   {
							if (Part_1.QuestEliDamage && EliHealthStart > _eliController.Model.Health)
							   {
									StartCoroutine (DisableInput (0f));
									Part_1.QuestEliDamage = false;

									StartCoroutine (KordReadyFire (false, 0f));
                                    StartCoroutine (KordReadyMove (false, 0f));
                                    StartCoroutine (EliReadyFire(false, 0f));
                                    // Clearing the target stops the slug button from sending its
                                    // message until healing restores ParantSlugButton.
                                    SlugButton.GetComponent<tk2dButton>().targetObject = null;
                                    Part_1.EliHealthCurent = _eliController.Model.Health;
                                    // The 10000 margin keeps the outer health check true, so the
                                    // healing check below keeps running even after Eli is healed
                                    // above the old start value.
                                    EliHealthStart = Part_1.EliHealthCurent+10000;
                                    StartCoroutine (Part_0_4_fix (3f));
							   }
							// Healing above the snapshot ends the lesson: input returns after 2 s,
							// the slug button is reconnected, and both fighters resume.
							if (Part_1.QuestAddHealth && Part_1.EliHealthCurent < _eliController.Model.Health)
							   {
								    Part_4.Part_0_4_fix = true;
									Part_1.QuestAddHealth = false;
									StartCoroutine (EnableInput (2f));
                                SlugButton.GetComponent<tk2dButton>().targetObject = ParantSlugButton;
                                    StartCoroutine (KordReadyMove (true, 0f));

									StartCoroutine (KordReadyFire (true, 0f));
                                StartCoroutine(EliReadyFire(true, 0f));

                            }
                            KordWeit();
						   }
					   }
				  }
				#endregion
        // Caps Kord's speed: any value above 3 is reset to 1.25.
        if(_kordController.Model.CurrentSpeed > 3)
        {
            _kordController.Model.CurrentSpeed = 1.25f;
        }
        if (notReady && Eli_Target.activeSelf)
        {
            Eli_Target.SetActive(false);
        }

        // While Eli has no visible move target in stages 0, 1 and restart, she keeps turning
        // toward Kord.
        if (!Eli_Move_Target.activeSelf)
        {
            if(_cutScenePart == CutScenePart.Part_0 || _cutScenePart == CutScenePart.Part_1 ||_cutScenePart == CutScenePart.Part_Restart)
            {
                LookNode(Kord.transform.position);
            }
        }
    }
	#endregion

	#region Part_0.1.2
	/// <summary>
	/// Timeline: dialogue at 3 s, freeze at 3.5 s, hide 0.5 s after Next, then input and the right
	/// quest 1 s after that.
	/// </summary>
	private IEnumerator Part_0_0()
	  {
		yield return new WaitForSeconds (0f);
		StartCoroutine (ShowTextHint("icon_kord", Text[0].GetComponent<TextMesh> ().text, 3f));
		StartCoroutine (HideTextHint(4f));
		StartCoroutine (EnableInput(5f));
		StartCoroutine (Mission (0, true, 5f));


	  }

	private IEnumerator Part_0_1()
	  {
		yield return new WaitForSeconds (0f);
		// Snapshot that the Part_1 block compares against to detect Eli's first hit.
		EliHealthStart = _eliController.Model.Health;
		StartCoroutine (DisableInput (0f));
		StartCoroutine (ShowTextHint ("icon_kord", Text [6].GetComponent<TextMesh> ().text, 0f));
		StartCoroutine (HideTextHint (1f));


		StartCoroutine (KordReadyFire(true, 1f));
		StartCoroutine(EnableInput(1f));
		// Set at once, but Kord only starts firing after the dialogue, because KordReadyFire's
		// delay stalls while time is frozen.
		Part_1.QuestEliDamage = true;
        
        StartCoroutine(Find_KordSlug(3.5f));
	  }

	/// <summary>
	/// Medicine lesson: Part_0_4_fix is marked so the fight later keeps the medicine button on, and
	/// the boost panel and quest arrive 2.5 s later.
	/// </summary>
	private IEnumerator Part_0_1_1(float weit)
	  {
		yield return new WaitForSeconds (weit);
        Part_4.Part_0_4_fix = true;
		StartCoroutine (ShowTextHint ("icon_kord", Text[7].GetComponent<TextMesh>().text, 1f));
		StartCoroutine (HideTextHint(2f));

        StartCoroutine(SetActiveTrue(BoostPanel, 2.5f));
        StartCoroutine(BoostOn(2.5f));


        StartCoroutine (Mission(2, true, 2.5f));
        // Snapshot taken after the extra 100 damage, so any later rise in health means medicine
        // was used.
        Part_1.EliHealthCurent = _eliController.Model.Health;
        StartCoroutine(Part_0_1_1_0(2.6f));
    }
    /// <summary>
    /// Leaves only the medicine usable during its lesson by disabling the food, armor and run
    /// buttons.
    /// </summary>
    private IEnumerator Part_0_1_1_0(float weit)
    {
        yield return new WaitForSeconds(weit);

        Part_3.BtnSlugFood.enabled = false;
        Part_3.BtnSlugFood.GetComponents<tk2dButton>()[1].enabled = false;
        Part_3.BtnSlugArmor.enabled = false;
        Part_3.BtnSlugRun.enabled = false;
    }

    private IEnumerator Part_0_1_2(float weit)
    {
        yield return new WaitForSeconds(weit);
        _cutScenePart = CutScenePart.Part_2;
    }

	/// <summary>
	/// Timeline: dialogue, then after Next the slug panel, input and Kord's movement. Eli's
	/// targeting and the first fire quest start at 2 s.
	/// </summary>
	private IEnumerator Part_0_2()
	  {
		yield return new WaitForSeconds (0f);
		StartCoroutine (ShowTextHint ("icon_kord", Text[10].GetComponent<TextMesh> ().text, 0f));
		StartCoroutine (HideTextHint(1f));

        StartCoroutine(SetActiveTrue(SlugPanel, 1.5f));
        StartCoroutine(SlugOn(1.5f));

        StartCoroutine (EnableInput(1.5f));
		StartCoroutine (KordReadyMove(true, 1.55f));
		StartCoroutine (EliReadyFire(true, 2f));
		StartCoroutine(Mission(3, true, 2f));
        StartCoroutine (KordReadyMove(true, 2f));

	  }

	/// <summary>
	/// Two dialogues start: the second replaces the first's text, and because the first freezes
	/// time at 0.5 s the second and all later steps wait for Next.
	/// </summary>
	private IEnumerator Part_0_4(float weit)
	  {
		yield return new WaitForSeconds (weit);
		StartCoroutine (ShowTextHint ("icon_kord", Text [14].GetComponent<TextMesh> ().text, 0f));
        StartCoroutine(ShowTextHint("icon_kord", Text [15].GetComponent<TextMesh> ().text, 1f));
		StartCoroutine(HideTextHint(2f));

		StartCoroutine (EnableInput (2f));
        StartCoroutine (KordReadyMove (true, 2f));

        StartCoroutine (KordReadyFire (true, 2f));
        StartCoroutine(EliReadyFire(true, 2.5f));

		StartCoroutine (Mission (6, true, 2.6f));

        // Health snapshots that Part_RestartFight_Scene uses to reset both fighters.
        Part_4.KordHelthStart = _kordController.Model.Health;
        Part_4.EliHealthCurent = _eliController.Model.Health;

        Part_3.BtnSlugArmor.enabled = true;
        Part_3.BtnSlugRun.enabled = true;
        // The medicine button is usable in the fight only when the medicine lesson has already
        // run.
        if (Part_4.Part_0_4_fix)
        {
            Part_1.BtnMedicine.enabled = true;
            Part_1.BtnMedicine.enabled = true;
        }
        else
        {
            Part_1.BtnMedicine.enabled = false;
        }
    }

    /// <summary>
    /// Repeats the medicine dialogue and quest during the fight, and enables the medicine button
    /// 0.1 s after the quest.
    /// </summary>
    private IEnumerator Part_0_4_fix(float weit)
    {
        yield return new WaitForSeconds(weit);
        StartCoroutine (ShowTextHint("icon_kord", Text [7].GetComponent<TextMesh>().text, 1f));
		StartCoroutine (HideTextHint(2f));

		StartCoroutine (Mission(2, true, 2f));
        StartCoroutine(Part_0_4_fix_0(2.1f));
    }

    private IEnumerator Part_0_4_fix_0(float weit)
    {
        yield return new WaitForSeconds(weit);
        Part_1.BtnMedicine.enabled = true;
        Part_1.BtnMedicine.enabled = true;
    }
    /// <summary>
    /// Skips without a prompt. StopAllCoroutines cancels every pending scripted step first, so none
    /// fires after the skip. The mission is skipped after the 0.5 s fade.
    /// </summary>
    public void SkipTutorOld()
	   {
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        StopAllCoroutines();
		gameController.PlayCutScene (true);
		CutSceneUse = true;

        _cameraFade.StartFade (new Color (0, 0, 0, 0), 1,.5f, 1f);
        StartCoroutine (Skip_Part_0_4_2 (.5f));
	   }

	/// <summary>
	/// Freezes the game and opens the confirmation popup, with its buttons sending Yes or No to
	/// this object. It hides the hint renderers and the slice trail, whose child must be named
	/// Trail.
	/// </summary>
	public void SkipTutor()
	  {
		Time.timeScale = 0;
		PopupConfirmShow = true;
		PopupConfirm.SetActive(true);
		btnYes.targetObject = gameObject;
		btnYes.messageName = "Yes";
		btnNo.targetObject = gameObject;
		btnNo.messageName = "No";
		PopupConfirmText.text = MonoSingleton<Localization>.Instance["defeat_skip_desc"];
        HintHand.GetComponent<MeshRenderer>().enabled = false;
        HintHand_L.GetComponent<MeshRenderer>().enabled = false;
        HintHand_R.GetComponent<MeshRenderer>().enabled = false;
        HintHandSlice.GetComponent<MeshRenderer>().enabled = false;
        HintHandSlice.transform.FindChild("Trail").gameObject.SetActive(false);
        gameController.PlayCutScene (true);
		CutSceneUse = true;
        Time.timeScale = 0;
	  }

	/// <summary>
	/// Saves the completion key and asks the game controller to skip the mission, leaving time
	/// frozen.
	/// </summary>
	public void Yes()
	  {
		PlayerPrefs.SetInt (typeof(ScorchedSparksTutorial_1_1).Name, 1);
		gameController.PlayCutScene (false);
		CutSceneUse = false;
		RisePlayCutSceneEvent (false);
		Time.timeScale = 0;
		gameController.SkipMission ();
	  }

	/// <summary>
	/// Undoes SkipTutor: the popup buttons get their own handlers back, the hints become visible
	/// again and time resumes.
	/// </summary>
	public void No()
	  {
		Time.timeScale = 1;
		PopupConfirmShow = false;
		btnYes.targetObject = PopupConfirm;
		btnYes.messageName = "OnBtnAcceptClick";
		btnNo.targetObject = PopupConfirm;
		btnNo.messageName = "OnBtnDeclineClick";
		PopupConfirm.SetActive(false);
		gameController.PlayCutScene(false);
		CutSceneUse = false;
        HintHand.GetComponent<MeshRenderer>().enabled = true;
        HintHand_L.GetComponent<MeshRenderer>().enabled = true;
        HintHand_R.GetComponent<MeshRenderer>().enabled = true;
        HintHandSlice.GetComponent<MeshRenderer>().enabled = true;
        HintHandSlice.transform.FindChild("Trail").gameObject.SetActive(true);
		Time.timeScale = 1;
	  }

    /// <summary>
    /// Runs after SkipTutorOld's fade: restores input, saves the completion key and skips the
    /// mission.
    /// </summary>
    private IEnumerator Skip_Part_0_4_2(float weit)
    {
		yield return new WaitForSeconds (weit);
		DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents (GetType());

		PlayerPrefs.SetInt (typeof(ScorchedSparksTutorial_1_1).Name, 1);
		gameController.PlayCutScene (false);
		CutSceneUse = false;
		RisePlayCutSceneEvent (false);
		gameController.SkipMission();
    }

    /// <summary>
    /// Timeline: both fighters stop at once, a dialogue appears at 4.5 s, and the game freezes at 5
    /// s. After Next, the screens hide and the fade starts; the scene reset follows 2 s later in
    /// game time.
    /// </summary>
    private IEnumerator Part_RestartFight()
    {
        yield return new WaitForSeconds(0f);
        StartCoroutine(DisableInput(0f));
        StartCoroutine(KordReadyMove(false, 0f));
        StartCoroutine(KordReadyFire(false, 0f));
        StartCoroutine(EliReadyFire(false, 0f));
        StartCoroutine(ShowTextHint("icon_kord", AdditionalText[10].text, 4.5f));
        StartCoroutine(HideTextHintFade(5.5f));
        StartCoroutine(Fade_Maincamera(5.5f));
        StartCoroutine(Part_RestartFight_Scene(7.5f));
    }

    /// <summary>
    /// Adds the Part_0_4 snapshot values to both fighters' health and turns Eli's model to face
    /// Kord. Clearing close makes Part_4's opening script run again.
    /// </summary>
    private IEnumerator Part_RestartFight_Scene(float weit)
    {
        yield return new WaitForSeconds(weit);
        _eliController.Model.AddHealth(Part_4.EliHealthCurent);
        _kordController.Model.AddHealth(Part_4.KordHelthStart);
        Eli_models.transform.forward = Vector3.Lerp(Eli_models.transform.forward, -(Eli_models.transform.position - Kord.transform.position), Time.deltaTime * 80);
        onlyB.y = Eli_models.transform.eulerAngles.y;
        Eli_models.transform.eulerAngles = onlyB;
        Part_4.close = false;
        _cutScenePart = CutScenePart.Part_4;
    }
    #endregion
}

/*
 * Runs an interactive tutorial as a stage machine driven from Update. _cutScenePart selects the
 * current stage, and each stage's close flag makes its opening coroutine start only once. After
 * that, Update polls quest flags, health values and camera activity to decide when to advance.
 * Timed steps are chained coroutines that wait, then show dialogue, switch input, let Kord or Eli
 * move and fire, or set quest flags through Mission. KordWeit adds hint hands after the player has
 * been idle for a while. Stages advance Part_0, Part_1, Part_2, Part_3, then either Part_2_1,
 * Part_2_2, Part_4 or straight to Part_4, and Part_Restart loops back to Part_4.
 */
using System.Collections;
using System.Collections.Generic;
using Mivezo.Game.Common;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally;
using Mivezo.Game.Units.Enemy;
using Mivezo.Game.Units.Slugs;
using UnityEngine;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Scene.Game;
using Mivezo.Game.Duel;
using Mivezo.Game.Environment;
using CytaVan.Core;
using CytaVan.Core.Input;
using CytaVan.UI.Camera;
using Mivezo.Scene;
using Mivezo.Domain.ArenaModes;
using Mivezo.Domain.Shops;
using Mivezo.UI.Game;

/// <summary>
/// Tutorial controller for Eli against Kord; every field below is shared state between Update,
/// KordWeit and the stage coroutines.
/// </summary>
public class CutScene_0_1_2_Interactive : MivezoCutScene
{
	/// <summary>
	/// Follows the last value passed to gameController.PlayCutScene by this class.
	/// </summary>
	public bool CutSceneUse;
	/// <summary>
	/// The input state that HideTextHint and HideTextHintFade restore, because ShowTextHint always
	/// turns input off. Only EnableInput and DisableInput change it.
	/// </summary>
	private bool ActiveInput;
	/// <summary>
	/// Stage values; Part_2_1 and Part_2_2 are entered after Part_3, so declaration order is not
	/// play order.
	/// </summary>
	public enum CutScenePart
	{
		Part_0,
		Part_1,
		Part_2,
		Part_2_1,
		Part_2_2,
		Part_3,
		Part_4,
		Part_Restart,
	}
	/// <summary>
	/// True while a dialogue is on screen. KordWeit shows no hints then, and a second ShowTextHint
	/// skips re-hiding the HUD.
	/// </summary>
	private bool ShowText;
	/// <summary>
	/// Follows the last Enable/DisableInputEvents call made by this class.
	/// </summary>
	public bool InputEnable;

	/// <summary>
	/// State for the walk-right-then-left stage; close means its opening coroutine has been
	/// started.
	/// </summary>
	[System.Serializable]
	public class _part_0
	{
		[HideInInspector] public bool close;

		public GameObject rightTrigger;
		public GameObject leftTrigger;
		public Transform LeftArrow;
		public Transform RightArrow;
		/// <summary>
		/// Set by Mission index 0 and index 1; Update pairs each with the matching trigger flag.
		/// </summary>
		[HideInInspector] public bool QuestGoRight;
		[HideInInspector] public bool QuestGoLeft;		
	}
	/// <summary>
	/// Whether the "duel" help is currently shown in Part_4, so it is shown and hidden once per
	/// change.
	/// </summary>
	private bool Duelhelp;
	private DuelCutScene DC;

	/// <summary>
	/// First TutorHelpInput on this object; HelpLayer2 is the second, so the object needs at least
	/// two.
	/// </summary>
	private TutorHelpInput Help;

	private TutorHelpInput HelpLayer2;

	[SerializeField]
	private GameController gameController;

	public GameObject _SlugButtonOn;

	public GameObject _SlugButtonOff;

	private EliController _eliController;

	private BossKordController _kordController;

	/// <summary>
	/// Pointer that starts on Kord and is moved by Pipe1, Pipe2, Bomb1 and Bomb2.
	/// </summary>
	public OnScreenTarget ScreenHand;
	public Transform StartHintHandSlice;

	public TextMesh help;

	private GameObject MainCamera;
	private GameObject UICamera;

	private CameraFade _cameraFade;
	public GameObject DuelCamera;

	private GameObject FightCamera;

	/// <summary>
	/// Each entry's TextMesh text is passed to ShowTextHint, which treats it as a localization key;
	/// only fixed indices are read (0, 5, 6, 7, 10, 12, 14, 15).
	/// </summary>
	public GameObject[] Text;
	public TextMesh[] AdditionalText;
	public string[] NewText;

	public GameObject[] TopPanel;

	private int t;

	public GameObject BoostPanel;
	/// <summary>
	/// BoostActive and SlugActive decide whether ShowUIAuto reopens these panels after a dialogue.
	/// </summary>
	private bool BoostActive;
	public GameObject SlugPanel;
	private bool SlugActive;

	public GameObject SlugButton;
	private tk2dButton useSlugButton;
	private GameObject ParantSlugButton;
	/// <summary>
	/// Accepts one slug or food button press per attempt. Part_2 clears it after a failed flight,
	/// and Part_3 clears it when it opens.
	/// </summary>
	private bool SlugButtonDown;

	public GameObject FadeStart;
	public GameObject ButomNext;
	/// <summary>
	/// Set by Right_part and Left_part and consumed by Update in Part_0.
	/// </summary>
	private bool part_0_rightTrigger;
	private bool part_0_leftTrigger;

	public GameObject PopupAppStore;
	public GameObject PopupConfirm;
	public TextMesh PopupConfirmText;

	/// <summary>
	/// Set by SkipTutor; Update uses it to notice the popup closing by other means while time is
	/// frozen.
	/// </summary>
	public bool PopupConfirmShow;
	/// <summary>
	/// Edge flag so the help layer is hidden once when the store popup opens and restored once when
	/// it closes.
	/// </summary>
	public bool PopupAppStoreShow;

	public GameObject PausePanel;
	public global::tk2dButton btnYes;
	public global::tk2dButton btnNo;
	public GameObject HUDPanel;

	private float fixSpline;
	private Vector3 SplinePos;
	private float fixSplineOld;

	/// <summary>
	/// Idle timers for KordWeit. prontoWeitHate passing a stage threshold shows a hint. prontoWeit
	/// wraps at 10, or paces the arrow switching while the slug flies; CountProntotext's parity
	/// picks the arrow.
	/// </summary>
	private float prontoWeit;
	private float prontoWeitHate;
	private int CountProntotext;

	public GameObject ReliseSlug;
	private tk2dButton useReliseSlug;

	/// <summary>
	/// After slug food is used, true leads to the release lesson (Part_2_1) and false goes straight
	/// to the fight (Part_4).
	/// </summary>
	public bool ReliseTutor;
	/// <summary>
	/// Start stacks these nodes on Kord's position and saves where they were; Part_0_1_2 puts them
	/// back.
	/// </summary>
	public Transform[] warNode;
	private Vector3[] warNodeStartPos;
	public CutScenePart _cutScenePart;

	[System.Serializable]
	public class _part_1
	{
		[HideInInspector] public bool close;

		/// <summary>
		/// Eli's health snapshot; healing is detected when current health rises above it.
		/// </summary>
		public float EliHealthCurent;
		/// <summary>
		/// When set, forces the Part_1 damage branch on the next Update even without a hit.
		/// </summary>
		public bool FixDamage;
		public Transform SlugMedicine;
		public tk2dButton BtnMedicine;
		public bool QuestEliDamage;
		public bool QuestAddHealth;
	}

	[System.Serializable]
	public class _part_2
	{
		[HideInInspector] public bool close;
		/// <summary>
		/// Once-only opening flags for Part_2_1 and Part_2_2.
		/// </summary>
		public bool close_2_1;
		public bool close_2_2;

		public Transform SlugFire;
		public GameObject SlugKord;
		/// <summary>
		/// Set by Find_KordSlug once a SlugController exists; Part_1 clears it after acting on it.
		/// </summary>
		public bool FindSlugKord;
		public Transform ArrowRight;
		public Transform ArrowLeft;

		[HideInInspector] public bool QuestFirstFire;
		[HideInInspector] public bool QuestFireComplite;
		[HideInInspector] public bool QuestMoveSlug;

		/// <summary>
		/// Replaced in Start by the "CooldownCount" child of _SlugButtonOn; slug presses are
		/// ignored while it is active.
		/// </summary>
		public GameObject CooldownCount;
	}

	[System.Serializable]
	public class _part_3
	{
		[HideInInspector] public bool close;

		public Transform SlugFood;
		public tk2dButton BtnSlugFood;
		public tk2dButton BtnSlugRun;
		public tk2dButton BtnSlugArmor;

		[HideInInspector] public bool QuestSlugRestart;
		[HideInInspector] public bool QuestFoot;
		/// <summary>
		/// Set by OnBtnUseFood and consumed by Part_3 in Update.
		/// </summary>
		[HideInInspector] public bool UseSlagFoot;
	}
	public _part_0 Part_0;
	public _part_1 Part_1;
	public _part_2 Part_2;
	public _part_3 Part_3;

	/// <summary>
	/// Seconds spent in Part_2_2; past 15 the stage finishes even if no interactive object was
	/// used.
	/// </summary>
	public float fix;
	public InGameView reliseAdd;
	public Camera IO_Camera;
	private GameObject Infernus;
	/// <summary>
	/// Part_2_2 reads the first four entries, so at least four are needed.
	/// </summary>
	public ArenaInteractiveEnvironmant[] Iobjects;

	public Transform pipe_1;
	public Transform pipe_2;
	public Transform bomb_1;
	public Transform bomb_2;

	/// <summary>
	/// Wires everything before the first Update: it finds cameras and controllers, subscribes to
	/// button and input events, enters cut scene mode, parks Kord and his war nodes, makes sure
	/// consumables exist, and shuts input and UI.
	/// </summary>
	private void Start()
	{
		ActiveInput = false;
		MainCamera = GameObject.Find("MainCamera");
		UICamera = GameObject.Find("UICamera");
		// The two help components are told apart only by their order on the object.
		Help = GetComponents<global::TutorHelpInput>()[0];
		HelpLayer2 = GetComponents<global::TutorHelpInput>()[1];
		useSlugButton = SlugButton.GetComponent<tk2dButton>();
		useSlugButton.ButtonPressedEvent += OnBtnUseClick;

		useReliseSlug = ReliseSlug.GetComponentInChildren<tk2dButton>();
		useReliseSlug.ButtonPressedEvent += OnBtnReleaseClick;
		InputManager.Instance.OnButtonDownEvent += OnButtonDownEvent;
		InputManager.Instance.OnButtonPressEvent += OnButtonDownEvent;

		Part_3.BtnSlugFood.ButtonPressedEvent += OnBtnUseFood;

		gameController = FindObjectOfType<GameController>();
		gameController.PlayCutScene(true);
		CutSceneUse = true;

		_cameraFade = MainCamera.GetComponent<CameraFade>();

		_eliController = FindObjectOfType<EliController>();
		_kordController = FindObjectOfType<BossKordController>();

		Kord = _kordController.gameObject;
		// Kord's move target is a "MoveTarget" sibling under his parent; Part_3 halts him within
		// 0.6 units of it.
		Kord_Move_Target = _kordController.transform.parent.transform.FindChild("MoveTarget").gameObject;
		// Kord stays put until KordReadyMove(true) enables path finding again.
		_kordController.GetComponent<UnitPathFinder>().enabled = false;


		_cameraFade.StartFade(new Color(0, 0, 0, 1), 1, 0.1f, 2f);

		Part_2.CooldownCount = (_SlugButtonOn.transform.FindChild("CooldownCount")).gameObject;

		_kordController.WaitInWarPointTime = 0;

		// Saves each node's position, then moves it onto Kord, so all of them start at his spot
		// until Part_0_1_2 restores them.
		warNodeStartPos = new Vector3[warNode.Length];
		for (int i = 0; i < warNodeStartPos.Length; i++)
		{
			warNodeStartPos[i] = warNode[i].position;
			warNode[i].position = _kordController.transform.position;
		}

		ScreenHand.SwitchTarget(_kordController.transform);

		// Kept so Part_4 can put back the slug button's target after clearing it during the heal
		// pause.
		ParantSlugButton = SlugButton.GetComponent<tk2dButton>().targetObject;


		// Touch colliders and glows stay off until Part_0_2_interactive_On switches them on.
		for (int d = 0; d < Touch.Length; d++)
		{
			Touch[d].enabled = false;
		}
		for (int d = 0; d < Glow.Length; d++)
		{
			Glow[d].SetActive(false);
		}

		items = MonoSingleton<AppController>.Instance.Model.ShopModel.Consumables;

		// Raises the first Boost item whose Count is below 1 to 1, then stops. Items already at 1
		// or more are left alone, so with Boost counts 3 and 0 the second becomes 1.
		foreach (var item in items)
		{
			if (item.Type == ConsumableType.Boost)
			{
				if (item.Count < 1)
				{
					item.Count = 1;
					break;
				}
			}
		}
		// Same rule for SlugFood, so the food lesson always has one item to use.
		foreach (var item in items)
		{
			if (item.Type == ConsumableType.SlugFood)
			{
				if (item.Count < 1)
				{
					item.Count = 1;
					break;
				}
			}
		}


		// Input is shut here and again by AfterStart 0.1 s later.
		InputManager.Instance.DisableInputEvents(GetType());
		InputEnable = false;
		StartCoroutine(SetActiveFalse(FadeStart, 0.5f));
		ButomNext.SetActive(false);
		SlugPanel.SetActive(false);
		BoostPanel.SetActive(false);

		UICamera.GetComponent<Camera>().enabled = false;

		HUDPanel.SetActive(false);
		Part_0.rightTrigger.SetActive(false);
		Part_0.leftTrigger.SetActive(false);
		// While notReady is true, Update keeps Eli's target marker hidden.
		notReady = true;

		for (int i = 0; i < barrels.Length; i++)
		{
			barrels[i].SetActive(false);
		}
		// Touch and joystick movement feed OnMoveSlug, which the Part_2 steering quest waits on.
		InputManager.Instance.OnTouch += MoveSlugTouch;
		InputManager.Instance.OnJoysticOnMove_movement += MoveSlugJoystic;
		_kordController.SetAttackTarget(null);
		Eli_Target.SetActive(false);
		StartCoroutine(AfterStart(0.1f));
		// Removed again when Kord is defeated, in Yes and in Skip_Part_0_4_2.
		InputManager.Instance.SkipTutorEvent += SkipTutor;
	}
	private bool onMuveSlug;
	private void MoveSlugTouch(Vector3 temp, float actionTime)
	{
		OnMoveSlug();
	}
	private void MoveSlugJoystic(Vector2 temp)
	{
		OnMoveSlug();
	}
	/// <summary>
	/// Only counts movement while DuelManager is in SlugFlyState. Nothing in this class clears
	/// onMuveSlug, so once set it stays true.
	/// </summary>
	private void OnMoveSlug()
	{
		if (MonoSingleton<DuelManager>.Instance.StateMachine.CurrentState is SlugFlyState)
		{
			onMuveSlug = true;
		}
	}

	/// <summary>
	/// Undoes each subscription from Start except SkipTutorEvent, which is dropped at the points
	/// noted in Start.
	/// </summary>
	private void OnDisable()
	{
		useSlugButton.ButtonPressedEvent -= OnBtnUseClick;
		Part_3.BtnSlugFood.ButtonPressedEvent -= OnBtnUseFood;
		useReliseSlug.ButtonPressedEvent -= OnBtnReleaseClick;
		InputManager.Instance.OnTouch -= MoveSlugTouch;
		InputManager.Instance.OnJoysticOnMove_movement -= MoveSlugJoystic;
		InputManager.Instance.OnButtonDownEvent -= OnButtonDownEvent;
		InputManager.Instance.OnButtonPressEvent -= OnButtonDownEvent;
	}

	IEnumerator AfterStart(float t)
	{
		yield return new WaitForSeconds(t);
		InputManager.Instance.DisableInputEvents(GetType());
		InputEnable = false;
	}
	/// <summary>
	/// After weit seconds it enters cut scene mode and swaps the HUD for the dialogue screens
	/// (unless text is already up). It sets speaker and localized text, shuts input, shows "skip"
	/// at 0.45 s and freezes time at 0.5 s. WaitForSeconds uses scaled time, so HideTextHint(1f)
	/// started with it stalls at 0.5 s and ends 0.5 s after Next sets the time scale back to 1.
	/// </summary>
	IEnumerator ShowTextHint(string ico, string text, float weit)
	{
		yield return new WaitForSeconds(weit);
		gameController.PlayCutScene(true);
		CutSceneUse = true;
		if (!ShowText)
		{
			UICamera.GetComponent<Camera>().enabled = false;
			StartCoroutine(SetActiveFalse(HUDPanel, 0f));
			_cutSceneView.ShowScreens(true);
		}

		Help.DisableHelp("useslug");
		Help.DisableHelp("useboost");
		BoostPanel.SetActive(false);
		SlugPanel.SetActive(false);

		_cutSceneView.SpeakerIcon = ico;
		_cutSceneView.DialogueText = MonoSingleton<Localization>.Instance[text];

		InputManager.Instance.DisableInputEvents(GetType());
		InputEnable = false;
		ShowText = true;
		StartCoroutine(SetActiveHelpTrue("skip", null, Vector3.zero, 0.45f));
		StartCoroutine(TimeZero(0.5f));
	}
	/// <summary>
	/// Closes the dialogue and restores input from ActiveInput; HUD and panels return 0.5 s later
	/// through ShowUIAuto.
	/// </summary>
	IEnumerator HideTextHint(float weit)
	{
		yield return new WaitForSeconds(weit);
		_cutSceneView.ShowScreens(false);
		if (ActiveInput)
		{
			InputManager.Instance.EnableInputEvents(GetType());
			InputEnable = true;
		}
		else
		{
			InputManager.Instance.DisableInputEvents(GetType());
			InputEnable = false;
		}

		Help.DisableHelp("skip");
		StartCoroutine(ShowUIAuto(0.5f));
		ShowText = false;
	}

	/// <summary>
	/// Like HideTextHint, but it leaves cut scene mode at once and brings no HUD back; the restart
	/// sequence fades instead.
	/// </summary>
	IEnumerator HideTextHintFade(float weit)
	{
		yield return new WaitForSeconds(weit);
		_cutSceneView.ShowScreens(false);
		gameController.PlayCutScene(false);
		CutSceneUse = false;
		if (ActiveInput)
		{
			InputManager.Instance.EnableInputEvents(GetType());
			InputEnable = true;
		}
		else
		{
			InputManager.Instance.DisableInputEvents(GetType());
			InputEnable = false;
		}

		ShowText = false;
	}

	/// <summary>
	/// Ends cut scene mode and reopens only the panels flagged active. The UI camera being enabled
	/// is also what lets SkipTutor open its popup.
	/// </summary>
	IEnumerator ShowUIAuto(float weit)
	{
		yield return new WaitForSeconds(weit);
		gameController.PlayCutScene(false);
		CutSceneUse = false;
		if (BoostActive)
		{
			BoostPanel.SetActive(true);
		}
		if (SlugActive)
		{
			SlugPanel.SetActive(true);
		}
		StartCoroutine(SetActiveTrue(HUDPanel, 0f));

		UICamera.GetComponent<Camera>().enabled = true;
	}

	/// <summary>
	/// Shows the Next button with its collider and stops game time until Next restores it.
	/// </summary>
	IEnumerator TimeZero(float weit)
	{
		yield return new WaitForSeconds(weit);
		ButomNext.SetActive(true);
		ButomNext.GetComponent<BoxCollider>().enabled = true;
		Time.timeScale = 0;
	}
	IEnumerator BoostOn(float weit)
	{
		yield return new WaitForSeconds(weit);
		BoostActive = true;
	}
	IEnumerator SlugOn(float weit)
	{
		yield return new WaitForSeconds(weit);
		SlugActive = true;
	}
	/// <summary>
	/// DisableInput and EnableInput also record the choice in ActiveInput, so a later dialogue hide
	/// keeps it.
	/// </summary>
	IEnumerator DisableInput(float weit)
	{
		yield return new WaitForSeconds(weit);
		ActiveInput = false;
		InputManager.Instance.DisableInputEvents(GetType());
		InputEnable = false;
	}
	IEnumerator EnableInput(float weit)
	{
		yield return new WaitForSeconds(weit);
		ActiveInput = true;
		InputManager.Instance.EnableInputEvents(GetType());
		InputEnable = true;
	}
	IEnumerator SetActiveTrue(GameObject obj, float weit)
	{
		yield return new WaitForSeconds(weit);
		obj.SetActive(true);
	}
	IEnumerator SetActiveFalse(GameObject obj, float weit)
	{
		yield return new WaitForSeconds(weit);
		obj.SetActive(false);
	}
	IEnumerator SetActiveHelpTrue(string helpkey, Transform point, Vector3 offset, float weit)
	{
		yield return new WaitForSeconds(weit);
		Help.ShowHelp(helpkey, point, offset);
	}
	IEnumerator SetActiveHelpFalse(string helpkey, float weit)
	{
		yield return new WaitForSeconds(weit);
		Help.DisableHelp(helpkey);
	}

	IEnumerator Fade_Maincamera(float weit)
	{
		yield return new WaitForSeconds(weit);
		_cameraFade.StartFade(new Color(0, 0, 0, 0), 1, 1, 2f);
	}
	/// <summary>
	/// Looks up each camera only while its field is empty. The duel camera comes from DuelManager's
	/// slug follow, falling back to a name search; the fight camera is only searched for in Part_4.
	/// </summary>
	IEnumerator Find_Camera(float weit)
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
			FightCamera = GameObject.Find("SlugFightCamera(Clone)");
		}
	}
	/// <summary>
	/// Retries every 0.5 s until a SlugController exists, then marks Kord's slug as found.
	/// </summary>
	IEnumerator Find_KordSlug(float weit)
	{
		yield return new WaitForSeconds(weit);
		SlugController temp = FindObjectOfType<SlugController>();
		if (temp != null)
		{
			Part_2.SlugKord = temp.gameObject;
		}
		else
		{
			StartCoroutine(Find_KordSlug(0.5f));
		}
		if (Part_2.SlugKord)
		{
			Part_2.FindSlugKord = true;
		}
	}

	/// <summary>
	/// Index 0 moves Eli and index 1 moves Kord; any other index does nothing.
	/// </summary>
	IEnumerator MoveTarget(int index, float speed, Vector3 target, float weit = 0)
	{
		yield return new WaitForSeconds(weit);
		if (index == 0)
		{
			_eliController.MoveTarget.position = target;
			_eliController.OnMove(speed);
		}
		if (index == 1)
		{
			_kordController.MoveTarget.position = target;
			_kordController.OnMove(speed);
		}
	}
	IEnumerator KordReadyFire(bool state, float weit)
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
	/// Enabling also clears kord_stoped so Part_3 can halt Kord at his move target again.
	/// </summary>
	IEnumerator KordReadyMove(bool state, float weit)
	{
		yield return new WaitForSeconds(weit);
		if (state)
		{
			kord_stoped = false;
			Kord.GetComponent<UnitPathFinder>().enabled = true;
			Kord.GetComponent<CytaVan.Core.State.StateMachine>().enabled = true;
		}
		else
		{
			Kord.GetComponent<UnitPathFinder>().enabled = false;
			Kord.GetComponent<CytaVan.Core.State.StateMachine>().enabled = false;
		}
	}
	/// <summary>
	/// True aims Eli at Kord and shows the marker. False sets notReady, which makes Update hide the
	/// marker, and disables the EliController component.
	/// </summary>
	IEnumerator EliReadyFire(bool state, float weit)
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
	/// ShowHand, ShowHand_R and ShowHand_L all do the same thing: show a help key at a point after
	/// a delay.
	/// </summary>
	IEnumerator ShowHand(string key, Transform obj, Vector3 offset, float weit)
	{
		yield return new WaitForSeconds(weit);
		Help.ShowHelp(key, obj, offset);
	}
	IEnumerator ShowHand_R(string key, Transform obj, Vector3 offset, float weit)
	{
		yield return new WaitForSeconds(weit);
		Help.ShowHelp(key, obj, offset);
	}
	IEnumerator ShowHand_L(string key, Transform obj, Vector3 offset, float weit)
	{
		yield return new WaitForSeconds(weit);
		Help.ShowHelp(key, obj, offset);
	}
	/// <summary>
	/// Removes all four hand hints; "goright" is removed together with StartHintHandSlice.
	/// </summary>
	IEnumerator HideHand(float weit)
	{
		yield return new WaitForSeconds(weit);
		Help.DisableHelp("goleft");
		Help.DisableHelp("goright", StartHintHandSlice);
		Help.DisableHelp("useslug");
		Help.DisableHelp("useboost");
	}
	/// <summary>
	/// Maps index to quest flag: 0 go right, 1 go left, 2 add health, 3 first fire, 4 move slug, 5
	/// slug restart, 6 fight. Indices 0 and 1 also switch their trigger object on whatever the
	/// state is.
	/// </summary>
	IEnumerator Mission(int index, bool state, float weit)
	{
		yield return new WaitForSeconds(weit);
		if (index == 0)
		{
			Part_0.QuestGoRight = state;
			if (Part_0.rightTrigger != null)
			{
				Part_0.rightTrigger.SetActive(true);
			}
		}
		if (index == 1)
		{
			Part_0.QuestGoLeft = state;
			if (Part_0.leftTrigger != null)
			{
				Part_0.leftTrigger.SetActive(true);
			}
		}
		if (index == 2)
		{
			Part_1.QuestAddHealth = state;
		}
		if (index == 3)
		{
			Part_2.QuestFirstFire = state;
		}
		if (index == 4)
		{
			Part_2.QuestMoveSlug = state;
		}
		if (index == 5)
		{
			Part_3.QuestSlugRestart = state;
		}
		if (index == 6)
		{
			Part_4.QuestFight = state;
		}
	}
	/// <summary>
	/// Slerps Eli's facing toward the point at 8 times deltaTime, then keeps only the yaw. x and z
	/// come from onlyB, which stay zero because only onlyB.y is ever assigned.
	/// </summary>
	private void LookNode(Vector3 GetNodeLook)
	{
		Eli.transform.forward = Vector3.Slerp(Eli.transform.forward, -(Eli.transform.position - GetNodeLook), Time.deltaTime * 8f);
		onlyB.y = Eli.transform.eulerAngles.y;
		Eli.transform.eulerAngles = onlyB;
	}


	/// <summary>
	/// Counts as the first slug launch; the duel camera is looked up 0.4 s later, once it has had
	/// time to appear.
	/// </summary>
	private void OnBtnUseClick(tk2dButton source)
	{
		if (!SlugButtonDown && !Part_2.CooldownCount.activeSelf)
		{
			SlugButtonDown = true;
			Part_2.QuestFireComplite = true;
			StartCoroutine(Find_Camera(0.4f));
		}
	}
	private void OnBtnUseFood(tk2dButton source)
	{
		if (!SlugButtonDown)
		{
			SlugButtonDown = true;
			Part_3.UseSlagFoot = true;
		}
	}

	/// <summary>
	/// Right_part and Left_part only set flags; Update acts on them in Part_0.
	/// </summary>
	public void Right_part()
	{
		part_0_rightTrigger = true;
	}

	public void Left_part()
	{
		part_0_leftTrigger = true;
		StartCoroutine(HideHand(0));
	}
	/// <summary>
	/// Undoes TimeZero: hides Next and restarts game time.
	/// </summary>
	private void Next()
	{
		ButomNext.SetActive(false);
		ButomNext.GetComponent<BoxCollider>().enabled = false;
		Time.timeScale = 1;
	}


	public void OnBtnReleaseClick(global::tk2dButton source)
	{
		reliseCompleted = true;
	}
	/// <summary>
	/// While the release bar is visible, Enter does the same as the release button; it is handled
	/// for both down and press events.
	/// </summary>
	private void OnButtonDownEvent(InputEvent e)
	{
		if (ReliseSlug.activeSelf)
		{
			if (e == InputEvent.Enter)
			{
				reliseCompleted = true;
			}
		}
	}

	/// <summary>
	/// Hint timing for each stage. While a stage's wait condition holds, the timers grow, and once
	/// prontoWeitHate passes the threshold (0.4, 1 or 2 s) a hand hint is shown each frame. When
	/// the condition ends, the timers reset, CountProntotext gets a random 0 to 2 and the hints are
	/// hidden. Nothing runs while dialogue is shown.
	/// </summary>
	private void KordWeit()
	{
		if (!ShowText)
		{
			if (_cutScenePart == CutScenePart.Part_0)
			{
				// && binds before ||, so this holds while either the right quest or the left quest
				// is still pending.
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
					// Eli counts as idle only when both animator floats are exactly zero.
					if (_eliController.Animator.GetFloat("VelocityX") == 0 && _eliController.Animator.GetFloat("RollDirectionX") == 0)
					{
						prontoWeit += Time.deltaTime;
						prontoWeitHate += Time.deltaTime;

						if (prontoWeitHate > 0.4f)
						{
							if (Part_0.QuestGoRight)
							{
								offsetHand.x = -0.2f;
								offsetHand.y = -0.76f;
								offsetHand.z = 0;

								StartCoroutine(ShowHand("goleft", Part_0.RightArrow, offsetHand, 0f));
							}
							if (Part_0.QuestGoLeft)
							{
								offsetHand.x = 0.2f;
								offsetHand.y = -0.76f;
								offsetHand.z = 0;

								StartCoroutine(ShowHand("goright", null, Vector3.zero, 0f));
							}
						}
					}
					else
					{
						// Resets only if a timer was running, so HideHand is not restarted every
						// frame.
						if (prontoWeit != 0)
						{
							prontoWeit = 0;
							prontoWeitHate = 0;
							CountProntotext = Random.Range(0, 3);
							StartCoroutine(HideHand(0f));
						}
					}
					fixSplineOld = (int)(Vector3.Distance(Eli.transform.position, SplinePos));
				}
			}

			// Part_4 shares this branch because it reuses the add-health quest when Eli is hit
			// there.
			if (_cutScenePart == CutScenePart.Part_1 || _cutScenePart == CutScenePart.Part_4)
			{
				if (Part_1.QuestAddHealth && BoostPanel.activeSelf)
				{
					prontoWeit += Time.deltaTime;
					prontoWeitHate += Time.deltaTime;
					if (prontoWeit > 10)
					{
						prontoWeit = 0;
					}
					if (prontoWeitHate > 1)
					{
						offsetHand.x = 0.215f;
						offsetHand.y = -0.7335f;
						offsetHand.z = 0;
						offsetHand.x = 0.4f;
						offsetHand.y = 0;
						offsetHand.z = 0;
						StartCoroutine(ShowHand_L("useboost", Part_1.SlugMedicine, offsetHand, 0f));
					}
				}
				else
				{
					if (prontoWeit != 0)
					{
						prontoWeit = 0;
						prontoWeitHate = 0;
						CountProntotext = Random.Range(0, 3);
						StartCoroutine(HideHand(0f));
					}
				}
			}

			// Waits for the first slug launch, which is before any duel camera has been found.
			if (_cutScenePart == CutScenePart.Part_2 && DuelCamera == null)
			{
				if (Part_2.QuestFirstFire && !Part_2.QuestFireComplite)
				{
					prontoWeit += Time.deltaTime;
					prontoWeitHate += Time.deltaTime;
					if (prontoWeit > 10)
					{
						prontoWeit = 0;
					}
					if (prontoWeitHate > 2)
					{
						offsetHand.x = 0.215f;
						offsetHand.y = -0.3f;
						offsetHand.z = 0;

						offsetHand.x = -0.4f;
						offsetHand.y = 0.8f;
						offsetHand.z = 0;
						StartCoroutine(ShowHand_R("useslug", Part_2.SlugFire, offsetHand, 0f));
					}
				}
				else
				{
					if (prontoWeit != 0)
					{
						prontoWeit = 0;
						prontoWeitHate = 0;
						CountProntotext = Random.Range(0, 3);
						StartCoroutine(HideHand(0f));
					}
				}
			}

			if (_cutScenePart == CutScenePart.Part_2_1 && !FireCompleted)
			{

				if (!FireCompleted)
				{
					prontoWeit += Time.deltaTime;
					prontoWeitHate += Time.deltaTime;
					if (prontoWeit > 10)
					{
						prontoWeit = 0;
					}
					if (prontoWeitHate > 2)
					{
						offsetHand.x = 0.215f;
						offsetHand.y = -0.3f;
						offsetHand.z = 0;

						offsetHand.x = -0.4f;
						offsetHand.y = 0.8f;
						offsetHand.z = 0;
						StartCoroutine(ShowHand_R("useslug", Part_2.SlugFire, offsetHand, 0f));
					}
				}
				else
				{
					if (prontoWeit != 0)
					{
						prontoWeit = 0;
						prontoWeitHate = 0;
						CountProntotext = Random.Range(0, 3);
						StartCoroutine(HideHand(0f));
					}
				}
			}

			// While the slug flies, the hint switches every 0.333 s: an even CountProntotext
			// points at ArrowRight and an odd one at ArrowLeft. Starting from 1, it goes left,
			// then right, then left.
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
							StartCoroutine(ShowHand("accelerometer", Part_2.ArrowRight, offsetHand, 0f));
						}
						else
						{
							offsetHand.x = 0.2f;
							offsetHand.y = -0.76f;
							offsetHand.z = 0;
							StartCoroutine(ShowHand("accelerometer", Part_2.ArrowLeft, offsetHand, 0f));
						}
						prontoWeit = 0;
						CountProntotext++;
					}
				}
				else
				{
					if (prontoWeit != 0)
					{
						prontoWeit = 0;
						prontoWeitHate = 0;
						CountProntotext = Random.Range(0, 3);
						StartCoroutine(HideHand(0f));
					}
				}
			}
			// Hints at slug food after 2 s while the boost panel is open and food is unused.
			if (Part_3.QuestSlugRestart && _cutScenePart == CutScenePart.Part_3)
			{
				if (!Part_3.UseSlagFoot && BoostPanel.activeSelf)
				{
					prontoWeit += Time.deltaTime;
					prontoWeitHate += Time.deltaTime;
					if (prontoWeit > 10)
					{
						prontoWeit = 0;
					}
					if (prontoWeitHate > 2)
					{
						offsetHand.x = 0.215f;
						offsetHand.y = -0.7335f;
						offsetHand.z = 0;
						offsetHand.x = 0.4f;
						offsetHand.y = 0;
						offsetHand.z = 0;
						StartCoroutine(ShowHand_L("useboost", Part_3.SlugFood, offsetHand, 0f));
					}
				}
				else
				{
					if (prontoWeit != 0)
					{
						prontoWeit = 0;
						prontoWeitHate = 0;
						CountProntotext = Random.Range(0, 3);
						StartCoroutine(HideHand(0f));
					}
				}
			}
		}
	}

	/// <summary>
	/// Each frame it first handles the popups, the IO camera, Kord's defeat and his health floor,
	/// then runs the current stage's block; the speed clamp and marker hiding come last.
	/// </summary>
	void Update()
	{
		// If the skip popup closed without No being called while time was frozen, this does what
		// No does.
		if( PopupConfirmShow && Time.timeScale == 0 && !PopupConfirm.activeSelf )
		{
			Time.timeScale = 1;
			PopupConfirmShow = false;
			gameController.PlayCutScene(false);
			CutSceneUse = false;
			No();
		}
		if( PopupAppStore.activeSelf )
		{
			if( !PopupAppStoreShow )
			{
				PopupAppStoreShow = true;
				Help.HideLayer();
			}
		}
		else
		{
			if( PopupAppStoreShow )
			{
				PopupAppStoreShow = false;
				StartCoroutine( ShowLayerHelp() );
			}
		}
		// IO_Camera is off whenever time is frozen and back on otherwise.
		if( Time.timeScale == 0 )
		{
			if( IO_Camera.enabled == true)
			{
				IO_Camera.enabled = false;
			}
		}
		else
		{
			if( IO_Camera.enabled == false)
			{
				IO_Camera.enabled = true;
			}			
		}

		// Kord at 1 health or less ends the tutorial. Eli stops firing, Kord falls, and completion
		// is stored in PlayerPrefs under the tutorial class name. death makes this run once, and
		// also blocks it during a restart until Part_4 reopens.
		if (_kordController.Model.Health <= 1 && !death)
		{
			InputManager.Instance.EnableInputEvents(GetType());
			InputEnable = true;
			_eliController.Animator.updateMode = AnimatorUpdateMode.Normal;
			death = true;
			StartCoroutine(EliReadyFire(false, 0));
			_kordController.OnFallDown();
			gameController.PlayCutScene(false);
			CutSceneUse = false;
			PlayerPrefs.SetInt(typeof(ScorchedSparksTutorial_1_1).Name, 1);
			InputManager.Instance.SkipTutorEvent -= SkipTutor;
		}
		
		// Outside the fight it hands AddHealth the gap to 151. At health 120 that is 31.
		if (_kordController.Model.Health < 150 && 
			(_cutScenePart != CutScenePart.Part_4 &&
			_cutScenePart != CutScenePart.Part_Restart
			&& !Part_4.QuestFight))
		{
			_kordController.Model.AddHealth(151 - _kordController.Model.Health, false);
		}


		// The first frame starts Part_0_0. Later, reaching the right trigger plays text 5 and arms
		// the left quest 1 s on; reaching the left trigger moves on to Part_1.
		if (_cutScenePart == CutScenePart.Part_0)
		{
			if (!Part_0.close)
			{
				InputManager.Instance.DisableInputEvents(GetType());
				InputEnable = false;
				StartCoroutine(Part_0_0());
				Part_0.close = true;
			}
			else
			{
				if (Part_0.QuestGoRight && part_0_rightTrigger)
				{
					part_0_rightTrigger = false;
					StartCoroutine(Mission(0, false, 0));
					StartCoroutine(ShowTextHint("icon_kord", Text[5].GetComponent<TextMesh>().text, 0f));
					StartCoroutine(HideTextHint(1f));
					StartCoroutine(Mission(1, true, 1f));
				}
				if (Part_0.QuestGoLeft && part_0_leftTrigger)
				{
					part_0_leftTrigger = false;
					StartCoroutine(Mission(1, false, 0));
					StartCoroutine(HideHand(0));
					_cutScenePart = CutScenePart.Part_1;
				}

				KordWeit();
			}
		}
		if (_cutScenePart == CutScenePart.Part_1)
		{
			if (!Part_1.close)
			{
				StartCoroutine("Part_0_1");
				Part_1.close = true;
			}
			else
			{
				// Either Eli has been hit since the snapshot while the damage quest is armed, or
				// FixDamage forces it. Kord stops firing and the heal lesson starts 3 s later.
				if (Part_1.QuestEliDamage && EliHealthStart > _eliController.Model.Health || Part_1.FixDamage)
				{
					Part_1.FixDamage = false;
					_eliController.Model.AddHealth(epl: false, damage: -100);
					StartCoroutine(DisableInput(0f));
					Part_1.QuestEliDamage = false;
					StartCoroutine(KordReadyFire(false, 0));
					StartCoroutine(Part_0_1_1(3f));
				}

				// Healing above the snapshot ends the heal quest and moves to Part_2 after 1 s.
				if (Part_1.QuestAddHealth && Part_1.EliHealthCurent < _eliController.Model.Health)
				{
					StartCoroutine(EnableInput(0f));
					Part_1.QuestAddHealth = false;
					Part_1.BtnMedicine.enabled = false;
					StartCoroutine(Part_0_1_2(1f));
				}
				KordWeit();

				// If Kord's slug came and went without Eli losing health, the heal lesson is
				// skipped and Part_2 starts at once. The two branches cover a destroyed slug and
				// an inactive one.
				if(
					Part_2.FindSlugKord && 
					EliHealthStart == _eliController.Model.Health &&
					Part_2.SlugKord == null
				)
				{
					Part_2.FindSlugKord = false;
					StartCoroutine(KordReadyFire(false, 0f));
					Part_1.EliHealthCurent = _eliController.Model.Health;
					Part_3.BtnSlugFood.enabled = false;
					Part_3.BtnSlugArmor.enabled = false;
					Part_3.BtnSlugRun.enabled = false;
					StartCoroutine(Part_0_1_2(0f));
					
				}
				else
				{
					if(Part_2.FindSlugKord && EliHealthStart == _eliController.Model.Health && Part_2.SlugKord != null)
					{
						if(!Part_2.SlugKord.activeSelf)
						{
							Part_2.FindSlugKord = false;
							StartCoroutine(KordReadyFire(false, 0f));
							Part_1.EliHealthCurent = _eliController.Model.Health;
							Part_3.BtnSlugFood.enabled = false;
							Part_3.BtnSlugArmor.enabled = false;
							Part_3.BtnSlugRun.enabled = false;
							StartCoroutine(Part_0_1_2(0f));							
						}
					}
				}
			}
		}

		// Launching arms the steering quest until the duel camera is known. Steering during
		// SlugFlyState while that camera is active moves on to Part_3; if the camera goes inactive
		// first, everything resets for another launch.
		if (_cutScenePart == CutScenePart.Part_2)
		{
			if (!Part_2.close)
			{
				StartCoroutine("Part_0_2");
				Part_2.close = true;
			}
			else
			{
				if (Part_2.QuestFireComplite && DuelCamera == null)
				{
					StartCoroutine(Mission(4, true, 0f));
				}
				if (DuelCamera != null)
				{
					if (DuelCamera.activeSelf)
					{
						if (Part_2.QuestMoveSlug)
						{
							if (onMuveSlug)
							{
								Part_2.QuestMoveSlug = false;
								Part_2.QuestFireComplite = false;
								StartCoroutine(HideHand(0f));
								_cutScenePart = CutScenePart.Part_3;

							}
						}
					}
					else
					{
						if (Part_2.QuestMoveSlug)
						{
							StartCoroutine(HideHand(0f));
							StartCoroutine(Mission(4, false, 0f));
							SlugButtonDown = false;
							Part_2.QuestFireComplite = false;
							Part_2.QuestMoveSlug = false;
							DuelCamera = null;
						}
					}
				}
				KordWeit();

			}
		}

		// The opening allows button presses again, shows the boost panel and swaps in the off slug
		// button. DuelCamera cannot be null here, because Part_2 only advances inside its non-null
		// branch.
		if (_cutScenePart == CutScenePart.Part_3)
		{
			if (!Part_3.close)
			{
				Part_3.close = true;
				SlugButtonDown = false;
				StartCoroutine(BoostOn(0));
				if (!BoostPanel.activeSelf)
				{
					BoostPanel.SetActive(true);
				}
				_SlugButtonOn.SetActive(false);
				_SlugButtonOff.SetActive(true);
			}
			else
			{
				// Once play is back on the main camera, the food quest is armed once: Eli stops
				// firing, text 12 plays and quest 5 starts at 2 s.
				if (!DuelCamera.activeSelf && MainCamera.activeSelf)
				{
					if (!Part_3.QuestSlugRestart)
					{
						if (!Part_3.QuestFoot)
						{
							Part_3.QuestFoot = true;
							StartCoroutine(DisableInput(0f));
							Part_3.BtnSlugFood.enabled = true;
							StartCoroutine(EliReadyFire(false, 1));
							StartCoroutine(ShowTextHint("icon_kord", Text[12].GetComponent<TextMesh>().text, 1f));
							StartCoroutine(HideTextHint(2f));
							StartCoroutine(Mission(5, true, 2f));
						}
					}
				}
				if (!kord_stoped)
				{
					// During the food quest Kord is halted within 0.6 units of his move target and
					// turned toward Eli, keeping only his yaw.
					if (Vector3.Distance(Kord.transform.position, Kord_Move_Target.transform.position) < 0.6f)
					{
						if (Part_3.QuestFoot)
						{
							kord_stoped = true;
							StartCoroutine(KordReadyMove(false, 0));

							Kord.transform.forward = Vector3.Lerp(Kord.transform.forward, -(Kord.transform.position - Eli.transform.position), Time.deltaTime * 80f);
							onlyB.y = Kord.transform.eulerAngles.y;
							Kord.transform.eulerAngles = onlyB;
						}
					}
				}

				KordWeit();

				
				// Using food shows the slug button but keeps it disabled, then picks the next
				// stage from ReliseTutor.
				if(Part_3.QuestSlugRestart)
				{
					if(Part_3.UseSlagFoot)
					{
						Part_3.UseSlagFoot = false;

						_SlugButtonOn.SetActive(true);
						_SlugButtonOff.SetActive(false);
						SlugButton.GetComponent<tk2dButton>().enabled = false;


						StartCoroutine(Part_0_2_relise_fix());
						if (ReliseTutor)
						{
							_cutScenePart = CutScenePart.Part_2_1;
						}
						else
						{
							_cutScenePart = CutScenePart.Part_4;
						}
					}
				}
			}
		}

		if (_cutScenePart == CutScenePart.Part_2_1)
		{
			if (!Part_2.close_2_1)
			{
				StartCoroutine(Part_0_2_relise());
				Part_2.close_2_1 = true;
			}
			else
			{
				// A newly active duel camera means the slug was launched. The Infernus clone is
				// looked for, the release help is shown after 0.85 s and time is slowed.
				if (!FireCompleted)
				{
					if (DuelCamera.activeSelf)
					{
						FireCompleted = true;
						prontoWeit = 0;
						prontoWeitHate = 0;

						InfernusFind = false;
						Infernus = GameObject.Find("InfurnusSlug(Clone)");
						if (Infernus != null)
						{
							InfernusFind = true;
						}

						StartCoroutine(SetActiveHelpTrue("reliseslug", null, Vector3.zero, 0.85f));
						StartCoroutine(Part_0_2_relise_TimeScaleZero());
					}
					else
					{
						KordWeit();
					}
				}

				// When the release is done and the Infernus object is gone, normal time returns
				// and Part_2_2 begins. If the flight ends first without a release, FireCompleted
				// is cleared so the next launch retries.
				if (reliseCompleted && Infernus == null)
				{
					BoostPanel.SetActive(false);
					SlugPanel.SetActive(false);

					Help.DisableHelp("reliseslug");
					TimeBrake = true;
					Time.timeScale = 1;
					prontoWeit = 0;
					prontoWeitHate = 0;
					_cutScenePart = CutScenePart.Part_2_2;
				}

				else if (FireCompleted && !DuelCamera.activeSelf)
				{
					if (!reliseCompleted)
					{
						FireCompleted = false;
					}
					prontoWeit = 0;
					prontoWeitHate = 0;
					Help.DisableHelp("reliseslug");
					TimeBrake = true;
					Time.timeScale = 1;
				}
			}
		}

		if (_cutScenePart == CutScenePart.Part_2_2)
		{

			// The opening waits 0.5 s if an Infernus object was found and 5 s otherwise.
			if (!Part_2.close_2_2)
			{
				if (InfernusFind)
				{
					StartCoroutine(Part_0_2_interactive(0.5f));
				}
				else
				{
					StartCoroutine(Part_0_2_interactive(5f));
				}

				Part_2.close_2_2 = true;
			}
			else
			{
				fix += Time.deltaTime;
				// Finishes once any of the first four objects is no longer ready, or after 15 s.
				// Particle loops are turned off so running effects die out.
				if (!Iobjects[0].IsReady || !Iobjects[1].IsReady || !Iobjects[2].IsReady || !Iobjects[3].IsReady || fix > 15)
				{
					if (!reliseCompletedFinish)
					{
						reliseCompletedFinish = true;
						StartCoroutine(Part_0_2_reliseFinish());

						ParticleSystem[] ll = transform.GetComponentsInChildren<ParticleSystem>();
						for (int i = 0; i < ll.Length; i++)
						{
							ll[i].loop = false;
						}
					}
				}
			}
		}

		if (_cutScenePart == CutScenePart.Part_4)
		{

			// The first entry turns both panels on and starts at once; entry after a restart waits
			// 2 s and clears death.
			if (!Part_4.close)
			{
				if (!death)
				{
					BoostActive = true;
					SlugActive = true;
					StartCoroutine(Part_0_4(0));
				}
				else
				{
					StartCoroutine(Part_0_4(2f));
					death = false;
				}
				Part_4.close = true;
			}
			else
			{

				if (Part_4.QuestFight)
				{
					// Eli below MinEliHeath (200 by default) triggers the restart sequence.
					if (_eliController.Model.Health < Part_4.MinEliHeath)
					{
						Part_4.QuestFight = false;
						_cutScenePart = CutScenePart.Part_Restart;
						death = true;
						StartCoroutine("Part_RestartFight");
					}
					else if (FightCamera == null && !MainCamera.activeSelf && DuelCamera != null && !DuelCamera.activeSelf && !Part_4.QuestGoBattle)
					{
						Part_4.QuestGoBattle = true;
						StartCoroutine(Find_Camera(0.4f));
					}
					else
					{
						// The "duel" help follows whether the fight camera exists.
						if (FightCamera != null)
						{
							if (!Duelhelp)
							{
								Help.ShowHelp("duel");
								MonoSingleton<Localization>.Instance.LocalizeTextMesh(help, AdditionalText[12].text, string.Empty);
								Duelhelp = true;
							}
						}
						else
						{
							if (Duelhelp)
							{
								Help.DisableHelp("duel");
								Duelhelp = false;
							}
						}
						Part_4.QuestGoBattle = false;
					}
				}

				// Runs only if the heal lesson was not taken in Part_1. The first hit pauses
				// combat and sets EliHealthStart 10000 above current health, so this block keeps
				// running until a heal sets Part_0_4_fix.
				if (EliHealthStart > _eliController.Model.Health && !Part_4.Part_0_4_fix)
				{
					if (DuelCamera != null && !DuelCamera.activeSelf)
					{
						if (Part_1.QuestEliDamage && EliHealthStart > _eliController.Model.Health)
						{
							StartCoroutine(DisableInput(0f));
							Part_1.QuestEliDamage = false;
							StartCoroutine(KordReadyFire(false, 0));
							StartCoroutine(KordReadyMove(false, 0));
							StartCoroutine(EliReadyFire(false, 0));
							// The slug button gets no target during the pause; ParantSlugButton is
							// put back once Eli heals.
							SlugButton.GetComponent<tk2dButton>().targetObject = null;
							Part_1.EliHealthCurent = _eliController.Model.Health;
							EliHealthStart = Part_1.EliHealthCurent + 10000;
							StartCoroutine(Part_0_4_fix(3f));
						}

						if (Part_1.QuestAddHealth && Part_1.EliHealthCurent < _eliController.Model.Health)
						{
							Part_4.Part_0_4_fix = true;
							Part_1.QuestAddHealth = false;
							StartCoroutine(EnableInput(0f));
							SlugButton.GetComponent<tk2dButton>().targetObject = ParantSlugButton;
							StartCoroutine(KordReadyMove(true, 0));
							StartCoroutine(KordReadyFire(true, 0));
							StartCoroutine(EliReadyFire(true, 0));
							StartCoroutine(EliReadyFire(true, 0.01f));
						}
						KordWeit();
					}

				}
			}
		}


		// Kord's speed is clamped to 1.25 whenever it goes above 3, except in Part_2_2.
		if (_kordController.Model.CurrentSpeed > 3 && _cutScenePart != CutScenePart.Part_2_2)
		{
			_kordController.Model.CurrentSpeed = 1.25f;
		}

		if (notReady)
		{
			if (Eli_Target.activeSelf)
			{
				Eli_Target.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Timeline: text 0 at 2 s, hide at 3 s, input and the right quest at 4 s. All of these are
	/// delayed further while the dialogue freezes time.
	/// </summary>
	IEnumerator Part_0_0()
	{
		yield return new WaitForSeconds(0);
		StartCoroutine(ShowTextHint("icon_kord", Text[0].GetComponent<TextMesh>().text, 2f));
		StartCoroutine(HideTextHint(3f));
		StartCoroutine(EnableInput(4f));
		StartCoroutine(Mission(0, true, 4f));
	}

	public GameObject Eli;
	public GameObject Eli_Target;
	public GameObject Eli_Move_Target;
	public GameObject Eli_models;
	public GameObject Kord;
	public GameObject Kord_Move_Target;

	/// <summary>
	/// Eli's health when Part_1 began; Part_1 and Part_4 detect hits against it.
	/// </summary>
	public float EliHealthStart;
	/// <summary>
	/// True while Kord is parked at his move target in Part_3.
	/// </summary>
	public bool kord_stoped;
	private Vector3 onlyY;
	private bool notReady;

	private Vector3 onlyB;
	private Vector3 offsetHand;

	/// <summary>
	/// Consumables list from the app model, topped up in Start.
	/// </summary>
	private List<ConsumableItem> items;

	/// <summary>
	/// Takes the health snapshot, plays text 6, lets Kord move and fire after 1 s, arms the damage
	/// quest and starts looking for Kord's slug at 3.5 s.
	/// </summary>
	IEnumerator Part_0_1()
	{
		yield return new WaitForSeconds(0);

		EliHealthStart = _eliController.Model.Health;

		StartCoroutine(DisableInput(0f));
		StartCoroutine(ShowTextHint("icon_kord", Text[6].GetComponent<TextMesh>().text, 0f));
		StartCoroutine(HideTextHint(1f));
		StartCoroutine(KordReadyFire(true, 1));
		StartCoroutine(KordReadyMove(true, 1));
		StartCoroutine(EnableInput(1f));
		Part_1.QuestEliDamage = true;

		StartCoroutine(Find_KordSlug(3.5f));
	}
	/// <summary>
	/// Setting Part_0_4_fix here means Part_4 will not repeat the heal lesson. Food, armor and run
	/// buttons are disabled at 2.6 s, just after the boost panel appears at 2.5 s.
	/// </summary>
	IEnumerator Part_0_1_1(float weit)
	{
		yield return new WaitForSeconds(weit);
		Part_4.Part_0_4_fix = true;
		StartCoroutine(ShowTextHint("icon_kord", Text[7].GetComponent<TextMesh>().text, 1f));
		StartCoroutine(HideTextHint(2f));
		StartCoroutine(SetActiveTrue(BoostPanel, 2.5f));
		StartCoroutine(BoostOn(2.5f));
		StartCoroutine(Mission(2, true, 2.5f));
		Part_1.EliHealthCurent = _eliController.Model.Health;
		StartCoroutine(Part_0_1_1_0(2.6f));
	}
	IEnumerator Part_0_1_1_0(float weit)
	{
		yield return new WaitForSeconds(weit);

		Part_3.BtnSlugFood.enabled = false;
		Part_3.BtnSlugArmor.enabled = false;
		Part_3.BtnSlugRun.enabled = false;
	}
	/// <summary>
	/// Enters Part_2 and moves each war node back to its saved position.
	/// </summary>
	IEnumerator Part_0_1_2(float weit)
	{
		yield return new WaitForSeconds(weit);
		_cutScenePart = CutScenePart.Part_2;
		int t = 0;
		while (t < warNodeStartPos.Length)
		{
			warNode[t].position = warNodeStartPos[t];
			t++;
		}
	}
	/// <summary>
	/// Disables the slug button now and again 0.1 s later.
	/// </summary>
	IEnumerator Part_0_2_relise_fix()
	{
		SlugButton.GetComponent<tk2dButton>().enabled = false;
		yield return new WaitForSeconds(0.1f);
		SlugButton.GetComponent<tk2dButton>().enabled = false;
	}
	/// <summary>
	/// After 2 s it hands the release bar to the in-game view, plays NewText[0] as a localization
	/// key and re-enables the slug button. Eli fires at 2 s and Kord moves again at 2.5 s.
	/// </summary>
	IEnumerator Part_0_2_relise()
	{
		yield return new WaitForSeconds(2f);
		reliseAdd.ReleaseBar = ReliseSlug;
		StartCoroutine(ShowTextHint("icon_kord", NewText[0], 0f));
		SlugButton.GetComponent<tk2dButton>().enabled = true;
		StartCoroutine(HideTextHint(1f));
		StartCoroutine(EnableInput(1.5f));
		StartCoroutine(KordReadyMove(false, 0));
		StartCoroutine(KordReadyMove(true, 2.5f));
		StartCoroutine(EliReadyFire(true, 2f));
	}

	bool FireCompleted;
	bool reliseCompleted;
	bool reliseCompletedFinish;

	/// <summary>
	/// Ramps time down by 0.02 per step from 1 toward 0.2, holds 2 scaled seconds (about 10 real
	/// seconds at 0.2), then ramps up by unscaled delta to 1. Either loop stops once TimeBrake is
	/// set. TimeBrake is only ever set to true, so the ramp runs at most once.
	/// </summary>
	IEnumerator Part_0_2_relise_TimeScaleZero()
	{
		float tempTime = 1;
		while (tempTime > 0.2f && !TimeBrake)
		{
			yield return new WaitForSeconds(Time.unscaledDeltaTime);
			tempTime -= 0.02f;
			if (tempTime < 0.2f)
			{
				tempTime = 0.2f;
				break;
			}
			Time.timeScale = tempTime;
		}
		yield return new WaitForSeconds(2);
		while (tempTime < 1 && !TimeBrake)
		{
			yield return new WaitForSeconds(Time.unscaledDeltaTime);
			tempTime += Time.unscaledDeltaTime;
			if (tempTime > 1)
			{
				tempTime = 1;
				TimeBrake = true;
				break;
			}
			Time.timeScale = tempTime;
		}
	}
	bool InfernusFind;
	/// <summary>
	/// Hides the boost and slug panels for the interactive-object lesson, then plays NewText[1] and
	/// restarts combat with the same timings as Part_0_2_relise.
	/// </summary>
	IEnumerator Part_0_2_interactive(float t)
	{
		yield return new WaitForSeconds(t);

		BoostActive = false;
		SlugActive = false;
		StartCoroutine(Part_0_2_interactive_On());
		StartCoroutine(ShowTextHint("icon_kord", NewText[1], 0f));
		StartCoroutine(HideTextHint(1f));
		StartCoroutine(EnableInput(1.5f));
		StartCoroutine(KordReadyMove(false, 0));
		StartCoroutine(KordReadyMove(true, 2.5f));
		StartCoroutine(EliReadyFire(true, 2f));

		
	}

	/// <summary>
	/// Barrels appear with an effect each at 0.6 s, along with Glow 0 to 3. Two seconds later the
	/// touch colliders and both help layers come on, and Glow 5 to 8 follow after another 1.2 s, so
	/// Glow needs at least 9 entries.
	/// </summary>
	IEnumerator Part_0_2_interactive_On()
	{
		yield return new WaitForSeconds(0.6f);
		for (int i = 0; i < barrels.Length; i++)
		{
			barrels[i].SetActive(true);
			Instantiate(FxBarrels, barrels[i].transform.position, Quaternion.identity);
		}
		for (int i = 0; i < 4; i++)
		{
			Glow[i].SetActive(true);
		}
		yield return new WaitForSeconds(2f);
		for (int i = 0; i < Touch.Length; i++)
		{
			Touch[i].enabled = true;
		}
		StartCoroutine(SetActiveHelpTrue("useio", null, Vector3.zero, 0.6f));
		HelpLayer2.ShowHelp("useio1");
		StartCoroutine(SetActiveTrue(Glow[5], 1.2f));
		StartCoroutine(SetActiveTrue(Glow[6], 1.2f));
		StartCoroutine(SetActiveTrue(Glow[7], 1.2f));
		StartCoroutine(SetActiveTrue(Glow[8], 1.2f));
		StartCoroutine(SetActiveTrue(Fx_info, 0.2f));
	}
	bool TimeBrake;

	public GameObject Fx_info;
	public GameObject FxBarrels;

	public GameObject[] barrels;

	public BoxCollider[] Touch;

	public GameObject[] Glow;

	/// <summary>
	/// Clears both help layers; after 2 s input returns at 1.5 s, combat at 6 s, and Part_4 begins
	/// 4 s after the 2 s wait.
	/// </summary>
	IEnumerator Part_0_2_reliseFinish()
	{
		Help.DisableHelp("useio");
		HelpLayer2.DisableHelp("useio1");
		yield return new WaitForSeconds(2);
		StartCoroutine(EnableInput(1.5f));
		StartCoroutine(KordReadyMove(false, 0));
		StartCoroutine(KordReadyMove(true, 6f));
		StartCoroutine(EliReadyFire(true, 6f));
		StartCoroutine(Part_0_2_reliseFinish2());
	}
	/// <summary>
	/// In Part_4 it re-enables touch colliders whose parent interactive object is still ready, and
	/// those with no such parent.
	/// </summary>
	IEnumerator Part_0_2_reliseFinish2()
	{
		yield return new WaitForSeconds(4f);
		_cutScenePart = CutScenePart.Part_4;
		int t = 0;
		while (t < Touch.Length)
		{
			if (Touch[t].transform.parent.GetComponent<ArenaInteractiveEnvironmant>())
			{
				if (Touch[t].transform.parent.GetComponent<ArenaInteractiveEnvironmant>().IsReady)
				{
					Touch[t].enabled = true;
				}
			}
			else
			{
				Touch[t].enabled = true;
			}

			t++;
		}
	}

	/// <summary>
	/// Timeline: text 10 at 2.5 s, slug panel and input 1.5 s later, Kord moves at 1.55 s and 2 s,
	/// Eli fires and the first-fire quest starts at 2 s.
	/// </summary>
	IEnumerator Part_0_2()
	{
		yield return new WaitForSeconds(2.5f);
		StartCoroutine(ShowTextHint("icon_kord", Text[10].GetComponent<TextMesh>().text, 0f));
		StartCoroutine(HideTextHint(1f));
		StartCoroutine(SetActiveTrue(SlugPanel, 1.5f));
		StartCoroutine(SlugOn(1.5f));
		StartCoroutine(EnableInput(1.5f));
		StartCoroutine(KordReadyMove(true, 1.55f));
		StartCoroutine(EliReadyFire(true, 2f));
		StartCoroutine(Mission(3, true, 2f));
		StartCoroutine(KordReadyMove(true, 2f));
	}

	/// <summary>
	/// Text 14, then text 15 1 s later on the same open screens; combat and the fight quest start
	/// between 2 and 2.6 s. The health values saved here are what Part_RestartFight_Scene restores.
	/// The medicine button is only enabled if the heal lesson was taken.
	/// </summary>
	IEnumerator Part_0_4(float weit)
	{
		yield return new WaitForSeconds(weit);
		StartCoroutine(ShowTextHint("icon_kord", Text[14].GetComponent<TextMesh>().text, 0f));
		StartCoroutine(ShowTextHint("icon_kord", Text[15].GetComponent<TextMesh>().text, 1f));
		StartCoroutine(HideTextHint(2f));
		StartCoroutine(EnableInput(2f));
		StartCoroutine(KordReadyMove(true, 2f));
		StartCoroutine(KordReadyFire(true, 2f));
		StartCoroutine(EliReadyFire(true, 2.5f));
		StartCoroutine(Mission(6, true, 2.6f));
		Part_4.KordHelthStart = _kordController.Model.Health;
		Part_4.EliHealthCurent = _eliController.Model.Health;
		Part_3.BtnSlugArmor.enabled = true;
		Part_3.BtnSlugRun.enabled = true;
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
	private bool death;

	/// <summary>
	/// Heal lesson inside Part_4: text 7, the add-health quest at 2 s and the medicine button at
	/// 2.1 s.
	/// </summary>
	IEnumerator Part_0_4_fix(float weit)
	{
		yield return new WaitForSeconds(weit);

		StartCoroutine(ShowTextHint("icon_kord", Text[7].GetComponent<TextMesh>().text, 1f));
		StartCoroutine(HideTextHint(2f));

		StartCoroutine(Mission(2, true, 2f));
		StartCoroutine(Part_0_4_fix_0(2.1f));
	}
	IEnumerator Part_0_4_fix_0(float weit)
	{
		yield return new WaitForSeconds(weit);
		Part_1.BtnMedicine.enabled = true;
		Part_1.BtnMedicine.enabled = true;
	}

	private bool finish;

	/// <summary>
	/// Skips without asking: stops every coroutine, fades, and finishes through Skip_Part_0_4_2 0.5
	/// s later.
	/// </summary>
	public void SkipTutorOld()
	{
		InputManager.Instance.DisableInputEvents(this.GetType());
		InputEnable = false;
		UICamera.GetComponent<Camera>().enabled = false;
		HUDPanel.SetActive(false);

		StopAllCoroutines();

		gameController.PlayCutScene(true);
		CutSceneUse = true;

		_cameraFade.StartFade(new Color(0, 0, 0, 0), 1, 0.5f, 1f);
		StartCoroutine(Skip_Part_0_4_2(0.5f));
	}

	/// <summary>
	/// Does nothing while the UI camera is off, for example during dialogue. It freezes time and
	/// sends the popup's Yes and No buttons to this object by message name. The Normal animator
	/// mode stops Eli's animation while time is zero.
	/// </summary>
	public void SkipTutor()
	{
		if (UICamera.GetComponent<Camera>().enabled == false) return;
		Time.timeScale = 0;
		PopupConfirmShow = true;
		PopupConfirm.SetActive(true);

		btnYes.targetObject = gameObject;
		btnYes.messageName = "Yes";
		btnNo.targetObject = gameObject;
		btnNo.messageName = "No";

		PopupConfirmText.text = MonoSingleton<Localization>.Instance["defeat_skip_desc"];

		_eliController.Animator.updateMode = AnimatorUpdateMode.Normal;

		Help.HideLayer();

		gameController.PlayCutScene(true);
		CutSceneUse = true;

		Time.timeScale = 0;
	}
	/// <summary>
	/// Stores completion and skips the mission, leaving time frozen.
	/// </summary>
	public void Yes()
	{
		PlayerPrefs.SetInt(typeof(ScorchedSparksTutorial_1_1).Name, 1);

		InputManager.Instance.EnableInputEvents(this.GetType());
		InputEnable = true;

		gameController.PlayCutScene(false);
		CutSceneUse = false;

		RisePlayCutSceneEvent(false);

		Time.timeScale = 0;

		gameController.SkipMission();
		InputManager.Instance.SkipTutorEvent -= SkipTutor;
	}
	/// <summary>
	/// Gives the popup buttons back their own target and messages, restores time and help, and puts
	/// Eli's animator back on unscaled time.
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
		StartCoroutine(ShowLayerHelp());
		_eliController.Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		Time.timeScale = 1;
	}
	IEnumerator ShowLayerHelp()
	{
		yield return new WaitForSeconds(0.7f);
		Help.ShowLayer();
	}

	/// <summary>
	/// Pipe1, Pipe2, Bomb1 and Bomb2 point the on-screen hand at one target each.
	/// </summary>
	public void Pipe1()
	{
		ScreenHand.SwitchTarget(pipe_1);
	}

	public void Pipe2()
	{
		ScreenHand.SwitchTarget(pipe_2);
	}

	public void Bomb1()
	{
		ScreenHand.SwitchTarget(bomb_1);
	}

	public void Bomb2()
	{
		ScreenHand.SwitchTarget(bomb_2);
	}

	/// <summary>
	/// Completes the tutorial in the same way as Yes, but without freezing time.
	/// </summary>
	IEnumerator Skip_Part_0_4_2(float weit)
	{
		yield return new WaitForSeconds(weit);

		InputManager.Instance.EnableInputEvents(this.GetType());
		InputEnable = true;


		PlayerPrefs.SetInt(typeof(ScorchedSparksTutorial_1_1).Name, 1);
		gameController.PlayCutScene(false);
		CutSceneUse = false;
		RisePlayCutSceneEvent(false);
		InputManager.Instance.SkipTutorEvent -= SkipTutor;
		gameController.SkipMission();
	}

	/// <summary>
	/// Freezes combat, plays AdditionalText[10] at 4.5 s, hides it and fades at 5.5 s, and resets
	/// the scene at 7.5 s.
	/// </summary>
	IEnumerator Part_RestartFight()
	{
		yield return new WaitForSeconds(0);
		StartCoroutine(DisableInput(0f));
		StartCoroutine(KordReadyMove(false, 0));
		StartCoroutine(KordReadyFire(false, 0));
		StartCoroutine(EliReadyFire(false, 0));
		StartCoroutine(ShowTextHint("icon_kord", AdditionalText[10].text, 4.5f));
		StartCoroutine(HideTextHintFade(5.5f));
		StartCoroutine(Fade_Maincamera(5.5f));
		StartCoroutine(Part_RestartFight_Scene(7.5f));
	}
	/// <summary>
	/// Passes the health values saved by Part_0_4 to AddHealth and clears Part_4.close so the fight
	/// opens again. Because death is still true, that opening waits 2 s. Eli's model is turned
	/// toward Kord.
	/// </summary>
	IEnumerator Part_RestartFight_Scene(float weit)
	{
		yield return new WaitForSeconds(weit);

		_eliController.Model.AddHealth(Part_4.EliHealthCurent, false);
		_kordController.Model.AddHealth(Part_4.KordHelthStart, false);

		Part_4.close = false;

		

		Eli_models.transform.forward = Vector3.Lerp(Eli_models.transform.forward, -(Eli_models.transform.position - Kord.transform.position), Time.deltaTime * 80f);
		onlyB.y = Eli_models.transform.eulerAngles.y;
		Eli_models.transform.eulerAngles = onlyB;
		_cutScenePart = CutScenePart.Part_4;

	}

	/// <summary>
	/// Fight-stage state: health snapshots for the restart, the loss threshold, and Part_0_4_fix,
	/// which marks the heal lesson as done.
	/// </summary>
	[System.Serializable]
	public class _part_4
	{
		[HideInInspector] public bool close;

		public float KordHelthStart;
		public float EliHealthCurent;
		[HideInInspector] public bool QuestFight;
		[HideInInspector] public bool QuestGoBattle;
		[HideInInspector] public bool Part_0_4_fix;
		public float MinEliHeath = 200;
	}
	public _part_4 Part_4;

}

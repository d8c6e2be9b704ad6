/*
 * Runs a scripted multiplayer tutorial as a step machine over CutScenePart. Each frame, Update
 * checks the current step. It starts that step's coroutine once through a per-step latch, then
 * moves on when a distance, health or objective condition is met. Coroutines chain timed actions:
 * dialogue and film screens, help prompts, touch controls and character placement. They also set
 * part_N flags, which let Fade stop every running coroutine and give the camera and HUD back.
 * FixedUpdate drives the slug and boost prompts, fed by button and objective events. The sequence
 * ends in _part_End, which saves the tutorial as done, restores input and HUD, reports the finish
 * and deactivates this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using CytaVan.Core;
using CytaVan.UI.Camera;
using CytaVan.Core.Input;

using Mivezo.App;
using Mivezo.UI.Game;
using Mivezo.Game.Graph;
using Mivezo.Game.Units;
using Mivezo.Scene;
using Mivezo.Game.UI.HUD;
using Mivezo.Game.Units.Ally;
using Mivezo.Game.Units.Ally.Assistant;
using Mivezo.UI.Popup;
using UnityStandardAssets.Cameras;
using Mivezo.Game.Mission;
using Mivezo.Game.Units.Enemy;

using Mivezo.Domain.Shops;

/// <summary>
/// Inherits _cutSceneView, _isSkipEnable and ShowScreens from MivezoCutScene; the dialogue screen
/// and skip button used throughout come from there.
/// </summary>
public class CutScene_Multiplayer : MivezoCutScene
{
    /// <summary>
    /// Tutorial steps in play order; within this class _cutScenePart only ever moves forward one
    /// step at a time. Leaving Part_0 and Part_3, and starting the Part_5 fight, happen only
    /// through Skip and Fade.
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

    /// <summary>
    /// True while a scripted scene owns the screen, false once ShowUIAuto or _part_End hands
    /// control back.
    /// </summary>
    public bool CutSceneUse = false;
    /// <summary>
    /// Set by Skip and read once by Fade to pick the current step's skip continuation, then
    /// cleared.
    /// </summary>
    private bool _skip;
    [SerializeField]
    private CutSceneView _filmSceneView;
    [SerializeField]
    private bool InputEnable;
    /// <summary>
    /// First TutorHelpInput on this object, fetched in Start; every help prompt goes through it.
    /// </summary>
    TutorHelpInput Help;

    /// <summary>
    /// Current step; the Update branches and FixedUpdate compare against it every frame.
    /// </summary>
    public CutScenePart _cutScenePart;
    /// <summary>
    /// Latches, one per step, so Update starts each step's start coroutine only on the first frame
    /// of that step. These are separate from the lowercase part_N flags.
    /// </summary>
    private bool Part_0;
    private bool Part_1;
    private bool Part_2;
    private bool Part_3;
    private bool Part_4;
    private bool Part_5;
    private bool Part_6;
    private bool Part_7;
    [SerializeField]
    private GameController gameController;
    private InGameController inGameController;

    [Header("HUD")]
    public GameObject HUDPanel;
    /// <summary>
    /// Shown the first time the assistant's health drops below its threshold in Part 4.
    /// </summary>
    public GameObject SlugPanel;
    /// <summary>
    /// Shown only when the Part 5 fight begins.
    /// </summary>
    public GameObject BoostPanel;
    /// <summary>
    /// Found by object name in Start, so the scene needs an object called exactly MainCamera.
    /// </summary>
    GameObject MainCamera;
    GameObject UICamera;
    private CameraFade _cameraFade;
    public GameObject _fade;
    /// <summary>
    /// Camera follow rig; disabled while a scene owns the camera. Fade checks its enabled state to
    /// decide whether to fade.
    /// </summary>
    private AutoCam _cameraAutoCam;
    private ProtectCameraFromWallClip _cameraWallClip;


    /// <summary>
    /// Found in Start; moved, healed and given attack commands by the steps.
    /// </summary>
    private EliController _eliController;
    private TwistController _twistController;
    private NachoController _nachoController;

    [Header("Finish")]
    public GameObject finish;

    #region START PART 0
    [Header("START PART 0")]
    RotationSide side = RotationSide.none;
    /// <summary>
    /// Localization keys for the three dialogue lines, used as text[0], text[1] and text[2].
    /// </summary>
    public string[] text;
    /// <summary>
    /// Set when a step's scripted scene starts; Fade checks them to know which step to clean up,
    /// then clears them.
    /// </summary>
    private bool part_0, part_1, part_2, part_3, part_4, part_5, part_6;
    private enum RotationSide
    {
        none, left, right
    }
    [Space]

    [Tooltip("The same color as GameScene and CutScene_1 blue > red")]
    public Color Fog_Level_1;
    [Tooltip("The same color as GameScene and CutScene_1 blue > red")]
    public Color Fog_Level_2;
    [Tooltip("The same color as GameScene and CutScene_1 blue > red")]
    public Color Fog_Level_3;
    /// <summary>
    /// Level mesh currently active (1 to 3); lets Update call ReplaceScene only once per level.
    /// </summary>
    private byte indexMesh;
    public GameObject Mesh_Level_1;
    public GameObject Mesh_Level_2;
    public GameObject Mesh_Level_3;
    [Tooltip("DON'T CHANGE. Name must be Platform. The game mesh will change when the platform has reached a certain height. (1 from 3)")]
    public float ActiveHeight_level_2;
    [Tooltip("DON'T CHANGE. Name must be Platform. The game mesh will change when the platform has reached a certain height. (2 from 3)")]
    public float ActiveHeight_level_3;

    [Header("StartPart0")]
    public GameObject FanceBlok;

    [Header("UI")]
    public GameObject EasyTouchControlsCanvas;
    public GameObject EasyTouchControlsButton_Back;
    public GameObject[] EasyTouchControlsMove;
    public GameObject EasyTouchControlsMoveDummy;
    public GameObject[] EasyTouchControlsRotation;
    public GameObject[] Crosshair;

    [Header("Target")]
    public OffScreenTarget OffScreenTarget;
    public OnScreenTarget OnScreenTarget;
    public OnScreenTargetCanvas OnScreenCanvasTarget;

    [Header("START PART 0")]
    public GameObject Elevator_Platform;
    /// <summary>
    /// Platform speed in units per second toward the world origin.
    /// </summary>
    public float Elevator_Speed;
    public Transform Elevator_KordPoint;
    public Transform Elevator_EliPoint;
    public Transform Elevator_KordEndPoint;
    public Transform Elevator_EliEndPoint;
    public Transform Elevator_CameraPoint;
    public GameObject Part_0_Gate_1;
    public AnimationClip Part_0_OpenGate;
    #endregion



    #region PART 1
    [Header("PART 1")]
    public Transform Part_1_KordWeitPoint;
    public float Part_1_KordSpeed = 5f;
    #endregion



    #region PART 2
    [Header("PART 2")]
    public Transform Part_2_KordWeitPoint;
    public float Part_2_KordSpeed = 5f;
    #endregion



    #region PART 3
    [Header("PART 3")]
    public Transform Part_3_StartRunPoint;
    public Transform Part_3_CameraPoint;
    #endregion



    #region PART 4
    [Header("PART 4")]
    public List<Transform> Part_4_RandomPoints = new List<Transform>();
    private Transform Part_4_curPoints;
    public float Part_4_KordSpeed = 5f;
    /// <summary>
    /// Becomes true 3 seconds into Part 4 and gates both relocation and swipe prompts.
    /// </summary>
    private bool Part_4_KordGo;
    /// <summary>
    /// Turns on the slug phase once the assistant has lost more than 1/40 of its recorded health;
    /// never turned off.
    /// </summary>
    private bool Part_4_KordMoreDamage;

    /// <summary>
    /// Health readings captured when Part 4 starts; oldHeatlh is refreshed on each relocation.
    /// </summary>
    private float oldHeatlh;
    private float maxHeatlh;
    #endregion



    #region PART 5
    [Header("PART 5")]
    public GameObject AssistHUD;
    public GameObject EnemyHUD;
    public float Part_5_KordSpeed = 5f;
    /// <summary>
    /// Set when the Part 5 fight begins; drives clone spawning, Eli's healing and the boost prompt.
    /// </summary>
    private bool Part_5_StartFight;
    /// <summary>
    /// While true in Part 5, Update pins the assistant to Part_3_StartRunPoint every frame.
    /// </summary>
    private bool FixKord;

    public GameObject TwistBoss;
    public GameObject TwistClone;
    public GameObject TwistFXSpawn;
    public Transform TwistRandomPointRoot;
    /// <summary>
    /// When false, _InstantiateFx spawns nothing and releases the spawn lock.
    /// </summary>
    public bool TwistCloneUse;
    /// <summary>
    /// Maximum number of live clones at once.
    /// </summary>
    public int TwistCount;
    private int _randomPoint;
    /// <summary>
    /// Live clones, held as their MobController child objects. Destroyed ones read as null, are
    /// removed and are counted in finishCount.
    /// </summary>
    public List<GameObject> TwistCloneArray = new List<GameObject>();
    public Transform[] clonePoint;
    private GameObject clone;
    private Transform cloneRotation;
    private Vector3 Rotation;
    private GameObject cloneFx;

    /// <summary>
    /// Layers the spawn sphere cast must hit for a clone to spawn.
    /// </summary>
    public LayerMask ScanLayer;

    private AssistantController _assistantController;
    [Header("PART 6")]
    public ObjectiveTarget TakeSlugObjective;
    #endregion


    [SerializeField]
    private SlugButtonView _ButtonTemp0;
    [SerializeField]
    private GameObject _ButtonTemp0_cd;
    [SerializeField]
    private SlugButtonView _ButtonTemp1;
    [SerializeField]
    private GameObject _ButtonTemp1_cd;
    [SerializeField]
    private SlugButtonView _ButtonTemp2;
    [SerializeField]
    private GameObject _ButtonTemp2_cd;
    /// <summary>
    /// True while the "selectslug" prompt is scheduled or shown, so FixedUpdate swaps prompts only
    /// on a change.
    /// </summary>
    private bool getsgug;
    /// <summary>
    /// True between a slug button's use event and its end event.
    /// </summary>
    private bool selectsgug;
    private bool fireReagy;
    /// <summary>
    /// Set when TakeSlugObjective completes; together with Part_4_KordMoreDamage it moves the
    /// tutorial to Part 5.
    /// </summary>
    private bool fireSlug;
    private float timer1, timer2;

    /// <summary>
    /// True while the "useboost" prompt is shown.
    /// </summary>
    private bool needUseBoost;
    /// <summary>
    /// True while all three slug buttons show their cooldown objects.
    /// </summary>
    private bool cd;

    public PopupConfirmView _popup;

    #region Unity

    /// <summary>
    /// Puts the scene into cut-scene mode, hides the HUD and all touch controls, and fades in from
    /// opaque black. It selects level 1 mesh and fog, and wires the skip button to this object's
    /// Skip method by message name. Start runs after OnEnable, so the objects OnEnable subscribes
    /// to must be assigned in the inspector.
    /// </summary>
    private void Start()
    {
        gameController.PlayCutScene(true);
        CutSceneUse = true;

        DonDestroyMonoSingleton<InputManager>.Instance
            .DisableInputEvents(this.GetType());

        // Throws if this object has no TutorHelpInput component.
        Help = GetComponents<TutorHelpInput>()[0];

        MainCamera = GameObject.Find("MainCamera");
        UICamera = GameObject.Find("UICamera");
        _assistantController = FindObjectOfType<AssistantController>();
        inGameController = FindObjectOfType<InGameController>();

        _assistantController.enabled = false;

        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        SlugPanel.SetActive(false);
        BoostPanel.SetActive(false);

        _eliController = FindObjectOfType<EliController>();

        _cutSceneView.SkipButton.targetObject = this.gameObject;
        _cutSceneView.SkipButton.messageName = "Skip";
        _cutSceneView.SkipButton.gameObject.SetActive(false);
        _skip = false;

        _cameraFade = MainCamera.GetComponent<CameraFade>();
        // AutoCam and ProtectCameraFromWallClip are looked up three parents above MainCamera, so
        // changing the rig's depth breaks both lookups.
        _cameraAutoCam = MainCamera.transform.parent.parent.parent.GetComponent<AutoCam>();
        _cameraWallClip = MainCamera.transform.parent.parent.parent.GetComponent<ProtectCameraFromWallClip>();

        for (int i = 0; i < EasyTouchControlsMove.Length; i++)
        {
            EasyTouchControlsMove[i].SetActive(false);
        }
        for (int i = 0; i < EasyTouchControlsRotation.Length; i++)
        {
            EasyTouchControlsRotation[i].SetActive(false);
        }
        for (int i = 0; i < Crosshair.Length; i++)
        {
            Crosshair[i].SetActive(false);
        }

        EasyTouchControlsButton_Back.SetActive(false);

        _cameraFade.StartFade(new Color(0, 0, 0, 1), 1f, 0.1f, 2f);

        ReplaceScene(1);

        FanceBlok.SetActive(false);

        // AfterStart repeats the input disable after a short delay.
        StartCoroutine(AfterStart(0.1f));
    }

    #region Alert

    /// <summary>
    /// Pauses the game behind a confirm popup. Confirming saves the tutorial as done, restores time
    /// and loads the previous scene through MultiplayerSceneController. Declining reaches No, which
    /// restores time.
    /// </summary>
    public void SkipTutor()
    {
        _popup.Show("defeat_skip_desc",
                    () =>
                    {
                        PlayerPrefs.SetInt("Tutor_Multiplayer", 1);
                        Time.timeScale = 1f;
                        SceneLoader.LoadFromPrev<MultiplayerSceneController>(true);
                    },
                    null,
                    true,
                    true);

        // Set after Show so the popup appears first. Coroutines waiting on WaitForSeconds use
        // scaled time, so the scripted timeline halts until the popup is closed.
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Decline handler; the action argument is ignored.
    /// </summary>
    private void No(Action action)
    {
        Time.timeScale = 1f;
    }

    /// <summary>
    /// OnDisable removes each subscription made here. _part_End deactivates this object, which also
    /// triggers that removal.
    /// </summary>
    private void OnEnable()
    {
        _ButtonTemp0.OnUseEvent += SelectSlug;
        _ButtonTemp0.OnEndEvent += FireSlug;

        _ButtonTemp1.OnUseEvent += SelectSlug;
        _ButtonTemp1.OnEndEvent += FireSlug;

        _ButtonTemp2.OnUseEvent += SelectSlug;
        _ButtonTemp2.OnEndEvent += FireSlug;

        _popup.OnDeclineEvent += No;

        TakeSlugObjective.OnObjectiveCompleteEvent += ObjectiveComplete;

        InputManager.Instance.BackBtnEvent += SkipTutor;
    }

    private void OnDisable()
    {
        _ButtonTemp0.OnUseEvent -= SelectSlug;
        _ButtonTemp0.OnEndEvent -= FireSlug;

        _ButtonTemp1.OnUseEvent -= SelectSlug;
        _ButtonTemp1.OnEndEvent -= FireSlug;

        _ButtonTemp2.OnUseEvent -= SelectSlug;
        _ButtonTemp2.OnEndEvent -= FireSlug;

        _popup.OnDeclineEvent -= No;

        TakeSlugObjective.OnObjectiveCompleteEvent -= ObjectiveComplete;

        InputManager.Instance.BackBtnEvent -= SkipTutor;
    }
    #endregion

    /// <summary>
    /// The slug buttons report use and end; FixedUpdate reads the resulting flag to pick between
    /// "selectslug" and "aim".
    /// </summary>
    void SelectSlug()
    {
        selectsgug = true;
    }
    void FireSlug()
    {
        selectsgug = false;
    }

    void ObjectiveComplete()
    {
        fireSlug = true;
    }

    void FixedUpdate()
    {
        // Deactivating finish first makes this fire only once per activation.
        if (finish.activeSelf)
        {
            finish.SetActive(false);
            StartCoroutine(_part_End(0.5f));
        }
        
        if (_cutScenePart == CutScenePart.Part_4)
        {
            timer1 += Time.deltaTime;

            if (Part_4_KordMoreDamage == true)
            {
                // cd is true only when all three buttons are cooling down; then FixedUpdate treats
                // it like a selected slug and keeps "aim" showing.
                if (_ButtonTemp0_cd.activeSelf && _ButtonTemp1_cd.activeSelf && _ButtonTemp2_cd.activeSelf)
                {
                    cd = true;
                }
                else if (cd)
                {
                    cd = false;
                }

                if (!fireSlug)
                {
                    // With no slug fired, none selected and not all cooling down, "selectslug" is
                    // scheduled after 1.5 s and "aim" is hidden. Selecting a slug, all buttons
                    // cooling down or the objective completing swaps back to "aim".
                    if (!selectsgug && !cd)
                    {
                        if (!getsgug)
                        {
                            getsgug = true;
                            StartCoroutine(SetActiveHelpTrue("selectslug", null, Vector3.zero, 1.5f));
                            Help.DisableHelp("aim");
                        }
                    }
                    else
                    {
                        if (getsgug)
                        {
                            getsgug = false;
                            Help.DisableHelp("selectslug");
                            Help.ShowHelp("aim", null, Vector3.zero);
                        }
                    }
                }
                else
                {
                    if (getsgug)
                    {
                        getsgug = false;
                        Help.DisableHelp("selectslug");
                        Help.ShowHelp("aim", null, Vector3.zero);
                    }
                }

                timer1 = 0f;

            }
        }

        // The boost prompt needs 20 s of fight time first. Inside FixedUpdate, Time.deltaTime
        // returns the fixed step, so timer2 counts physics time.
        if (_cutScenePart == CutScenePart.Part_5 && Part_5_StartFight)
        {
            timer2 += Time.deltaTime;
            if (timer2 > 20f)
            {
                // Example: MaxHealth 1000, Health 300, so 300 < 400 (40%). If the shop holds a CW
                // consumable with Count above 0, "useboost" is shown and FixedUpdate returns for
                // this tick.
                if (!needUseBoost && _eliController.Model.Health < _eliController.Model.MaxHealth * .4f)
                {
                    items = AppController.Instance.Model.ShopModel.Consumables;
                    foreach (var item in items)
                    {
                        if (item.Type == ConsumableType.CW && item.Count > 0)
                        {
                            needUseBoost = true;
                            Help.ShowHelp("useboost", null, Vector3.zero);
                            return;
                        }
                    }
                }
                // Once health climbs back above 40%, the prompt hides and timer2 restarts, so
                // another 20 s must pass before it can show again.
                if (needUseBoost && _eliController.Model.Health > _eliController.Model.MaxHealth * .4f)
                {
                    needUseBoost = false;
                    Help.DisableHelp("useboost");
                    timer2 = 0;               
                }
            }
        }
    }

    /// <summary>
    /// Refilled from the shop model on each low-health check.
    /// </summary>
    private List<ConsumableItem> items = new List<ConsumableItem>();

    #region Start and stop

    /// <summary>
    /// Called at startup. Prepares the necessary components for the game.
    /// </summary>
    private IEnumerator AfterStart(float t)
    {
        // Repeats the input disable from Start, then hides the fade overlay and both HUDs and
        // shows the off-screen target marker.
        yield return new WaitForSeconds(t);
        DonDestroyMonoSingleton<InputManager>.Instance
            .DisableInputEvents(this.GetType());

        _fade.SetActive(false);
        AssistHUD.SetActive(false);
        EnemyHUD.SetActive(false);
        OffScreenTarget.gameObject.SetActive(true);
    }

    /// <summary>
    /// Public so the skip button's message can reach it. Sets _skip so Fade also runs the current
    /// step's skip continuation, which is how Part 0, Part 3 and the Part 5 scene move on.
    /// </summary>
    public void Skip()
    {
        _skip = true;
        Help.DisableHelp("skip");
        Fade();
    }

    public void Fade()
    {
        // Hides both dialogue and film screens whichever one is showing.
        _cutSceneView.ShowScreens(false);
        _filmSceneView.ShowScreens(false);

        // A fade runs only while the camera rig is disabled, that is during a scripted camera
        // shot.
        if (!_cameraAutoCam.enabled)
        {
            _cameraFade.StartFade(new Color(0, 0, 0, 0), 1f, 0.5f, 2f);
        }

        _cutSceneView.SkipButton.gameObject.SetActive(false);
        // Clearing this stops a pending HideTextHint_0 or HideFilmHint_0 from calling Fade again.
        _isSkipEnable = false;

        // For each armed step: stops every coroutine on this behaviour, dropping pending hints,
        // prompts and spawns. It releases the clone spawn lock so a stopped spawn cannot leave it
        // stuck, restores camera and HUD through _part_default and, when reached through Skip,
        // runs the step's continuation. part_6 ends the tutorial instead.
        if (part_0) { StopAllCoroutines(); cloneInstantiate = false; StartCoroutine(_part_default(0.5f, 1.5f)); if (_skip) { StartCoroutine(_part_0_skip(0.5f)); _skip = false; } part_0 = false; }
        if (part_1) { StopAllCoroutines(); cloneInstantiate = false; StartCoroutine(_part_default(0.5f, 1.5f)); if (_skip) { _skip = false; } part_1 = false; }
        if (part_2) { StopAllCoroutines(); cloneInstantiate = false; StartCoroutine(_part_default(0.5f, 1.5f)); if (_skip) { _skip = false; } part_2 = false; }
        if (part_3) { StopAllCoroutines(); cloneInstantiate = false; StartCoroutine(_part_default(0.5f, 1.5f)); if (_skip) { StartCoroutine(_part_3_skip(0.5f)); _skip = false; } part_3 = false; }
        if (part_5) { StopAllCoroutines(); cloneInstantiate = false; StartCoroutine(_part_default(0.5f, 1.5f)); if (_skip) { StartCoroutine(_part_5_skip(0.5f)); _skip = false; } part_5 = false; }
        if (part_6) { StopAllCoroutines(); cloneInstantiate = false; StartCoroutine(_part_End(1.5f)); if (_skip) { _skip = false; } part_6 = false; }
    }
    #endregion


    #region Utility

    /// <summary>
    /// Shows a dialogue line after delay t. Argument d is an auto-hide delay (0 keeps it up until
    /// Skip), and s is the delay before the skip button appears. Every call here passes d = 0, so
    /// dialogue waits for Skip.
    /// </summary>
    private IEnumerator TextHint(float t, float d, float s, string icon, string key)
    {
        // The skip button never appears after the auto-hide. Example: d = 5, s = 2 makes s 5.
        if (d > s)
        {
            s = d;
            Debug.Log("TimeCUT");
        }
        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _cutSceneView.ShowScreens(true);
        _cutSceneView.SpeakerIcon = icon;
        _cutSceneView.DialogueText = Localization.Instance[key];
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(this.GetType());
        InputEnable = false;
        _isSkipEnable = true;
        if (d != 0)
        { StartCoroutine(HideTextHint_0(d)); }

        // The "skip" help arrives 1.25 s after the skip button.
        StartCoroutine(SetActiveHelpTrue("skip", null, Vector3.zero, s + 1.25f));
        yield return new WaitForSeconds(s);
        _cutSceneView.SkipButton.gameObject.SetActive(true);
    }
    /// <summary>
    /// Acts only if a hint is still up, then always snaps the camera back to its rig origin.
    /// </summary>
    private IEnumerator HideTextHint_0(float a)
    {
        yield return new WaitForSeconds(a);
        if (_isSkipEnable)
        {
            ShowScreens(false);
            _isSkipEnable = false;
            _cutSceneView.SkipButton.gameObject.SetActive(false);
            Fade();

        }
        MainCamera.transform.localEulerAngles = Vector3.zero;
        MainCamera.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// Same timeline as TextHint but with the film screen and no speaker or text.
    /// </summary>
    private IEnumerator FilmHint(float t, float d, float s)
    {
        if (d > s)
        {
            s = d;
            Debug.Log("TimeCUT");
        }
        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _filmSceneView.ShowScreens(true);
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(this.GetType());
        InputEnable = false;
        _isSkipEnable = true;
        if (d != 0)
        { StartCoroutine(HideTextHint_0(d)); }
        yield return new WaitForSeconds(s);

        _cutSceneView.SkipButton.gameObject.SetActive(true);
    }
    /// <summary>
    /// Called from _part_0_skip after Fade has already cleared _isSkipEnable. On that path only the
    /// camera reset runs.
    /// </summary>
    private IEnumerator HideFilmHint_0(float a)
    {
        yield return new WaitForSeconds(a);
        if (_isSkipEnable)
        {
            _filmSceneView.ShowScreens(false);
            _isSkipEnable = false;
            _cutSceneView.SkipButton.gameObject.SetActive(false);
            Fade();
        }
        MainCamera.transform.localEulerAngles = Vector3.zero;
        MainCamera.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Delayed help show and hide; Fade's StopAllCoroutines cancels any that are still waiting.
    /// </summary>
    private IEnumerator SetActiveHelpTrue(string helpkey, Transform point, Vector3 offset, float weit)
    {
        yield return new WaitForSeconds(weit);

        Help.ShowHelp(helpkey, point, offset);
    }
    private IEnumerator SetActiveHelpFalse(string helpkey, float weit)
    {
        yield return new WaitForSeconds(weit);
        Help.DisableHelp(helpkey);
    }

    /// <summary>
    /// Hands control back after the delay: leaves cut-scene mode and shows the HUD and UI camera.
    /// </summary>
    private IEnumerator ShowUIAuto(float weit)
    {
        yield return new WaitForSeconds(weit);
        gameController.PlayCutScene(false);
        CutSceneUse = false;
        HUDPanel.SetActive(true);
        UICamera.GetComponent<Camera>().enabled = true;
    }

    /// <summary>
    /// The clip speed is changed only when speed differs from 1; name must match a clip on the
    /// object's Animation component.
    /// </summary>
    private IEnumerator AnimationPlay(GameObject obj, float speed = 1f, string name = null, float weit = 0)
    {
        yield return new WaitForSeconds(weit);
        if (speed != 1)
        {
            obj.GetComponent<Animation>()[name].speed = speed;
        }
        obj.GetComponent<Animation>().Play(name);
    }
    #endregion

    /// <summary>
    /// Twist controllers move by placing MoveTarget and calling OnMove; other enemies use MoveTo.
    /// </summary>
    private IEnumerator MoveTargetEnemy(EnemyController indexController, float speed, Vector3 target, float weit = 0)
    {
        yield return new WaitForSeconds(weit);
        if (indexController is TwistController)
        {
            indexController.MoveTarget.position = target;
            indexController.OnMove(speed);
        }
        else
        {
            indexController.MoveTo(target, speed);
        }
    }

    /// <summary>
    /// Delayed activation helpers; a 0 delay still defers the change past the current frame.
    /// </summary>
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
    /// Toggles every control in the group at once after the delay.
    /// </summary>
    private IEnumerator SetActiveMove(bool state, float weit)
    {
        yield return new WaitForSeconds(weit);
        for (int i = 0; i < EasyTouchControlsMove.Length; i++)
        {
            EasyTouchControlsMove[i].SetActive(state);
        }
    }
    private IEnumerator SetActiveRotation(bool state, float weit)
    {
        yield return new WaitForSeconds(weit);
        for (int i = 0; i < EasyTouchControlsRotation.Length; i++)
        {
            EasyTouchControlsRotation[i].SetActive(state);
        }
    }
    private IEnumerator SetActiveCrosshair(bool state, float weit)
    {
        yield return new WaitForSeconds(weit);
        for (int i = 0; i < Crosshair.Length; i++)
        {
            Crosshair[i].SetActive(state);
        }
    }
    #endregion

    #region Main

    #region start

    /// <summary>
    /// START PART 0
    /// </summary>
    IEnumerator _part_0_start(float t)
    {
        // Disabling the rig lets Update pin the camera to Elevator_CameraPoint during the ride.
        // The wide 70 field of view is set back to 45 in _part_0_skip.
        _cameraAutoCam.enabled = false;
        _cameraWallClip.enabled = false;

        MainCamera.GetComponent<Camera>().fieldOfView = 70f;
        yield return new WaitForSeconds(t);

        StartCoroutine(FilmHint(0f, 0f, 3f));
        StartCoroutine(_part_0_start_0(5f));
        // Armed only after the delay, so a Fade before that point does not clean up Part 0.
        part_0 = true;
    }
    IEnumerator _part_0_start_0(float t)
    {
        // Timeline from here: film screen again, dialogue text[0] 10 s later with its skip button
        // 1 s after that, and a second "skip" help at 15 s.
        yield return new WaitForSeconds(t);
        StartCoroutine(FilmHint(0f, 0f, 3f));
        StartCoroutine(TextHint(10f, 0f, 1f, "icon_kord", text[0]));
        StartCoroutine(SetActiveHelpTrue("skip", null, Vector3.zero, 15f));
    }
    IEnumerator _part_0_skip(float t)
    {
        // Jumps the elevator to its end: platform at the origin, gate opening at half speed,
        // characters at their end points and the assistant enabled. It resets the camera and loads
        // level 3.
        yield return new WaitForSeconds(t);
        Elevator_Platform.transform.position = Vector3.zero;
        StartCoroutine(AnimationPlay(Part_0_Gate_1, 0.5f, Part_0_OpenGate.name, 0f));
        _assistantController.transform.position = Elevator_KordEndPoint.position;
        _assistantController.transform.rotation = Elevator_KordEndPoint.rotation;
        _assistantController.enabled = true;
        _eliController.transform.position = Elevator_EliEndPoint.position;
        _eliController.transform.rotation = Elevator_EliEndPoint.rotation;
        StartCoroutine(SetActiveHelpFalse("skip", 0f));
        StartCoroutine(HideFilmHint_0(0f));
        ReplaceScene(3);
        MainCamera.GetComponent<Camera>().fieldOfView = 45f;
        // Set last, so on the next frame Update no longer pins the characters to the elevator
        // points.
        _cutScenePart = CutScenePart.Part_1;
    }

    /// <summary>
    /// PART 1
    /// </summary>
    IEnumerator _part_1_start(float t)
    {
        // The assistant walks ahead to the Part 1 waypoint; movement controls appear after 0.4 s,
        // with the move prompts.
        yield return new WaitForSeconds(t);
        _assistantController.MoveTarget.position = Part_1_KordWeitPoint.position;
        _assistantController.OnMove(Part_1_KordSpeed);
        StartCoroutine(SetActiveMove(true, 0.4f));
        StartCoroutine(SetActiveHelpTrue("move", null, Vector3.zero, 0f));
        StartCoroutine(SetActiveHelpTrue("movehand", null, Vector3.zero, 0.1f));
    }

    /// <summary>
    /// PART 2
    /// </summary>
    IEnumerator _part_2_start(float t)
    {
        // The assistant walks on to the Part 2 waypoint.
        yield return new WaitForSeconds(t);
        _assistantController.MoveTarget.position = Part_2_KordWeitPoint.position;
        _assistantController.OnMove(Part_2_KordSpeed);
        Help.DelHelp("movehand");
    }

    /// <summary>
    /// PART 3
    /// </summary>
    IEnumerator _part_3_start(float t)
    {
        // Locks the player into a scene: input and camera rig off, HUD hidden, dialogue text[1]
        // after 3 s. The Part 3 branch of Update does nothing else, so Part 4 begins only through
        // Skip and _part_3_skip.
        Help.DelHelp("move");
        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(this.GetType());
        _cameraAutoCam.enabled = false;
        _cameraWallClip.enabled = false;
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _cameraFade.StartFade(new Color(0, 0, 0, 0), 1f, 0.5f, 2f);

        StartCoroutine(TextHint(3f, 0f, 2f, "icon_kord", text[1]));

        _eliController.OnMoveEnd();
        StartCoroutine(_part_3_temp(.5f));
        part_3 = true;
    }
    IEnumerator _part_3_temp(float t)
    {
        // Stages the shot: assistant at the run point, Eli at the Part 2 waypoint, camera at
        // Part_3_CameraPoint.
        yield return new WaitForSeconds(t);
        _assistantController.MoveTarget.position = Part_3_StartRunPoint.position;
        _assistantController.transform.position = Part_3_StartRunPoint.position;
        _assistantController.transform.rotation = Part_3_StartRunPoint.rotation;
        _eliController.transform.position = Part_2_KordWeitPoint.position;
        _eliController.transform.rotation = Part_2_KordWeitPoint.rotation;
        MainCamera.transform.position = Part_3_CameraPoint.position;
        MainCamera.transform.rotation = Part_3_CameraPoint.rotation;
    }
    IEnumerator _part_3_skip(float t)
    {
        yield return new WaitForSeconds(t);

        // Re-places the assistant at the run point, since _part_3_temp may have been stopped, then
        // starts Part 4.
        _assistantController.MoveTarget.position = Part_3_StartRunPoint.position;
        _assistantController.transform.position = Part_3_StartRunPoint.position;
        _assistantController.transform.rotation = Part_3_StartRunPoint.rotation;
        _cutScenePart = CutScenePart.Part_4;
    }

    /// <summary>
    /// PART 4
    /// </summary>
    /// 
    Transform newpoint
    {
        // Each read draws a fresh random point. It makes up to 80 tries for one more than 3 units
        // behind Eli along Eli's facing. Example: Eli at the origin facing +z and a point at z =
        // -5 give a dot of 5 > 3, so it is accepted. If no try passes, the last draw is returned.
        get
        {
            int i;
            i = UnityEngine.Random.Range(0, Part_4_RandomPoints.Count);
            int temp = 80;
            while (temp > 0)
            {
                i = UnityEngine.Random.Range(0, Part_4_RandomPoints.Count);
                Vector3 relDist = _eliController.Transform.position - Part_4_RandomPoints[i].transform.position;
                float reldot = Vector3.Dot(_eliController.Transform.forward, relDist);
                if (reldot > 3f)
                {
                    break;
                }
                temp--;
            }

            return Part_4_RandomPoints[i];
        }
    }
    IEnumerator _part_4_start(float t)
    {
        yield return new WaitForSeconds(t);
        // Closes the fence and swaps movement for aiming. Crosshair, rotation controls and the
        // "aim" prompt arrive over the next 3 s, then relocation starts.
        FanceBlok.SetActive(true);
        StartCoroutine(SetActiveMove(false, 0f));
        _eliController.OnMoveEnd();
        StartCoroutine(SetActiveCrosshair(true, 1.5f));
        StartCoroutine(_part_4_temp(2f));
        StartCoroutine(SetActiveRotation(true, 2.5f));
        StartCoroutine(SetActiveHelpTrue("aim", null, Vector3.zero, 3f));
        yield return new WaitForSeconds(3f);
        Part_4_KordGo = true;
    }


    IEnumerator _part_4_temp(float t)
    {
        // Records the assistant's health as the baseline before the delay. It then moves the
        // assistant to EnemyLayer and stops it attacking; _part_5_start moves it back to
        // AllyLayer.
        maxHeatlh = _assistantController.Model.Health;
        oldHeatlh = _assistantController.Model.Health;
        yield return new WaitForSeconds(t);
        _assistantController.transform.gameObject.layer = LayerMask.NameToLayer("EnemyLayer");
        _assistantController.CanAttack = false;
    }


    /// <summary>
    /// PART 5
    /// </summary>
    /// 
    IEnumerator _part_5_start(float t)
    {
        // Clears every target and marker straight away. After t it enters a scene and shows
        // dialogue text[2]. The fight itself starts only through Skip and _part_5_skip.
        _assistantController.transform.gameObject.layer = LayerMask.NameToLayer("AllyLayer");
        OnScreenTarget.SwitchTarget(null);
        OnScreenCanvasTarget.SwitchTarget(null);
        OnScreenTarget.gameObject.SetActive(false);
        OnScreenCanvasTarget.gameObject.SetActive(false);
        _eliController.AttackTarget = null;
        _assistantController.SetAttackTarget(null);
        _assistantController.PathFinder.repathRate = .5f;
        Help.DelHelp("aim");
        OffScreenTarget.SwitchTarget(null);
        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(this.GetType());
        _cameraAutoCam.enabled = false;
        _cameraWallClip.enabled = false;
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _eliController.AttackTarget = null;
        _cameraFade.StartFade(new Color(0, 0, 0, 0), 1f, 0.5f, 2f);
        StartCoroutine(_part_5_temp(0.5f));
        StartCoroutine(TextHint(2.5f, 0f, 1f, "icon_kord", text[2]));
        part_5 = true;
    }

    IEnumerator _part_5_temp(float t)
    {
        yield return new WaitForSeconds(t);
        // From here, Update holds the assistant at the run point each frame while Eli and the
        // camera are staged.
        FixKord = true;
        _eliController.transform.position = Part_2_KordWeitPoint.position;
        _eliController.transform.rotation = Part_2_KordWeitPoint.rotation;
        _eliController.OnMoveEnd();
        MainCamera.transform.position = Part_3_CameraPoint.position;
        MainCamera.transform.rotation = Part_3_CameraPoint.rotation;
    }

    IEnumerator _part_5_skip(float t)
    {
        // Moves the assistant to the Default layer and disables it. Controls return after 1.5 s
        // and the fight after 2 s.
        yield return new WaitForSeconds(t);
        _assistantController.transform.gameObject.layer = LayerMask.NameToLayer("Default");
        _assistantController.enabled = false;
        StartCoroutine(SetActiveCrosshair(true, 1.5f));
        StartCoroutine(SetActiveMove(true, 1.5f));
        StartCoroutine(SetActiveRotation(true, 1.5f));
        StartCoroutine(_part_5_temp_1(2f));
    }

    IEnumerator _part_5_temp_1(float t)
    {
        // Starts the fight: enemy HUD, on-screen markers and the boost panel.
        yield return new WaitForSeconds(t);
        EnemyHUD.SetActive(true);
        Part_5_StartFight = true;
        OnScreenTarget.gameObject.SetActive(true);
        OnScreenCanvasTarget.gameObject.SetActive(true);
        BoostPanel.SetActive(true);
    }



    /// <summary>
    /// Runs every frame during the fight.
    /// </summary>
    private void ArenaFight()
    {

        TwistRespawn();

    }

    IEnumerator _part_6_start(float t)
    {
        // Hides the markers, then ends the tutorial half a second later.
        yield return new WaitForSeconds(t);
        OnScreenTarget.gameObject.SetActive(false);
        OnScreenCanvasTarget.gameObject.SetActive(false);
        StartCoroutine(_part_End(.5f));
    }
    /// <summary>
    /// Clones destroyed so far; reaching 10 ends the fight and stops spawning.
    /// </summary>
    int finishCount;
    int s;
    private void TwistRespawn()
    {
        // Destroyed clones read as null and are removed and counted. A clone within 1 unit of Eli
        // takes 1000 damage.
        if (TwistCloneArray.Count > 0)
        {
            s = 0;
            while (s < TwistCloneArray.Count)
            {
                if (TwistCloneArray[s] == null)
                {
                    TwistCloneArray.RemoveAt(s);
                    finishCount++;
                }
                else
                {
                    if (Vector3.Distance(TwistCloneArray[s].transform.position, _eliController.Transform.position) < 1)
                    {
                        TwistCloneArray[s].GetComponent<EnemyController>().OnDamage(1000, null);
                    }
                }
                s++;
            }
        }

        // Spawns only when no spawn is in flight, fewer than 10 clones are destroyed and fewer
        // than TwistCount are alive.
        if (!cloneInstantiate && finishCount < 10)
        {
            if (TwistCloneArray.Count < TwistCount)
            {
                _randomPoint = UnityEngine.Random.Range(0, clonePoint.Length);

                bool isBehind = false;
                // isBehind is true if any spawn point is behind Eli. Example: Eli at the origin
                // facing +z and a point at z = -4 give -(4) = -4 < 0, so it is behind.
                for (var i = 0; i < clonePoint.Length; i++)
                {
                    Vector3 relDist = _eliController.Transform.position - clonePoint[i].transform.position;
                    float reldot = Vector3.Dot(_eliController.Transform.forward, relDist) * -1;
                    if (reldot < 0)
                    {
                        isBehind = true;
                    }
                }

                // When some point is behind, the random pick must also be behind. Otherwise
                // nothing spawns this frame and another pick is tried next frame.
                if (isBehind)
                {
                    Debug.DrawRay(clonePoint[_randomPoint].transform.position - Vector3.up * 50f, transform.up * 100f, Color.gray, 1);
                    // A radius 1 sphere cast starts 50 units above the point and travels up to 100
                    // units along this object's down axis. The hit point, kept in hit, becomes the
                    // spawn spot.
                    if (Physics.SphereCast(clonePoint[_randomPoint].transform.position + Vector3.up * 50f, 1f, -transform.up, out hit, 100, ScanLayer))
                    {
                        Vector3 relDist = _eliController.Transform.position - clonePoint[_randomPoint].transform.position;
                        float reldot = Vector3.Dot(_eliController.Transform.forward, relDist) * -1;
                        if (reldot < 0)
                        {
                            StartCoroutine(_InstantiateFx(0f));
                            cloneInstantiate = true;
                        }
                    }
                }
                else
                {
                    // No point is behind Eli, so any pick that finds ground is used.
                    Debug.DrawRay(clonePoint[_randomPoint].transform.position - Vector3.up * 50f, transform.up * 100f, Color.blue, 1);
                    if (Physics.SphereCast(clonePoint[_randomPoint].transform.position + Vector3.up * 50f, 1f, -transform.up, out hit, 100, ScanLayer))
                    {
                        StartCoroutine(_InstantiateFx(0f));
                        cloneInstantiate = true;
                    }
                }
            }
        }
    }

    IEnumerator _InstantiateFx(float t)
    {
        yield return new WaitForSeconds(t);
        // When TwistCloneUse is off, only the lock is released, so TwistRespawn retries on the
        // next frame.
        if (TwistCloneUse)
        {
            cloneFx = Instantiate(TwistFXSpawn, hit.point, Quaternion.identity);
            StartCoroutine(_InstantiateClone(0.333f));
        }
        else
        {
            cloneInstantiate = false;
        }
    }

    IEnumerator _InstantiateClone(float t)
    {
        yield return new WaitForSeconds(t);
        // The tracked object is the MobController child, not the spawned root.
        clone = Instantiate(TwistClone, cloneFx.transform.position, Quaternion.identity);
        cloneRotation = clone.transform.Find("MobController");
        // Forward becomes the direction from the FX spot to Eli; only its yaw is kept, since
        // Rotation's x and z stay zero.
        cloneRotation.transform.forward = -(cloneFx.transform.position - _eliController.transform.position);
        Rotation.y = cloneRotation.transform.eulerAngles.y;
        cloneRotation.transform.eulerAngles = Rotation;
        // Passes the clone's EnemyController model to OnApplyModel on
        // inGameController.NetPlayerAvatarInfo.
        inGameController.NetPlayerAvatarInfo.OnApplyModel(cloneRotation.GetComponent<EnemyController>().Model);
        TwistCloneArray.Add(cloneRotation.gameObject);
        // The clone's PathFinder component is destroyed.
        Destroy(cloneRotation.GetComponent<EnemyController>().PathFinder);
        // All three target markers follow the newest clone.
        OffScreenTarget.SwitchTarget(cloneRotation);
        OnScreenTarget.SwitchTarget(cloneRotation);

        OnScreenCanvasTarget.SwitchTarget(cloneRotation);

        cloneInstantiate = false;
    }

    /// <summary>
    /// END
    /// </summary>
    /// 
    IEnumerator _part_End(float t)
    {
        // Called before the delay; then it saves the same PlayerPrefs key SkipTutor writes,
        // re-enables input and HUD, and reports the finish. Deactivating this object halts Update
        // and the remaining coroutines.
        gameController.IsNotMultiplayer();
        yield return new WaitForSeconds(t);
        PlayerPrefs.SetInt("Tutor_Multiplayer", 1);
        DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(this.GetType());
        UICamera.GetComponent<Camera>().enabled = true;
        HUDPanel.SetActive(true);
        gameController.OnFinishGame(true);
        gameController.PlayCutScene(false);
        CutSceneUse = false;
        this.gameObject.SetActive(false);
    }
    #endregion

    IEnumerator _part_default(float t, float s = 1.5f)
    {
        // Restores free play: stops any camera animation, returns the camera to its rig origin and
        // re-enables the rig and input. The HUD follows s seconds later.
        yield return new WaitForSeconds(t);
        if (MainCamera.GetComponent<Animation>())
        {
            MainCamera.GetComponent<Animation>().Stop();
        }
        _cameraAutoCam.enabled = true;
        _cameraWallClip.enabled = true;
        MainCamera.transform.localEulerAngles = Vector3.zero;
        MainCamera.transform.localPosition = Vector3.zero;
        DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(this.GetType());
        StartCoroutine(ShowUIAuto(s));
    }

    #endregion

    /// <summary>
    /// Shared between TwistRespawn and _InstantiateFx. The spawn lock stops another cast from
    /// overwriting it before the FX spawns.
    /// </summary>
    private RaycastHit hit;

    /// <summary>
    /// Spawn lock, true from a successful cast until the clone spawns or TwistCloneUse is found
    /// off.
    /// </summary>
    bool cloneInstantiate;

    /// <summary>
    /// Sets fog colour, activates the chosen level mesh and deactivates the others. The changes go
    /// through zero-delay coroutines, so they land a frame later. Values other than 1 to 3 change
    /// nothing.
    /// </summary>
    void ReplaceScene(byte index)
    {
        if (index == 1)
        {
            indexMesh = 1;
            RenderSettings.fogColor = Fog_Level_1;
            StartCoroutine(SetActiveTrue(Mesh_Level_1, 0));
            if (Mesh_Level_2.activeSelf) { StartCoroutine(SetActiveFalse(Mesh_Level_2, 0)); }
            if(Mesh_Level_3.activeSelf) { StartCoroutine(SetActiveFalse(Mesh_Level_3, 0)); }
        }
        if (index == 2)
        {
            indexMesh = 2;
            RenderSettings.fogColor = Fog_Level_2;
            StartCoroutine(SetActiveTrue(Mesh_Level_2, 0));
            if (Mesh_Level_1.activeSelf) { StartCoroutine(SetActiveFalse(Mesh_Level_1, 0)); }
            if(Mesh_Level_3.activeSelf) { StartCoroutine(SetActiveFalse(Mesh_Level_3, 0)); }
        }
        if (index == 3)
        {
            indexMesh = 3;
            RenderSettings.fogColor = Fog_Level_3;
            StartCoroutine(SetActiveTrue(Mesh_Level_3, 0));
            if (Mesh_Level_2.activeSelf) { StartCoroutine(SetActiveFalse(Mesh_Level_2, 0)); }
            if (Mesh_Level_1.activeSelf) { StartCoroutine(SetActiveFalse(Mesh_Level_1, 0)); }
        }
    }

    /// <summary>
    /// Main
    /// </summary>
    void Update()
    {
        #region PART 0
        // The platform moves toward the origin each frame while Eli, the assistant and the camera
        // are pinned to it. Part 0 ends only through Skip.
        if (_cutScenePart == CutScenePart.Part_0)
        {
            if (!Part_0) { Part_0 = true; StartCoroutine(_part_0_start(0f)); }
            Elevator_Platform.transform.position = Vector3.MoveTowards(Elevator_Platform.transform.position, Vector3.zero, Time.deltaTime * Elevator_Speed);

            // Example: with thresholds 20 and 10, a platform descending from y = 30 switches to
            // level 2 at 20 and level 3 at 10. indexMesh keeps each switch to once.
            if (indexMesh < 2) { if (Elevator_Platform.transform.position.y <= ActiveHeight_level_2) { ReplaceScene(2); } }
            if (indexMesh < 3) { if (Elevator_Platform.transform.position.y <= ActiveHeight_level_3) { ReplaceScene(3); } }

            _eliController.transform.position = Elevator_EliPoint.position;
            _assistantController.transform.position = Elevator_KordPoint.position;
            MainCamera.transform.rotation = Elevator_CameraPoint.rotation;
            MainCamera.transform.position = Elevator_CameraPoint.position;
        }
        #endregion

        #region PART 1
        if (_cutScenePart == CutScenePart.Part_1)
        {
            // The scale help layer is shown only while the dummy move control is active. Eli
            // coming within 8 units of the waypoint advances to Part 2.
            if (!Part_1) { Part_1 = true; StartCoroutine(_part_1_start(3f)); }
            if (!EasyTouchControlsMoveDummy.activeSelf)
            {
                Help.HideScaleLayer();
            }
            else
            {
                Help.ShowScaleLayer();
            }

            if (Vector3.Distance(_eliController.transform.position, Part_1_KordWeitPoint.position) < 8f)
            {
                _cutScenePart = CutScenePart.Part_2;
            }
        }
        #endregion

        #region PART 2
        if (_cutScenePart == CutScenePart.Part_2)
        {
            if (!Part_2) { Part_2 = true; StartCoroutine(_part_2_start(0f)); }

            if (!EasyTouchControlsMoveDummy.activeSelf)
            {
                Help.HideScaleLayer();
            }
            else
            {
                Help.ShowScaleLayer();
            }


            // Eli within 10 units moves on; the scale layer is forced on because Part 3 no longer
            // toggles it.
            if (Vector3.Distance(_eliController.transform.position, Part_2_KordWeitPoint.position) < 10f)
            {
                _cutScenePart = CutScenePart.Part_3;
                Help.ShowScaleLayer();
            }
        }
        #endregion

        #region PART 3
        if (_cutScenePart == CutScenePart.Part_3)
        {
            if (!Part_3) { Part_3 = true; StartCoroutine(_part_3_start(0.5f)); }

        }
        #endregion

        #region PART 4
        if (_cutScenePart == CutScenePart.Part_4)
        {
            if (!Part_4) { Part_4 = true; StartCoroutine(_part_4_start(0.5f)); }
            // When present, RotateToCommand is pointed at Eli every frame and the EnemyInSight
            // flag is cleared.
            if (_assistantController.GetComponent<RotateToCommand>())
            {
                _assistantController.GetComponent<RotateToCommand>().ReplaseTarget(_eliController.Transform);
                _assistantController.Animator.SetBool("EnemyInSight", false);
            }

            // The assistant moves to a new random point only when it is within 4 units of its
            // current target and has taken damage since its last move. newpoint draws separately
            // for the comparison and the assignment.
            if (Part_4_KordGo && Part_4_curPoints != newpoint && Vector3.Distance(_assistantController.MoveTarget.position, _assistantController.transform.position) < 4)
            {
                Vector3 relDist = _eliController.Transform.position - _assistantController.Transform.position;
                float reldot = Vector3.Dot(_eliController.Transform.forward, relDist) * -1;
                if (oldHeatlh != _assistantController.Model.Health)
                {
                    Part_4_curPoints = newpoint;
                    _assistantController.MoveTarget.position = Part_4_curPoints.position;
                    _assistantController.OnMove(Part_4_KordSpeed);
                    oldHeatlh = _assistantController.Model.Health;
                }
            }

            if (Part_4_KordGo)
            {
                Vector3 relDist = _eliController.Transform.position - _assistantController.Transform.position;
                float reldot = Vector3.Dot(_eliController.Transform.forward, relDist) * -1;

                // A visible marker with local x of 0 or more shows "slide_r_l", otherwise
                // "slide_l_r". No prompt shows while Eli has a target or while the slug prompt is
                // due.
                side = RotationSide.none;
                if ((OffScreenTarget.GetComponent<MeshRenderer>().enabled && OffScreenTarget.transform.localPosition.x >= 0) || (OnScreenTarget.GetComponent<MeshRenderer>().enabled && OnScreenTarget.transform.localPosition.x >= 0))
                {
                    side = RotationSide.left;
                }
                else
                {
                    side = RotationSide.right;
                }
                if (_eliController.AttackTarget != null)
                {
                    side = RotationSide.none;
                }
                if (side == RotationSide.none || (Part_4_KordMoreDamage && !cd && !selectsgug))
                {
                    Help.DisableHelp("slide_l_r");
                    Help.DisableHelp("slide_r_l");
                }
                else if (side == RotationSide.left)
                {
                    Help.DisableHelp("slide_l_r");
                    Help.ShowHelp("slide_r_l", null, Vector3.zero);
                }
                else
                {
                    Help.DisableHelp("slide_r_l");
                    Help.ShowHelp("slide_l_r", null, Vector3.zero);
                }
            }

            //Add Health Nacho
            if(_assistantController.Model.Health < maxHeatlh - (maxHeatlh/40))
            {
                // The threshold is 1/40 below the baseline. Example: maxHeatlh 400 means any value
                // under 390 triggers. The first time, it opens the slug phase; each frame below it
                // then heals 1, so health hovers near the threshold.
                if (!Part_4_KordMoreDamage)
                {
                    Part_4_KordMoreDamage = true;
                    SlugPanel.SetActive(true);
                }
                _assistantController.Model.AddHealth(1f, false);
            }
            // Completing the slug objective during the slug phase moves to Part 5 and clears the
            // swipe prompts.
            if (Part_4_KordMoreDamage && fireSlug)
            {
                _cutScenePart = CutScenePart.Part_5;
                Help.DelHelp("slide_l_r");
                Help.DelHelp("slide_r_l");
            }
            // Help is hidden while the confirm popup is open.
            if (_popup.gameObject.activeSelf)
            {
                Help.HideLayer();
            }
            else
            {
                Help.ShowLayer();
            }
        }
        #endregion

        #region PART 5
        if (_cutScenePart == CutScenePart.Part_5)
        {
            // First frame of Part 5: the assistant runs back to the run point, the crosshair hides
            // and the scene starts 3.5 s later.
            if (!Part_5)
            {
                Part_5 = true;
                _assistantController.MoveTarget.position = Part_3_StartRunPoint.position;
                _assistantController.OnMove(Part_5_KordSpeed);
                _assistantController.Animator.SetBool("EnemyInSight", false);

                Help.DelHelp("slide_l_r");
                Help.DelHelp("slide_r_l");

                StartCoroutine(_part_5_start(3.5f));
                StartCoroutine(SetActiveCrosshair(false, 0));
            }
            if (FixKord)
            {
                _assistantController.MoveTarget.position = Part_3_StartRunPoint.position;
                _assistantController.transform.position = Part_3_StartRunPoint.position;
                _assistantController.transform.rotation = Part_3_StartRunPoint.rotation;
                _assistantController.Animator.SetBool("EnemyInSight", false);
            }


            if (Part_5_StartFight)
            {
                // During the fight, Eli is healed 10 per frame while below 800 and is set
                // attacking if it has no target. Ten destroyed clones lead to Part 6.
                ArenaFight();
                if(_eliController.Model.Health < 800)
                {
                    _eliController.Model.AddHealth(10f, false);
                    if(_eliController.AttackTarget == null)
                    {
                        _eliController.OnBeginAttack();
                    }
                }

                if (finishCount >= 10)
                {
                    _cutScenePart = CutScenePart.Part_6;
                }
            }
            if (_popup.gameObject.activeSelf)
            {
                Help.HideLayer();
            }
            else
            {
                Help.ShowLayer();
            }
        }
        #endregion

        #region PART 6
        if (_cutScenePart == CutScenePart.Part_6)
        {
            // Part 6 only hides the markers and schedules the end.
            if (!Part_6)
            {
                Part_6 = true;
                StartCoroutine(_part_6_start(1f));
            }
        }
        #endregion
    }
}

/*
 * Runs a scripted, multi-stage tutorial level as a state machine keyed on _cutScenePart. Each
 * frame, Update checks the current stage. On first entry into a stage it starts that stage's
 * `_part_N_start` coroutine chain, which disables input and HUD, plays camera clips, moves units
 * through small delayed helper coroutines, and shows film or dialogue screens. The skip button
 * reaches Fade, which looks at the lowercase part_N flags to find the running cutscene. It stops
 * all coroutines, restores camera, input and HUD through _part_default, and, when skipped, runs
 * the stage's skip coroutine to put units where the cutscene would have left them. Stages advance
 * from world state watched in Update and from public methods such as SetPart2, SetPart3 and Temp.
 * Activating finish leads FixedUpdate into _part_End, while a separate confirm popup lets the
 * player pause and skip the whole tutorial.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Mivezo.Scene;
using Mivezo.Scene.Game;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally;
using Mivezo.Game.Units.Enemy;
using Mivezo.Game.Units.Ally.Assistant;
using CytaVan.Core.Input;

/// <summary>
/// All state lives in serialized inspector groups (SourceCommon, SourcePart_0 to SourcePart_5) plus
/// private flags, and every step is driven by coroutines started on this one behaviour, so
/// StopAllCoroutines in Fade cancels every pending timed action at once.
/// </summary>
public class CutScene_Tutor : MivezoCutScene
{
    /// <summary>
    /// Second screen set used by FilmHint; Fade and HideFilmHint_0 close it alongside the base
    /// _cutSceneView.
    /// </summary>
    [SerializeField]
    private Mivezo.UI.Game.CutSceneView _filmSceneView;

    /// <summary>
    /// Start takes the first and second TutorHelpInput components on this object by index, so the
    /// object needs at least two and their order decides which one is HelpLayer2 and shows the
    /// "continue" hint.
    /// </summary>
    private TutorHelpInput Help;
    private TutorHelpInput HelpLayer2;
    //common
    #region
    [SerializeField]
    private bool CutSceneUse = false;
    [SerializeField]
    private bool InputEnable = false;
    /// <summary>
    /// Set only by the skip button; Fade reads it to decide whether the stage's skip coroutine
    /// runs, then clears it, so a timed auto-hide calling Fade later performs only the default
    /// restore.
    /// </summary>
    private bool _skip = false;
    /// <summary>
    /// Current tutorial stage; Update dispatches on it, Start checks for Part_0 to lock input
    /// before the first frame, and it is advanced by Fade (Part_1), SetPart2, SetPart3 and Update
    /// itself (Part_4, Part_5).
    /// </summary>
    public CutScenePart _cutScenePart;
    public enum CutScenePart
    {
        Part_Start,
        Part_0,
        Part_1,
        Part_2,
        Part_3,
        Part_4,
        Part_5,
        Part_6,
        Part_7,
    }

    #region
    /// <summary>
    /// Capitalised flags latch in Update the first time a stage is seen, so each `_part_N_start`
    /// coroutine is started once per stage.
    /// </summary>
    private bool Part_0 = false;
    private bool Part_1 = false;
    private bool Part_2 = false;
    private bool Part_3 = false;
    private bool Part_4 = false;
    private bool Part_5 = false;
    private bool Part_6 = false;
    private bool Part_7 = false;

    #endregion

    /// <summary>
    /// PlayCutScene(true/false) on this controller is paired throughout with CutSceneUse, which
    /// records the last value passed.
    /// </summary>
    [SerializeField]
    private Mivezo.UI.Game.GameController gameController;
    public GameObject HUDPanel;
    public GameObject FadePlane;
    private GameObject MainCamera;
    private GameObject UICamera;
    private CytaVan.UI.Camera.CameraFade _cameraFade;
    private Mivezo.UI.Game.Camera.CameraSmoothFollow _cameraSmoothFollow;
    private EliController _eliController;
    private ProntoController _prontoController;

    #endregion
    /// <summary>
    /// Activated by _part_5_skip; FixedUpdate notices it, hides it again and starts _part_End.
    /// </summary>
    public GameObject finish;
    public Mivezo.UI.Game.OffScreenTarget _offScreenTarget;
    /// <summary>
    /// Localisation keys for the dialogue lines, read by TextHint at indices 0 to 4, one per stage
    /// that shows dialogue (intro, explosion, sentinel, Trixie, ending).
    /// </summary>
    public string[] text;

    #region

    /// <summary>
    /// Lowercase flags mark which stage's cutscene is currently playing; they are set by the
    /// cutscene coroutines and consumed and cleared by Fade to choose the matching cleanup.
    /// </summary>
    bool part_0 = false, part_1 = false, part_2 = false, part_3 = false, part_4 = false, part_5 = false, part_6 = false;

    #endregion

    public GameObject SlugPanel;

    //popup
    #region

    public GameObject PopupConfirm;
    public TextMesh PopupConfirmText;
    /// <summary>
    /// Remembers whether the confirm popup was visible on the previous frame; Update uses the
    /// change from visible to hidden to call No.
    /// </summary>
    public bool PopupConfirmShow = false;
    public GameObject PopupAppStore;

    /// <summary>
    /// SkipTutor points these buttons at Yes and No on this object; No points them back at the
    /// popup's own accept and decline handlers.
    /// </summary>
    public tk2dButton btnYes;
    public tk2dButton btnNo;

    #endregion

    /// <summary>
    /// A single marker object that ShowArrow moves and shows over the current target (box, barrel,
    /// health pickup).
    /// </summary>
    public GameObject Arrow;
    public GameObject LoadingScreen;

    /// <summary>
    /// Inspector group for references used across several stages (assistants, sentinel, bridges,
    /// terrain and speed caps).
    /// </summary>
    [System.Serializable]
    public class _sourceCommon
    {
        public Mivezo.Game.Units.Ally.Assistant.TrixieController _trixieController;
        public Mivezo.Game.Units.Ally.Assistant.KordController _kordController;
        public SentinelController _sentinelController;
        public CapsuleCollider _sentinelTouch;
        public GameObject _eliAttackTarget;
        public EnemyController[] SentinelEnemy;
        /// <summary>
        /// Entries here are switched between the "Terrain" and "Default" layers by EnableMove and
        /// DisableMove; MoveTerrainElements moves an entry between this array and
        /// TerrainElementsDisable at the same index.
        /// </summary>
        public GameObject[] TerrainElements;
        /// <summary>
        /// AfterStart replaces this array with an empty one of TerrainElements' length, so anything
        /// assigned in the inspector is discarded and indices always line up with TerrainElements.
        /// </summary>
        public GameObject[] TerrainElementsDisable;
        public AudioClip mostOpen;
        public AudioClip mostClose;
        public GameObject Most1;
        public BoxCollider Most1_Coll;
        public GameObject Most2;
        public BoxCollider[] Most2_Coll;
        /// <summary>
        /// During Part_4 and Part_5, while no cutscene is playing, any path finder here faster than
        /// newSpeed is lowered to it; with the default 3.6 a speed of 5 becomes 3.6 while a speed
        /// of 3 is left alone.
        /// </summary>
        public Mivezo.Game.Units.UnitPathFinder[] CustomSpeed;
        public float newSpeed = 3.6f;
    }
    public _sourceCommon SourceCommon;

    /// <summary>
    /// Settings for the intro stage: the Nacho shot, the flying slug followed by a spline camera,
    /// and the reveal animation.
    /// </summary>
    [System.Serializable]
    public class _part_0
    {
        public AnimationClip ShowHacho;
        public AnimationClip FlyForSlug;
        public AnimationClip wowClip;
        public Transform MovePoint_0;
        public GameObject MovePoint_cross;
        public AudioSource NachoShoot;
        public AudioSource SlugFly;
        public ParticleSystem Fly;
        public Animator Nacho;
        public GameObject wallAdded;
        /// <summary>
        /// Seconds after the intro begins before the Nacho animator receives its IntroStart
        /// trigger.
        /// </summary>
        public float nachoActive = 5f;
        public float weitFire = 5f;
        public float weitAfterFire = 0.2f;
        public Mivezo.Game.Units.Slugs.SlugController Slug;
        public SplineAnimator SplineCamera;
        /// <summary>
        /// Update adds speedUp per second to the spline camera speed while it is below MaxSpeedUp;
        /// from 0 with the defaults 0.5 and 0.16, the cap is reached after about 0.32 s, and the
        /// last step can overshoot it slightly.
        /// </summary>
        public float speedUp = 0.5f;
        public float MaxSpeedUp = 0.16f;
        /// <summary>
        /// Fade sets this when the intro cutscene ends, so any later NachoFireEvent no longer
        /// spawns the slug or plays the shot.
        /// </summary>
        public bool lockNachoFire = false;
        /// <summary>
        /// Latched once the slug is gone, so the camera shake and spline stop in Update happen a
        /// single time.
        /// </summary>
        public bool doorExp = false;
        public float weitWow = 5f;
        public Animation wow;
        public Transform Pronto_point_0;
        public Transform Eli_point_0;        
    }

    public _part_0 SourcePart_0;

    void Start()
    {
        // GetComponents is called twice and indexed directly; with fewer than two components this
        // throws before the rest of Start runs.
        Help = GetComponents<TutorHelpInput>()[0];
        HelpLayer2 = GetComponents<TutorHelpInput>()[1];

        MainCamera = GameObject.Find("MainCamera");
        UICamera = GameObject.Find("UICamera");
        _eliController = FindObjectOfType<EliController>();
        _prontoController = FindObjectOfType<ProntoController>();
        // The skip button sends the "Skip" message to this object, which reaches the public Skip
        // method; it stays hidden until a hint coroutine shows it.
        _cutSceneView.SkipButton.targetObject = this.gameObject;
        _cutSceneView.SkipButton.messageName = "Skip";
        _cutSceneView.SkipButton.gameObject.SetActive(false);
        _skip = false;
        _cameraFade = MainCamera.GetComponent<CytaVan.UI.Camera.CameraFade>();
        _cameraSmoothFollow = MainCamera.GetComponent<Mivezo.UI.Game.Camera.CameraSmoothFollow>();
        // The main camera's CameraFade starts a fade from opaque black, and the FadePlane object
        // is switched off 0.1 s later.
        _cameraFade.StartFade(new Color(0, 0, 0, 1), 1.5f, 0.1f, 2f);
        StartCoroutine(SetActiveFalse(FadePlane, 0.1f));
        // AfterStart depends on _eliController and _prontoController found just above, so it must
        // run after them.
        AfterStart();
        // StartCut if cutSceneOpen
        if (_cutScenePart == CutScenePart.Part_0)
        {
            // When the level starts at the intro, input, HUD and camera follow are switched off
            // here, before the first Update starts _part_0_start, so the player gets no frame of
            // control.
            UICamera.GetComponent<Camera>().enabled = false;
            HUDPanel.SetActive(false);            
            CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(this.GetType());
            InputEnable = false;
            _cameraSmoothFollow.enabled = false;
        }        
        // Subscription to the tutorial-skip event; it is removed again in _part_End and Yes.
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.SkipTutorEvent += SkipTutor;
    }

    void FixedUpdate()
    {
        // Hiding finish before starting _part_End keeps the end sequence from being started again
        // on the next physics step.
        if (finish.activeSelf)
        {
            finish.SetActive(false);
            StartCoroutine(_part_End(0.5f));
        }
    }
    //run other parts
    #region
    public void Skip()
    {       
        // Entry point for the skip button's "Skip" message: marks the skip so Fade runs the
        // stage's skip coroutine, and removes the "skip" help hint.
        _skip = true;
        Help.DisableHelp("skip", null);
        Fade();
    }

    /// <summary>
    /// Closes both cutscene screen sets and hides the skip button. When the follow camera is off,
    /// meaning a scripted camera clip has control, it also starts a fade back to clear. The blocks
    /// below then handle whichever stage flags are set.
    /// </summary>
    private void Fade()
    {
        _cutSceneView.ShowScreens(false);
        _filmSceneView.ShowScreens(false);
        if (!_cameraSmoothFollow.enabled)
        {
            _cameraFade.StartFade(new Color(0, 0, 0, 0), 1.0f, 0.5f, 1.5f);
        }
        _cutSceneView.SkipButton.gameObject.SetActive(false);        
        _isSkipEnable = false;

        // Each block cancels every coroutine on this behaviour first, including the stage's
        // pending timed moves and hints; the coroutines started right after survive because they
        // start after the stop.
        if (part_0)
        {
            StopAllCoroutines();
            SourcePart_0.lockNachoFire = true;
            // Restores control 0.5 s after the skip, and HUD a further 2 s later.
            StartCoroutine(_part_default (0.5f, 2.0f));
            if (_skip)
            {
                StartCoroutine(_part_0_skip(0.5f));
                _skip = false;
            }
            else
            {

            }
            // Leaving the intro, whether skipped or not, moves the stage to Part_1 so the next
            // Update starts the minimap stage.
            _cutScenePart = CutScenePart.Part_1;
            part_0 = false;
        }

        if (part_1)
        {
            StopAllCoroutines();
            StartCoroutine(_part_default(0.5f, 1.5f));
            if (_skip)
            {
                _skip = false;
            }
            else
            {

            }

            part_1 = false;
        }

        if (part_2)
        {
            StopAllCoroutines();
            // The explosion stage passes 0 for the HUD delay, so the HUD returns together with
            // input.
            StartCoroutine(_part_default(0.5f, 0f));
            if (_skip)
            {
                StartCoroutine(_part_2_skip(0.5f));
                _skip = false;
            }
            else
            {

            }
            part_2 = false;
        }

        if (part_3)
        {
            StopAllCoroutines();
            StartCoroutine(_part_default(0.5f, 1.5f));
            if (_skip)
            {
                StartCoroutine(_part_3_skip(0.5f));
                _skip = false;
            }
            else
            {

            }
            part_3 = false;
        }

        if (part_4)
        {
            StopAllCoroutines();
            StartCoroutine(_part_default(0.5f, 1.5f));
            if (_skip)
            {
                StartCoroutine(_part_4_skip(0.5f));
                _skip = false;
            }
            else
            {

            }
            part_4 = false;
        }

        if (part_5)
        {
            StopAllCoroutines();
            StartCoroutine(_part_default(0.5f, 1.5f));
            if (_skip)
            {
                StartCoroutine(_part_5_skip(0.5f));
                _skip = false;
            }
            else
            {

            }
            part_5 = false;
        }
    }

    /// <summary>
    /// Shows a dialogue line after t seconds. d is an auto-close delay, where 0 keeps it until
    /// skipped, and s is the delay before the skip button appears. If d is larger, s is raised to
    /// it, so d=3, s=1 shows the button at 3 s.
    /// </summary>
    IEnumerator TextHint(float t, float d, float s, string icon, string key)
    {
        if (d > s)
        {
            s = d;
            Debug.Log("TimeCUT");
        }

        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(true);
        // CutSceneUse records that cutscene mode is on; the Part_1 shadow code re-asserts it when
        // false, and the Part_4/Part_5 speed caps only run while it is false.
        CutSceneUse = true;
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _cutSceneView.ShowScreens(true);
        _cutSceneView.SpeakerIcon = icon;
        // The key is looked up in the Localization singleton, so text[] holds keys rather than
        // display strings.
        _cutSceneView.DialogueText = CytaVan.Core.MonoSingleton<CytaVan.Core.Localization>.Instance[key];
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(this.GetType());
        InputEnable = false;
        _isSkipEnable = true;
        // The auto-close runs as a separate coroutine, so it proceeds independently of the
        // skip-button wait below.
        if (d != 0)
        {
            StartCoroutine(HideTextHint_0(d));
        }
        // The "skip" help appears 1.25 s after the skip button; with s=0 that is 1.25 s after the
        // screens open.
        StartCoroutine(SetActiveHelpTrue("skip", null, Vector3.zero, s + 1.25f));

        yield return new WaitForSeconds(s);
        _cutSceneView.SkipButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Auto-close for a hint: it acts only if _isSkipEnable is still true, meaning the player has
    /// not already skipped, and then calls Fade with _skip false so only the default restore runs.
    /// </summary>
    IEnumerator HideTextHint_0(float a)
    {
        yield return new WaitForSeconds(a);
        if (_isSkipEnable)
        {
            ShowScreens(false);
            _isSkipEnable = false;
            _cutSceneView.SkipButton.gameObject.SetActive(false);
            Fade();
        }
    }

    /// <summary>
    /// Same flow as TextHint but opens the film screens without dialogue or a "skip" hint; its
    /// auto-close also goes through HideTextHint_0.
    /// </summary>
    IEnumerator FilmHint(float t, float d, float s)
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
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(this.GetType());
        InputEnable = false;
        _isSkipEnable = true;
        if (d != 0)
        {
            StartCoroutine(HideTextHint_0(d));
        }        

        yield return new WaitForSeconds(s);
        _cutSceneView.SkipButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Closes the film screens and runs Fade, guarded by _isSkipEnable like HideTextHint_0; skip
    /// coroutines call it with no delay.
    /// </summary>
    IEnumerator HideFilmHint_0(float a)
    {
        yield return new WaitForSeconds(a);
        if (_isSkipEnable)
        {            
            _filmSceneView.ShowScreens(false);
            _isSkipEnable = false;
            _cutSceneView.SkipButton.gameObject.SetActive(false);
            Fade();
        }
    }

    /// <summary>
    /// Ends cutscene mode and brings HUD and UI camera back after weit seconds; _part_default uses
    /// it as the last step of restoring control.
    /// </summary>
    IEnumerator ShowUIAuto(float weit)
    {
        yield return new WaitForSeconds(weit);
        gameController.PlayCutScene(false);
        CutSceneUse = false;
        HUDPanel.SetActive(true);
        UICamera.GetComponent<Camera>().enabled = true;
    }

    /// <summary>
    /// Plays a clip on a legacy Animation component after a delay. The speed is written only when
    /// it differs from 1, so a clip given 0.8 earlier keeps 0.8 when later played with 1.
    /// </summary>
    IEnumerator AnimationPlay(GameObject obj, float speed = 1, string name = null, float weit = 0)
    {
        yield return new WaitForSeconds(weit);
        if (speed != 1)
        {
            obj.GetComponent<Animation>()[name].speed = speed;
        }
        obj.GetComponent<Animation>().Play(name);
    }

    /// <summary>
    /// Swaps the clip on the object's AudioSource and plays it, replacing any sound already set
    /// there.
    /// </summary>
    IEnumerator SoundPlay(GameObject sudioSource, AudioClip sound, float weit = 0)
    {
        yield return new WaitForSeconds(weit);
        sudioSource.GetComponent<AudioSource>().clip = sound;
        sudioSource.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Enemy units are ordered with MoveTo; the ally overloads below instead move the unit's
    /// MoveTarget and call OnMove.
    /// </summary>
    IEnumerator MoveTargetUnit(EnemyController Controller, float speed, Vector3 target, float weit = 0)
    {
        yield return new WaitForSeconds(weit);
        Controller.MoveTo(target, speed);
    }

    IEnumerator MoveTargetUnit(Mivezo.Game.Units.Ally.Assistant.AssistantController Controller, float speed, Vector3 target, float weit = 0)
    {
        yield return new WaitForSeconds(weit);
        Controller.MoveTarget.position = target;
        Controller.OnMove(speed);
    }

    IEnumerator MoveTargetUnit(EliController Controller, float speed, Vector3 target, float weit = 0)
    {
        yield return new WaitForSeconds(weit);
        Controller.MoveTarget.position = target;
        Controller.OnMove(speed);
    }

    /// <summary>
    /// Points the off-screen indicator at target, or clears it when target is null; nothing happens
    /// if no indicator is assigned.
    /// </summary>
    IEnumerator ReplaceCurentTarget(Transform target = null, float weit = 0)
    {
        yield return new WaitForSeconds(weit);
        if (_offScreenTarget != null)
        {
            if (target != null)
            {
                _offScreenTarget.SwitchTarget(target);
            }
            else
            {
                _offScreenTarget.SwitchTarget(null);
            }
        }
    }

    IEnumerator SetActiveTrue(GameObject obj, float weit)
    {
        yield return new WaitForSeconds(weit);
        if (obj != null)
        {
            obj.SetActive(true);            
        }
    }

    IEnumerator SetActiveFalse(GameObject obj, float weit)
    {
        yield return new WaitForSeconds(weit);
        if (obj != null)
        {
            obj.SetActive(false);
        }       
    }

    /// <summary>
    /// Shrinks the object toward zero by 0.075 per axis every ~0.01 s for up to 50 steps, then
    /// disables it and restores its scale. A scale of 1 reaches zero after 14 steps. An axis above
    /// 3.75 is cut off by the step cap instead, and restoring means the object appears at full size
    /// if re-enabled.
    /// </summary>
    IEnumerator SetActiveFalseScale(GameObject obj, float weit)
    {
        yield return new WaitForSeconds(weit);
        if (obj != null)
        {
            bool scale = true;
            Vector3 oldScale = obj.transform.localScale;
            int i = 50;
            while (scale && i > 0)
            {
                yield return new WaitForSeconds(0.01f);
                obj.transform.localScale = Vector3.MoveTowards(obj.transform.localScale, Vector3.zero, 0.075f);
                i--;
                if (obj.transform.localScale == Vector3.zero || i <= 0)
                {
                    scale = false;
                    obj.SetActive(false);
                    obj.transform.localScale = oldScale;
                }
            }
        }
    }

    /// <summary>
    /// Delayed ShowHelp on the first help layer; the point and offset place the hint in the world,
    /// or null for a screen hint.
    /// </summary>
    IEnumerator SetActiveHelpTrue(string helpkey, Transform point, Vector3 offset, float weit)
    {
        yield return new WaitForSeconds(weit);
        Help.ShowHelp(helpkey, point, offset);
    }
    IEnumerator SetActiveHelpFalse(string helpkey, float weit)
    {
        yield return new WaitForSeconds(weit);
        Help.DisableHelp(helpkey, null);
    }
    #endregion
    //default
    #region

    IEnumerator _part_default(float t, float s = 1.5f)
    {
        // Shared end of a skipped or auto-closed cutscene: after t seconds it stops any
        // main-camera clip so it does not fight the follow script, returns camera follow and
        // input, and brings the HUD back s seconds later through ShowUIAuto.
        yield return new WaitForSeconds(t);
        if (MainCamera.GetComponent<Animation>())
        {
            MainCamera.GetComponent<Animation>().Stop();
        }
        _cameraSmoothFollow.enabled = true;
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(this.GetType());
        InputEnable = true;
        StartCoroutine(ShowUIAuto(s));
    }

    #endregion
    //end
    #region
    IEnumerator _part_End(float t)
    {
        // Completion is written to PlayerPrefs under the ShaneTutor_0_1 type name before the wait,
        // so it is stored even if the scene changes during the delay.
        PlayerPrefs.SetInt(typeof(ShaneTutor_0_1).Name, 1);

        yield return new WaitForSeconds(t);
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(this.GetType());
        InputEnable = true;
        UICamera.GetComponent<Camera>().enabled = true;
        HUDPanel.SetActive(true);
        gameController.OnFinishGame(true);
        gameController.PlayCutScene(false);
        CutSceneUse = false;
        _eliController.CanSwipe = true;

        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.SkipTutorEvent -= SkipTutor;
    }
    #endregion
    //common
    #region
    #region
    [SerializeField]
    private GameObject gameCollection;
    public GameObject allTerrainElement;
    #endregion
    //pronto
    #region

    void AfterStart()
    {
        // One-time scene setup called from Start: marks the collision map as tutorial, makes
        // Pronto the game model's assistant, hides Trixie and Kord until their stages, and puts
        // every stage's objects into their starting state.
        CytaVan.Core.MonoSingleton<Mivezo.Game.Input.GameCollisionMap>.Instance.isTutorial = true;
        gameController.Model.Assistant = _prontoController.Model as Mivezo.Domain.Game.Units.Humanoid;
        // TerrainElementsDisable must exist before MoveTerrainElements stores anything in it at
        // the next call.
        SourceCommon.TerrainElementsDisable = new GameObject[SourceCommon.TerrainElements.Length];
        SourceCommon._trixieController = FindObjectOfType<TrixieController>();
        SourceCommon._kordController = FindObjectOfType<KordController>();
        SourceCommon._trixieController.gameObject.SetActive(false);
        SourceCommon._kordController.gameObject.SetActive(false);
        //part_0
        LoadingScreen.SetActive(false);
        SlugPanel.SetActive(false);
        Arrow.SetActive(false);
        // Terrain element 7 is moved out of the "Terrain" layer from the start; nothing in this
        // class moves it back.
        MoveTerrainElements(7,false);
        SourcePart_0.SplineCamera.enabled = false;
        SourcePart_0.SplineCamera.speed = 0f;
        SourcePart_0.MovePoint_cross.SetActive(false);
        
        //part_1
        SourcePart_1.MiniMapPanel.SetActive(false);
        // The shadow plane starts fully transparent; in Part_1, Update raises its alpha toward
        // 0.75.
        SourcePart_1.black = Color.black; 
        SourcePart_1.black.a = 0;
        SourcePart_1.shadow.material.color = SourcePart_1.black;
        SourcePart_1.shadow.gameObject.GetComponent<BoxCollider>().enabled = false;
        SourcePart_1.Marker_1_Loop.SetActive(false);

        //part_2
        SourcePart_2.BarrelEliColl.enabled = false;
        SourcePart_2.BoxEliColl.enabled = false;
        SourcePart_2.ExposionParent.GetComponent<Animator>().enabled = false;
        SourcePart_2.prf_Health.SetActive(false);
        SourcePart_2.Marker_2_Loop.SetActive(false);
        SourcePart_2.Marker_ChekPoint_0.SetActive(false);
        // Baseline gold amount; Update in Part_2 pulses the money HUD the first time the wallet
        // differs from it.
        SourcePart_2.OldMoneyCount = CytaVan.Core.MonoSingleton<Mivezo.App.AppController>.Instance.Model.Wallet.Gold;
        // Parenting the HP bar under NewPlayerHP lets the TransformScale pulse on NewPlayerHP
        // scale the bar with it.
        SourcePart_2.PlayerHP.parent = SourcePart_2.NewPlayerHP.transform;

        //part_4
        for (int a = 0; a < SourcePart_4._sphereEnemyColliderTouch.Length; a++)
        {
            SourcePart_4._sphereEnemyColliderTouch[a].enabled = false;
        }
        SourcePart_4.EnemyGroup.SetActive(false);
        SourcePart_4.Hand_DT.SetActive(false);

        //fix
        _eliController.CanSwipe = false;
        // The second help layer shows "continue" from the start, separate from the stage hints on
        // the first layer.
        HelpLayer2.ShowHelp("continue", null, Vector3.zero);
    }

    #endregion
    //pronto
    #region

    IEnumerator ProntoSetTarget(GameObject target, float weit)
    {
        yield return new WaitForSeconds(weit);
        _prontoController.SetAttackTarget(target.transform);
    }

    IEnumerator ProntoEnableDisable(bool state, float weit)
    {
        yield return new WaitForSeconds(weit);
        _prontoController.enabled = state;
    }

    /// <summary>
    /// KickParent makes Update, while in Part_2, pull Pronto toward ExposionParent each frame, and
    /// OnFallDown plays his knock-down; ProntoUp reverses both.
    /// </summary>
    IEnumerator ProntoKick(float weit)
    {
        yield return new WaitForSeconds(weit);
        SourcePart_2.KickParent = true;
        _prontoController.OnFallDown();
    }

    IEnumerator ProntoUp(float weit)
    {
        yield return new WaitForSeconds(weit);
        _prontoController.OnStandUp();
        SourcePart_2.KickParent = false;
    }

    #endregion
    //Terrain
    #region
    void DisableMove()
    {
        // Puts every remaining terrain element on "Default"; entries already moved out by
        // MoveTerrainElements are null here and are skipped.
        for (int a = 0; a < SourceCommon.TerrainElements.Length; a++)
        {
            if (SourceCommon.TerrainElements[a] != null)
            {
                SourceCommon.TerrainElements[a].layer = LayerMask.NameToLayer("Default");
            }
        }
    }

    void EnableMove()
    {
        for (int a = 0; a < SourceCommon.TerrainElements.Length; a++)
        {
            if (SourceCommon.TerrainElements[a] != null)
            {
                SourceCommon.TerrainElements[a].layer = LayerMask.NameToLayer("Terrain");
            }
        }
    }

    /// <summary>
    /// Moves a single terrain element out of the switchable set (state false: layer Default, stored
    /// in TerrainElementsDisable, slot cleared) or back in (state true: layer Terrain). A repeated
    /// call with the same state finds the slot empty and does nothing. For example, index 4 false
    /// then true restores element 4.
    /// </summary>
    void MoveTerrainElements(int index, bool state)
    {
        if (!state)
        {
            if (SourceCommon.TerrainElements[index] != null)
            {
                SourceCommon.TerrainElements[index].layer = LayerMask.NameToLayer("Default");
                SourceCommon.TerrainElementsDisable[index] = SourceCommon.TerrainElements[index];
                SourceCommon.TerrainElements[index] = null;
            }
        }
        else
        {
            if (SourceCommon.TerrainElementsDisable[index] != null)
            {
                SourceCommon.TerrainElementsDisable[index].layer = LayerMask.NameToLayer("Terrain");
                SourceCommon.TerrainElements[index] = SourceCommon.TerrainElementsDisable[index];
                SourceCommon.TerrainElementsDisable[index] = null;
            }
        }
    }
    #endregion

    #region

    /// <summary>
    /// Clears Eli's attack target after a delay; Part_4 uses it 5 s after Eli's target marker
    /// appears.
    /// </summary>
    IEnumerator EliReadyFire(float weit)
    {
        yield return new WaitForSeconds(weit);
        _eliController.SetAttackTarget(null);
    }

    #endregion

    /// <summary>
    /// Moves the shared arrow marker to pos and shows it after weit seconds.
    /// </summary>
    IEnumerator ShowArrow(Vector3 pos, float weit)
    {
        yield return new WaitForSeconds(weit);
        Arrow.transform.position = pos;
        Arrow.SetActive(true);
    }

    IEnumerator HideArrow(float weit)
    {
        yield return new WaitForSeconds(weit);
        Arrow.SetActive(false);        
    }
    #region
    //part_0
    #region

    IEnumerator _part_0_start(float t)
    {
        // Intro cutscene: the camera plays ShowHacho, Eli and Pronto are hidden with their move
        // targets reset, and Nacho starts after nachoActive seconds. The second bridge plays "up"
        // and the film screens open, and part_0 is set so a skip is handled by Fade.
        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(this.GetType());
        InputEnable = false;
        _cameraSmoothFollow.enabled = false;
        StartCoroutine(AnimationPlay(MainCamera, 1, SourcePart_0.ShowHacho.name, 0));
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        // Resetting the move target to the current position keeps Eli from walking off when he is
        // re-enabled later.
        _eliController.MoveTarget.position = _eliController.gameObject.transform.position;
        _eliController.AttackTarget = null;
        _eliController.gameObject.SetActive(false);
        _prontoController.gameObject.SetActive(false);
        StartCoroutine(_part_0_start_0(SourcePart_0.nachoActive));
        StartCoroutine(AnimationPlay(SourceCommon.Most2, 1, "up", 0));
        StartCoroutine(FilmHint(0, 0f, 1f));
        part_0 = true;
    }
    IEnumerator _part_0_start_0(float t)
    {
        yield return new WaitForSeconds(t);
        SourcePart_0.Nacho.SetTrigger("IntroStart");
    }
    /// <summary>
    /// Public trigger for Nacho's shot: plays the shot sound and fly particles and starts the slug
    /// flight, unless the intro was already ended and lockNachoFire set.
    /// </summary>
    public void NachoFireEvent()
    {
        if (!SourcePart_0.lockNachoFire)
        {
            SourcePart_0.NachoShoot.Play();
            SourcePart_0.Fly.Play();
            StartCoroutine(_part_0_start_1(0f));
        }
    }
    /// <summary>
    /// Spawns the slug and makes the camera follow it. The slug is given its type, parented to the
    /// sentinel and set to target the ally and neutral layers. After weitAfterFire the spline
    /// camera starts, and the wow stage follows after the FlyForSlug clip length plus weitWow.
    /// </summary>
    IEnumerator _part_0_start_1(float t)
    {
        yield return new WaitForSeconds(t);        
        StartCoroutine(AnimationPlay(MainCamera, 1, SourcePart_0.FlyForSlug.name, 0));
        SourcePart_0.Slug.gameObject.SetActive(true);

        int allyLayer = LayerMask.NameToLayer("AllyLayer");
        int neutralLayer = LayerMask.NameToLayer("NeutralLayer");

        // The slug type and the 1 are passed as given to the Slug model; their meaning lies in
        // that model.
        SourcePart_0.Slug.SetSlug(new Mivezo.Domain.Game.Units.Slugs.Slug(Mivezo.Configuration.SlugType.InfurnusGhoul, 1));
        SourcePart_0.Slug.Parent = SourceCommon._sentinelController;

        Mivezo.Game.Units.Slugs.SlugStrategy slugStrategy =
            new Mivezo.Game.Units.Slugs.EnemySlugStrategy(SourcePart_0.Slug, new int[] { allyLayer, neutralLayer });
        SourcePart_0.Slug.SetStrategy(slugStrategy);

        yield return new WaitForSeconds(SourcePart_0.weitAfterFire);
        SourcePart_0.SplineCamera.enabled = true;
        SourcePart_0.Nacho.SetTrigger("IntroEnd");
        StartCoroutine(_part_0_start_2(SourcePart_0.FlyForSlug.length + SourcePart_0.weitWow));
    }

    /// <summary>
    /// Plays the wow reveal and stops the spline camera; Pronto's first line appears 1 s later, and
    /// units return after the wow clip's length.
    /// </summary>
    IEnumerator _part_0_start_2(float t)
    {
        yield return new WaitForSeconds(t);
        StartCoroutine(AnimationPlay(SourcePart_0.wow.gameObject, 1, SourcePart_0.wowClip.name, 0));
        StartCoroutine(TextHint(1f, 0f, 0f, "icon_pronto", text[0]));
        SourcePart_0.SplineCamera.enabled = false;
        StartCoroutine(_part_0_start_3(SourcePart_0.wowClip.length));
    }

    /// <summary>
    /// Re-enables Eli and Pronto and walks them into place, Pronto at 0.5 s and Eli at 1 s. The
    /// "skip" hint comes at 1 s and the wall closes at 2 s.
    /// </summary>
    IEnumerator _part_0_start_3(float t)
    {
        yield return new WaitForSeconds(t);
        _eliController.gameObject.SetActive(true);
        _prontoController.gameObject.SetActive(true);
        SourcePart_0.wow.gameObject.SetActive(false);
        StartCoroutine(MoveTargetUnit(_prontoController, 4f, SourcePart_0.Pronto_point_0.position, 0.5f));
        StartCoroutine(MoveTargetUnit(_eliController, 4f, SourcePart_0.Eli_point_0.position, 1f));        
        StartCoroutine(SetActiveHelpTrue("skip", null, Vector3.zero, 1f));
        StartCoroutine(SetActiveTrue(SourcePart_0.wallAdded, 2f));
    }

    /// <summary>
    /// Jumps straight to where the intro would end: Eli and Pronto are placed on their end points
    /// with their animator rotations zeroed. The bridges are set, the checkpoint marker shown, the
    /// slug and particles hidden, and the wall closed.
    /// </summary>
    IEnumerator _part_0_skip(float t)
    {
        yield return new WaitForSeconds(t);        
        _eliController.gameObject.SetActive(true);
        _eliController.transform.position = SourcePart_0.Eli_point_0.position;
        _eliController.transform.rotation = SourcePart_0.Eli_point_0.rotation;
        _eliController.Animator.transform.localEulerAngles = Vector3.zero;
        _prontoController.gameObject.SetActive(true);
        _prontoController.transform.position = SourcePart_0.Pronto_point_0.position;
        _prontoController.transform.rotation = SourcePart_0.Pronto_point_0.rotation;
        _prontoController.Animator.transform.localEulerAngles = Vector3.zero;
        SourcePart_0.wow.gameObject.SetActive(false);
        StartCoroutine(AnimationPlay(SourceCommon.Most1, 1, "up", 0));
        StartCoroutine(AnimationPlay(SourceCommon.Most2, 1, "down", 0));
        SourcePart_2.Marker_ChekPoint_0.SetActive(true);
        StartCoroutine(SetActiveHelpFalse("skip", 1f));
        SourcePart_0.SplineCamera.enabled = false;        
        StartCoroutine(SetActiveTrue(SourcePart_0.wallAdded, 0f));
        // The slug may already have been destroyed, in which case its reference compares equal to
        // null and is left alone.
        if (SourcePart_0.Slug != null)
        {
            SourcePart_0.Slug.gameObject.SetActive(false);
        }
        SourcePart_0.Fly.gameObject.SetActive(false);
        StartCoroutine(HideFilmHint_0(0f));
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(this.GetType());
        InputEnable = false;
    }
    #endregion
    #region
    //part_1
    #region
    [System.Serializable]
    public class _part_1
    {
        public GameObject MiniMapPanel;
        [HideInInspector]
        public Color black = Color.black;        
        public Renderer shadow;
        public bool showShadowPlane = false;
        public GameObject MiniMapCamera;
        public GameObject Radar_Root;
        [HideInInspector]
        public bool MiniMapOpen = false;
        [HideInInspector]
        public bool MiniMapClose = false;
        [HideInInspector]
        public bool MiniMapOpenStoreOpen = false;
        public GameObject Marker_1_Loop;
        public Transform Pronto_point_1;
        public Transform[] objective;
    }
    public _part_1 SourcePart_1;
    #endregion
    /// <summary>
    /// Minimap stage, started once from Update. The minimap panel appears at 2.3 s and the radar
    /// pulses from 3.5 s, growing to 1.85 over 0.5 s, holding 0.5 s and shrinking over 0.5 s. The
    /// "radar" hint appears at 4.5 s, and the shadow plane is armed for Update to darken.
    /// </summary>
    IEnumerator _part_1_start(float t)
    {
        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        StartCoroutine(SetActiveTrue(SourcePart_1.MiniMapPanel, 2.3f));
        StartCoroutine(TransformScale(SourcePart_1.Radar_Root.transform, 1.85f, 0.5f, 0.5f, 3.5f, 0.5f));
        StartCoroutine(SetActiveHelpTrue("radar", null, Vector3.zero, 4.5f));
        SourcePart_1.showShadowPlane = true;
        SourcePart_1.shadow.gameObject.GetComponent<BoxCollider>().enabled = true;
        part_1 = false;
    }
    /// <summary>
    /// Runs when the minimap camera first becomes active. It removes the shadow plane, makes sure
    /// time runs at normal speed, shows the loop marker at 0.75 s and the "minimapback" hint at
    /// 2.75 s, and drops the radar hint.
    /// </summary>
    IEnumerator _part_1_start_1(float t)
    {
        yield return new WaitForSeconds(t);
        SourcePart_1.showShadowPlane = false;
        SourcePart_1.shadow.gameObject.GetComponent<BoxCollider>().enabled = false;
        SourcePart_1.shadow.gameObject.SetActive(false);
        Time.timeScale = 1f;
        StartCoroutine(SetActiveTrue(SourcePart_1.Marker_1_Loop, 0.75f));
        StartCoroutine(SetActiveHelpTrue("minimapback", null, Vector3.zero, 2.75f));
        StartCoroutine(SetActiveHelpFalse("radar", 0f));
        for (int a = 0; a < SourcePart_1.objective.Length; a++)
        {
            // Objectives pulse one after another. The first three start at 1 + a·0.5 s (1, 1.5 and
            // 2 s) and hold 0.4 s. Later ones start at 1 + a·0.4 s, so index 3 starts at 2.2 s and
            // index 4 at 2.6 s, and they hold 0.333 s.
            if (a < 3)
            {
                StartCoroutine(TransformScale(SourcePart_1.objective[a], 1.3f, 0.3f, 0.3f, 1f + a * 0.5f, 0.4f));
            }
            else
            {
                StartCoroutine(TransformScale(SourcePart_1.objective[a], 1.3f, 0.3f, 0.3f, 1f + a * 0.4f, 0.333f));
            }
        }
    }
    /// <summary>
    /// Runs when the minimap closes after being opened: it returns input and shows the move cross
    /// with its "move" hint at 0.5 s. It removes the minimap hints and sends Pronto ahead to
    /// Pronto_point_1.
    /// </summary>
    IEnumerator _part_1_start_2(float t)
    {
        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(false);
        CutSceneUse = false;
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(this.GetType());
        InputEnable = true;
        StartCoroutine(SetActiveTrue(SourcePart_0.MovePoint_cross, 0.5f));
        StartCoroutine(SetActiveHelpTrue("move", SourcePart_0.MovePoint_0, Vector3.zero, 0.5f));
        Help.DelHelp("minimapback");
        Help.DelHelp("radar");
        StartCoroutine(MoveTargetUnit(_prontoController, 7f, SourcePart_1.Pronto_point_1.position, 0.25f));
    }

    /// <summary>
    /// Pulses a transform after weit seconds: it DOTweens to scale over speedUp, holds for
    /// weitAfter, then returns over speedDown. A TextMesh, if present, is tinted green over 1 s and
    /// then back to the colour captured before the wait. The return scale is read after the wait,
    /// so an overlapping pulse on the same object can capture an enlarged scale.
    /// </summary>
    IEnumerator TransformScale(Transform obj, float scale, float speedUp, float speedDown, float weit, float weitAfter = 0.5f)
    {
        TextMesh tempText = obj.GetComponent<TextMesh>();
        Color startColor = Color.white;
        if (tempText != null)
        {
            startColor = tempText.color;
        }
        yield return new WaitForSeconds(weit);
        Vector3 oldScale = obj.localScale;
        obj.DOScale(Vector3.one * scale, speedUp);
        if (tempText != null)
        {
            tempText.DOColor(Color.green, 1);
        }
        yield return new WaitForSeconds(weitAfter);
        obj.DOScale(oldScale, speedDown);
        if (tempText != null)
        {
            tempText.DOColor(startColor, 1);
        }
    }

    #endregion
    #region
    //part_2
    #region
    [System.Serializable]
    public class _part_2
    {
        /// <summary>
        /// Explosion stage: Eli shoots a box, then a barrel whose blast knocks both heroes down,
        /// then picks up a health pack; gold and HP HUD pulses mark the rewards.
        /// </summary>
        public GameObject Marker_ChekPoint_0;
        public GameObject Marker_2_Loop;
        public Transform Pronto_point_2;
        public Transform Eli_point_1;
        public GameObject FixBarrel;
        public GameObject BoxEli;
        public BoxCollider BoxEliColl;
        public GameObject FixBarrelBorder;
        public GameObject BarrelEli;
        public BoxCollider BarrelEliColl;
        [HideInInspector]
        public bool KickParent = false;
        public Transform ExposionParent;
        public GameObject prf_Health = null;
        public Transform Pronto_point_3;
        public Transform Pronto_point_4;
        public Transform PlayerHUD;
        public Transform PlayerHP;
        public Transform MoneyHUD;
        public Transform NewPlayerHP;
        [HideInInspector]
        public bool GetMoney = false;
        [HideInInspector]
        public float OldMoneyCount;
    }
    public _part_2 SourcePart_2;
    #endregion
    /// <summary>
    /// Public entry into the explosion stage: sets Part_2 and takes terrain elements 0 and 1 out of
    /// the switchable set.
    /// </summary>
    public void SetPart2()
    {
        _cutScenePart = CutScenePart.Part_2;
        MoveTerrainElements(0, false);
        MoveTerrainElements(1, false);
    }
    /// <summary>
    /// Blocks all input and double tap, sends Eli to Eli_point_1, disables terrain movement and
    /// Pronto's controller, then hands over to _part_2_start_0 after 1.2 s.
    /// </summary>
    IEnumerator _part_2_start(float t)
    {
        yield return new WaitForSeconds(t);
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvent(InputEvent.DoubleTap);
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(this.GetType());
        InputEnable = false;
        
        StartCoroutine(MoveTargetUnit(_eliController, 7f, SourcePart_2.Eli_point_1.position, 0f));
        // The same move order is given again 0.1 s later, repeating it in case the first did not
        // take.
        StartCoroutine(MoveTargetUnit(_eliController, 7f, SourcePart_2.Eli_point_1.position, 0.1f));
        StartCoroutine(_part_2_start_0(1.2f));
        DisableMove();
        StartCoroutine(ProntoEnableDisable(false, 0));
    }
    /// <summary>
    /// Freezes Eli in place with a speed coefficient of 0 keyed by this type, which _part_2_skip
    /// and _part_5_start remove with the same key. It then turns autoattack and input back on,
    /// except double tap, and points the arrow at the box with its collider enabled.
    /// </summary>
    IEnumerator _part_2_start_0(float t)
    {
        yield return new WaitForSeconds(t);
        _eliController.Model.AddSpeedCoeficient(this.GetType(), 0f);
        _eliController.MoveTarget.position = _eliController.gameObject.transform.position;
        _eliController.UseAutoattack = true;
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(this.GetType());
        InputEnable = true;
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvent(InputEvent.DoubleTap);
        weitHand = 2.5f;
        Help.DisableHelp("fire", null);
        StartCoroutine(ShowArrow(SourcePart_2.BoxEli.transform.position + Vector3.up * 0.25f, 0));
        SourcePart_2.BoxEliColl.enabled = true;
        StartCoroutine(SetActiveFalseScale(SourcePart_2.Marker_ChekPoint_0, 0f));
    }
    /// <summary>
    /// Runs when the barrel is gone: Eli loses half his current health (800 becomes 400) and Pronto
    /// takes damage equal to half of his. The dialogue and explosion animator start, both heroes
    /// fall, and part_2 is set so skipping runs _part_2_skip.
    /// </summary>
    IEnumerator _part_2_start_1(float t)
    {
        yield return new WaitForSeconds(t);
        _eliController.Model.AddHealth(-_eliController.Model.Health * 0.5f, false);
        _prontoController.OnDamage(_prontoController.Model.Health * 0.5f, null);
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(this.GetType());
        InputEnable = false;

        StartCoroutine(TextHint(0, 0f, 1f, "icon_pronto", text[1]));
        SourcePart_2.ExposionParent.GetComponent<Animator>().enabled = true;
        _prontoController.transform.rotation = SourcePart_2.ExposionParent.rotation;
        _prontoController.Animator.transform.localEulerAngles = Vector3.zero;
        StartCoroutine(ProntoKick(0));
        _eliController.OnFallDown();
        EnableMove();
        part_2 = true;
    }

    /// <summary>
    /// End of the explosion cutscene when skipped: it removes Eli's freeze, stands Pronto and Eli
    /// up, and opens the barrel border. The arrow moves to the health pickup at 0.1 s and Pronto
    /// walks to point 3 at 1.5 s. The first loop marker is swapped for the second, and the first
    /// bridge is lowered.
    /// </summary>
    IEnumerator _part_2_skip(float t)
    {
        yield return new WaitForSeconds(t);
        _eliController.Model.RemoveSpeedCoeficient(this.GetType());
        StartCoroutine(ProntoEnableDisable(true, 0));
        StartCoroutine(ProntoUp(0));
        _eliController.OnStandUp();
        SourcePart_2.FixBarrelBorder.SetActive(false);
        StartCoroutine(ShowArrow(SourcePart_2.prf_Health.transform.position + Vector3.up * 0.5f, 0.1f));
        StartCoroutine(MoveTargetUnit(_prontoController, 6f, SourcePart_2.Pronto_point_3.position, 1.5f));
        StartCoroutine(HideFilmHint_0(0));
        StartCoroutine(SetActiveFalseScale(SourcePart_1.Marker_1_Loop, 0f));
        StartCoroutine(SetActiveTrue(SourcePart_2.Marker_2_Loop, 3f));
        _offScreenTarget.SwitchTarget(SourcePart_2.Marker_2_Loop.transform);
        StartCoroutine(AnimationPlay(SourceCommon.Most1, 1, "down", 0));
    }

    /// <summary>
    /// Public step when Eli reaches the move cross: stops autoattack and clears the move hint and
    /// cross. Pronto walks to point 2, the off-screen indicator points at the first loop marker,
    /// and Pronto's controller is switched off.
    /// </summary>
    public void ProntoPart1()
    {
        _eliController.UseAutoattack = false;
        Help.DisableHelp("move", null);
        StartCoroutine(SetActiveFalseScale(SourcePart_0.MovePoint_cross, 0f));
        StartCoroutine(MoveTargetUnit(_prontoController, 7f, SourcePart_2.Pronto_point_2.position, 0f));        
        StartCoroutine(ReplaceCurentTarget(SourcePart_1.Marker_1_Loop.transform, 0f));
        StartCoroutine(ProntoEnableDisable(false, 0f));
    }

    /// <summary>
    /// Public step that walks Pronto to Pronto_point_4, the point Temp later uses to decide whether
    /// to teleport him.
    /// </summary>
    public void ProntoPart3()
    {
        StartCoroutine(MoveTargetUnit(_prontoController, 7f, SourcePart_2.Pronto_point_4.position, 0f));
        _eliController.UseAutoattack = false;
    }
    #endregion
    //part_3
    #region
    #region
    [System.Serializable]
    public class _part_3
    {
        /// <summary>
        /// Sentinel-reveal stage settings; TimeUp is the delay in seconds before the second bridge
        /// opens and Pronto is kicked.
        /// </summary>
        public float CameraSpeed = 1f;
        public AnimationClip CutScene1;
        public float ProntoSpeed = 4f;
        public float EliSpeed = 4f;
        public float TimeUp = 1f;
        public Transform Pronto_point_5;
        public Transform Eli_point_3;
        public Transform Pronto_point_6;
        public Transform Eli_point_4;
        public Transform Eli_point_5;
        public Transform Sentinel_point_0;
    }
    public _part_3 SourcePart_3;
    #endregion
    
    /// <summary>
    /// Public entry into the sentinel stage: sets Part_3 and takes terrain elements 2 to 5 out of
    /// the switchable set; Temp later restores 4 and 5.
    /// </summary>
    public void SetPart3()
    {
        _cutScenePart = CutScenePart.Part_3;
        MoveTerrainElements(2, false);
        MoveTerrainElements(3, false);
        MoveTerrainElements(4, false);
        MoveTerrainElements(5, false);
    }    

    /// <summary>
    /// Enters cutscene mode with input and HUD off, marks part_3 for Fade, starts a fade, and
    /// begins the scripted part 0.5 s later.
    /// </summary>
    IEnumerator _part_3_start(float t)
    {
        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(this.GetType());
        InputEnable = false;
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        part_3 = true;
        _cameraFade.StartFade(new Color(0, 0, 0, 0), 0.2f, 0.5f, 0.5f);
        StartCoroutine(_part_3_start_0(0.5f));
    }

    /// <summary>
    /// Plays the CutScene1 camera clip at CameraSpeed, teleports Eli and Pronto to their start
    /// points and walks them forward. The first bridge opens at 1.5 s, the second at TimeUp, and
    /// Pronto is knocked down at TimeUp and stands 3 s later.
    /// </summary>
    IEnumerator _part_3_start_0(float t)
    {
        yield return new WaitForSeconds(t);        
        _cameraSmoothFollow.enabled = false;
        StartCoroutine(AnimationPlay(MainCamera, SourcePart_3.CameraSpeed, SourcePart_3.CutScene1.name, 0));
        _eliController.transform.position = SourcePart_3.Eli_point_3.position;
        _eliController.MoveTarget.position = _eliController.gameObject.transform.position;
        _eliController.AttackTarget = null;
        StartCoroutine(MoveTargetUnit(_eliController, SourcePart_3.EliSpeed, SourcePart_3.Eli_point_4.position));
        _prontoController.transform.position = SourcePart_3.Pronto_point_5.position;
        _prontoController.MoveTarget.position = _prontoController.gameObject.transform.position;
        StartCoroutine(MoveTargetUnit(_prontoController, SourcePart_3.ProntoSpeed, SourcePart_3.Pronto_point_6.position));
        StartCoroutine(AnimationPlay(SourceCommon.Most1, 0.8f, "up", 1.5f));
        StartCoroutine(SoundPlay(SourceCommon.Most1, SourceCommon.mostOpen, 1.5f));
        StartCoroutine(AnimationPlay(SourceCommon.Most2, 0.8f, "up", SourcePart_3.TimeUp));
        StartCoroutine(SoundPlay(SourceCommon.Most2, SourceCommon.mostOpen, SourcePart_3.TimeUp));
        StartCoroutine(ProntoKick(SourcePart_3.TimeUp));        
        StartCoroutine(ProntoUp(SourcePart_3.TimeUp + 3f));
        StartCoroutine(FilmHint(0, 0f, 1f));
        // The sentinel's line appears at 70% of the clip; a 10 s clip shows it at 7 s.
        StartCoroutine(TextHint(SourcePart_3.CutScene1.length - 0.3f * SourcePart_3.CutScene1.length, 0, 0f, "icon_sentinel", text[2]));
        // KickParent is only read by Update in Part_2, so in this stage the loop below carries
        // Pronto instead: 50 steps, each one frame long, moving his local position toward
        // ProntoKickTemp at 4 units per second.
        yield return new WaitForSeconds(SourcePart_3.TimeUp);
        int time = 0;
        while (time < 50)
        {
            _prontoController.transform.localPosition = Vector3.MoveTowards(_prontoController.transform.localPosition, ProntoKickTemp, Time.deltaTime * 4f);
            yield return new WaitForSeconds(Time.deltaTime);
            time++;
        }
    }

    /// <summary>
    /// Fixed local position in Pronto's parent space that the Part_3 loop moves him toward.
    /// </summary>
    Vector3 ProntoKickTemp = new Vector3(-11.285f, 0.231f, 22.162f);

    /// <summary>
    /// Skipped sentinel reveal: places Eli and the sentinel on their end points and clears Eli's
    /// target. Pronto stands up, the indicator is cleared, both bridges are raised, and the
    /// "select" hint is placed 1.9 units above the sentinel.
    /// </summary>
    IEnumerator _part_3_skip(float t)
    {
        yield return new WaitForSeconds(t);
        _eliController.transform.position = SourcePart_3.Eli_point_5.position;
        _eliController.MoveTarget.position = _eliController.transform.position;
        _eliController.transform.rotation = SourcePart_3.Eli_point_5.rotation;
        _eliController.Animator.transform.localEulerAngles = Vector3.zero;
        _eliController.AttackTarget = null;
        _prontoController.MoveTarget.position = _prontoController.transform.position;
        StartCoroutine(ProntoUp(0));
        _offScreenTarget.SwitchTarget(null);
        SourceCommon._sentinelController.transform.position = SourcePart_3.Sentinel_point_0.position;
        SourceCommon._sentinelController.transform.rotation = SourcePart_3.Sentinel_point_0.rotation;
        SourceCommon._sentinelController.Animator.transform.localEulerAngles = Vector3.zero;
        StartCoroutine(AnimationPlay(SourceCommon.Most1, 1, "up", 0));
        StartCoroutine(AnimationPlay(SourceCommon.Most2, 1, "up", 0));
        Help.ShowHelp("select", SourceCommon._sentinelController.transform, Vector3.up * 1.9f);
        weitHand = 2.5f;
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvent(InputEvent.DoubleTap);
    }

    #endregion
    //part_4
    #region
    [System.Serializable]
    public class _part_4
    {
        /// <summary>
        /// Sentinel fight and ambush stage; EnemyKick, TargetFalse, FixDtap and SwipeGo are runtime
        /// latches set by this class, not inspector values.
        /// </summary>
        public Animation Motor;
        public SphereCollider Area;
        public SphereCollider ProntoArea;
        public Mivezo.Game.Units.AreaTrigger.AreaTrigger ProntoAreaTrigger;
        public SphereCollider SentilelArea;
        public BoxCollider MostTouch;
        public AnimationClip TrixiIntro;
        public Transform SentilelReadyFire;
        public Transform SentilelGoHome;
        public Transform TrixieEnd;
        public GameObject Hand_DT;
        [HideInInspector]
        public bool EnemyKick = false;
        [HideInInspector]
        public bool TargetFalse = false;
        public Transform TrixiePoint_0;
        public GameObject EnemyGroup;
        public EnemyController[] Enemy;
        public CapsuleCollider[] _sphereEnemyColliderTouch;
        public SphereCollider[] _sphereEnemyArea;
        public Transform[] EnemyPoint;
        public Transform EliEnemyPoint;
        public Transform EliEnemyPoint_07;
        public Mivezo.Game.Environment.ExplosionEnvironmentController Fence;
        /// <summary>
        /// Seconds after the Trixie cutscene starts before the fence takes 10000 damage and the
        /// enemies advance.
        /// </summary>
        public float DestroyFence = 10;
        [HideInInspector]
        public bool FixDtap = false;
        [HideInInspector]
        public bool SwipeGo = false;        
    }
    public _part_4 SourcePart_4;
    #endregion
    
    /// <summary>
    /// Public step, also called from the Trixie cutscene. Each call while EnemyKick is set adds to
    /// coutFireMost, and from the first such call on it closes the second bridge and drops the
    /// motor. It re-arms Pronto's area, moving Pronto to Pronto_point_4 first if he is over 5 units
    /// away outside Part_5. Terrain elements 4 and 5 are restored on every call.
    /// </summary>
    public void Temp()
    {

        if (SourcePart_4.EnemyKick)
        {
            coutFireMost++;
        }
        if (coutFireMost >= 1)
        {
            StartCoroutine(AnimationPlay(SourceCommon.Most2, 1, "down", 0));
            StartCoroutine(SoundPlay(SourceCommon.Most2, SourceCommon.mostClose, 0));
            // Pronto is only relocated outside Part_5 and when off course; for example, 12 units
            // away teleports him and re-sends him to Pronto_point_6, while 3 units away leaves him
            // be.
            if (_cutScenePart != CutScenePart.Part_5 && Vector3.Distance(_prontoController.transform.position, SourcePart_2.Pronto_point_4.position) > 5f)
            {
                _prontoController.transform.position = SourcePart_2.Pronto_point_4.position;
                StartCoroutine(ProntoEnableDisable(true, 0.5f));
                StartCoroutine(MoveTargetUnit(_prontoController, 7f, SourcePart_3.Pronto_point_6.position, 0.5f));
            }
            SourcePart_4.Motor.Play("down");
            SourcePart_4.ProntoArea.enabled = true;
            SourcePart_4.ProntoAreaTrigger.enabled = true;
        }
        MoveTerrainElements(4, true);
        MoveTerrainElements(5, true);
    }

    /// <summary>
    /// Start of the sentinel fight: recentres the fight area and points the follow camera at the
    /// sentinel. Trixie is enabled, ordered to attack it and walked to the point the camera is
    /// currently focused on.
    /// </summary>
    IEnumerator _part_4_start(float t)
    {
        yield return new WaitForSeconds(t);
        SourcePart_4.Area.center = Vector3.zero;
        _cameraSmoothFollow.SetTarget(SourceCommon._sentinelController.transform);
        SourceCommon._trixieController.gameObject.SetActive(true);
        SourceCommon._trixieController.SetAttackTarget(SourceCommon._sentinelController.transform);
        StartCoroutine(MoveTargetUnit(SourceCommon._trixieController, 8f, _cameraSmoothFollow.transform.position - _cameraSmoothFollow.cameraOffset, 0));
    }

    IEnumerator _part_4_start_1(float t)
    {        
        yield return new WaitForSeconds(t);
        SourcePart_4.TargetFalse = true;
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(this.GetType());
        InputEnable = true;
        SourcePart_4.Hand_DT.transform.position = SourceCommon._sentinelController.transform.position;
        SourcePart_4.Hand_DT.SetActive(true);
    }

    /// <summary>
    /// One second after the sentinel is knocked down, input returns and TargetFalse makes Update
    /// watch Eli's attack-target marker.
    /// </summary>
    IEnumerator _part_4_start_1_fixDT(float t)
    {
        yield return new WaitForSeconds(t);
        SourcePart_4.TargetFalse = true;
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(this.GetType());
        InputEnable = true;
    }

    /// <summary>
    /// Started 3 s after the marker clears: enters cutscene mode, marks part_4 for Fade, fades, and
    /// runs the Trixie intro 0.5 s later.
    /// </summary>
    IEnumerator _part_4_start_cutScene(float t)
    {
        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(this.GetType());
        InputEnable = false;
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        part_4 = true;
        _cameraFade.StartFade(new Color(0, 0, 0, 0), 0.2f, 0.5f, 0.5f);
        StartCoroutine(_part_4_start_cutScene_0(0.5f));
    }

    /// <summary>
    /// Trixie intro: Trixie and Eli are placed on their end points and Temp closes the bridge. The
    /// TrixiIntro camera clip plays while the follow camera is retargeted to Eli for afterwards.
    /// The line appears at 5 s, Trixie walks at 8 s, and the enemy group appears 5 s before the
    /// clip ends (7 s for a 12 s clip).
    /// </summary>
    IEnumerator _part_4_start_cutScene_0(float t)
    {
        yield return new WaitForSeconds(t);        
        StartCoroutine(MoveTargetUnit(SourceCommon._trixieController, 6.5f, SourcePart_4.TrixieEnd.position, 0f));
        SourceCommon._trixieController.AttackTarget = null;
        SourceCommon._trixieController.transform.position = SourcePart_4.TrixieEnd.position;
        SourceCommon._trixieController.transform.rotation = SourcePart_4.TrixieEnd.rotation;
        SourceCommon._trixieController.Animator.transform.localEulerAngles = Vector3.zero;

        _eliController.transform.position = SourcePart_4.EliEnemyPoint_07.position;
        _eliController.transform.rotation = SourcePart_4.EliEnemyPoint_07.rotation;
        _eliController.Animator.transform.localEulerAngles = Vector3.zero;
        _eliController.MoveTarget.position = _eliController.gameObject.transform.position;
        // Called here with EnemyKick already set, so the bridge closes and Pronto's area is
        // re-armed during the cutscene.
        Temp();
        _cameraSmoothFollow.enabled = false;
        StartCoroutine(AnimationPlay(MainCamera, 1, SourcePart_4.TrixiIntro.name, 0));
        _cameraSmoothFollow.SetTarget(_eliController.MoveTarget);
        _cameraSmoothFollow.SetPlayer(_eliController.transform);
        StartCoroutine(FilmHint(0, 0f, 1f));
        StartCoroutine(TextHint(5f, 0, 0f, "icon_trixie", text[3]));
        StartCoroutine(MoveTargetUnit(SourceCommon._trixieController, 7f, SourcePart_4.TrixiePoint_0.position, 8f));
        StartCoroutine(SetActiveTrue(SourcePart_4.EnemyGroup, SourcePart_4.TrixiIntro.length - 5f));
        StartCoroutine(_part_4_start_2(SourcePart_4.DestroyFence));
    }

    /// <summary>
    /// Breaks the fence and sends each enemy to the EnemyPoint with the same index, staggered 0.5 +
    /// a/10 s (0.5, 0.6, 0.7 …), so EnemyPoint needs at least as many entries as Enemy.
    /// </summary>
    IEnumerator _part_4_start_2(float t)
    {
        yield return new WaitForSeconds(t);        
        SourcePart_4.Fence.OnDamage(10000, null);
        for (int a = 0; a < SourcePart_4.Enemy.Length; a++)
        {
            StartCoroutine(MoveTargetUnit(SourcePart_4.Enemy[a], 7, SourcePart_4.EnemyPoint[a].position, 0.5f + a / 10f));
        }
    }
    

    /// <summary>
    /// Skipped Trixie intro: Trixie and the sentinel are hidden and Eli and the enemies are placed
    /// on their points. The fence is removed, terrain movement disabled, Eli frozen and SwipeGo
    /// set. Swiping is allowed after 2 s, and moving Eli more than 1 unit then starts Part_5.
    /// </summary>
    IEnumerator _part_4_skip(float t)
    {
        yield return new WaitForSeconds(t);
        SourceCommon._trixieController.gameObject.SetActive(false);
        _eliController.transform.position = SourcePart_4.EliEnemyPoint.position;
        _eliController.transform.rotation = SourcePart_4.EliEnemyPoint.rotation;        
        _eliController.Animator.transform.localEulerAngles = Vector3.zero;
        _eliController.MoveTarget.position = _eliController.gameObject.transform.position;
        SourceCommon._sentinelController.gameObject.SetActive(false);
        StartCoroutine(AnimationPlay(SourceCommon.Most2, 1, "up", 0));
        if (SourcePart_4.Fence.gameObject.activeSelf)
        {
           SourcePart_4.Fence.gameObject.SetActive(false);
        }
        DisableMove();
        SourcePart_4.SwipeGo = true;
        SourcePart_4.EnemyGroup.SetActive(true);
        StartCoroutine(SetActiveHelpTrue("slide", null, Vector3.zero, 2f));
        _eliController.Model.AddSpeedCoeficient(this.GetType(), 0f);
        for (int a = 0; a < SourcePart_4.Enemy.Length; a++)
        {
            SourcePart_4.Enemy[a].transform.position = SourcePart_4.EnemyPoint[a].position;
            SourcePart_4.Enemy[a].transform.rotation = SourcePart_4.EnemyPoint[a].rotation;            
            SourcePart_4.Enemy[a].Animator.transform.localEulerAngles = Vector3.zero;            
        }
        yield return new WaitForSeconds(2);        
        _eliController.CanSwipe = true;
    }
    #endregion
    //part_5
    #region
    [System.Serializable]
    public class _part_5
    {
        /// <summary>
        /// Final battle and ending; Part_5_Go latches once every enemy reference is null.
        /// </summary>
        public AnimationClip EpicEnd;
        public float EliSpeed = 0;
        public Transform Eli_startPoint;
        public Transform Eli_endPoint;
        public Transform Kord_Point;
        public Transform Pronto_Point;
        public GameObject Explosion;
        public Mivezo.Game.Environment.ExplosionEnvironmentController[] Box;
        /// <summary>
        /// Gap in seconds between successive box explosions in the ending.
        /// </summary>
        public float weitExp = 0.25f;
        [HideInInspector]
        public bool Part_5_Go = false;
    }
    public _part_5 SourcePart_5;
    #endregion
   
    /// <summary>
    /// The freeze on Eli is removed before the wait so he can move at once. After t it enables
    /// enemy touch colliders, recentres their areas, turns on autoattack and Pronto, respawns the
    /// motor, brings Kord in after 1 s and re-enables terrain movement.
    /// </summary>
    IEnumerator _part_5_start(float t)
    {
        _eliController.Model.RemoveSpeedCoeficient(this.GetType());
        yield return new WaitForSeconds(t);
        Help.DisableHelp("slide", null);
        for (int a = 0; a < SourcePart_4._sphereEnemyColliderTouch.Length; a++)
        {
            // _sphereEnemyArea is indexed with the same counter, so it must be at least as long as
            // _sphereEnemyColliderTouch.
            SourcePart_4._sphereEnemyColliderTouch[a].enabled = true;
            SourcePart_4._sphereEnemyArea[a].center = Vector3.zero;
        }
        _eliController.UseAutoattack = true;
        _eliController.CanAttack = true;
        _prontoController.enabled = true;
        SourcePart_4.Motor.SendMessage("Respawn");
        SourceCommon._kordController.gameObject.SetActive(true);
        StartCoroutine(MoveTargetUnit(SourceCommon._kordController, 5f, _cameraSmoothFollow.transform.position - _cameraSmoothFollow.cameraOffset, 1f));
        EnableMove();
    }
    /// <summary>
    /// Started 3 s after the last enemy is gone: enters cutscene mode, fades, runs the ending 0.5 s
    /// later and marks part_5 for Fade.
    /// </summary>
    IEnumerator _part_5_start_CutScene(float t)
    {
        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(this.GetType());
        InputEnable = false;
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _cameraFade.StartFade(new Color(0, 0, 0, 0), 0.2f, 0.5f, 0.5f);
        StartCoroutine(_part_5_start_CutScene_0(0.5f));
        part_5 = true;        
    }

    /// <summary>
    /// Plays the EpicEnd camera clip and walks Eli slowly from start to end point. Pronto and Kord
    /// are placed with their controllers and ally areas off, so they hold their pose instead of
    /// reacting. Explosions follow at 3 s and Kord's line at 6.5 s.
    /// </summary>
    IEnumerator _part_5_start_CutScene_0(float t)
    {
        RisePlayCutSceneEvent(true);
        yield return new WaitForSeconds(t);
        _cameraSmoothFollow.enabled = false;
        StartCoroutine(AnimationPlay(MainCamera, 1, SourcePart_5.EpicEnd.name, 0));
        _eliController.transform.position = SourcePart_5.Eli_startPoint.position;
        _eliController.transform.rotation = SourcePart_5.Eli_startPoint.rotation;
        _eliController.Animator.transform.localEulerAngles = Vector3.zero;
        StartCoroutine(MoveTargetUnit(_eliController, 1f, SourcePart_5.Eli_endPoint.position, 0));
        StartCoroutine(MoveTargetUnit(_prontoController, 8, SourcePart_5.Pronto_Point.position, 0));
        _prontoController.AllyArea.GetComponent<SphereCollider>().enabled = false;
        _prontoController.AllyArea.enabled = false;
        _prontoController.enabled = false;
        _prontoController.transform.position = SourcePart_5.Pronto_Point.position;
        _prontoController.transform.rotation = SourcePart_5.Pronto_Point.rotation;
        _prontoController.Animator.transform.localEulerAngles = Vector3.zero;
        StartCoroutine(MoveTargetUnit(SourceCommon._kordController, 8, SourcePart_5.Kord_Point.position, 0));
        SourceCommon._kordController.AllyArea.GetComponent<SphereCollider>().enabled = false;
        SourceCommon._kordController.AllyArea.enabled = false;
        SourceCommon._kordController.enabled = false;
        SourceCommon._kordController.transform.position = SourcePart_5.Kord_Point.position;
        SourceCommon._kordController.transform.rotation = SourcePart_5.Kord_Point.rotation;
        SourceCommon._kordController.Animator.transform.localEulerAngles = Vector3.zero;
        StartCoroutine(_part_5_start_1(3));
        StartCoroutine(FilmHint(0, 0f, 1f));
        StartCoroutine(TextHint(6.5f, 0, 0f, "icon_kord", text[4]));
        
    }

    /// <summary>
    /// Explosion object at 0.55 s, Pronto's knock-down at 0.6 s, box explosions starting at once.
    /// </summary>
    IEnumerator _part_5_start_1(float t)
    {
        yield return new WaitForSeconds(t);
        StartCoroutine(ProntoKick(0.6f));
        StartCoroutine(SetActiveTrue(SourcePart_5.Explosion, 0.55f));
        StartCoroutine(_part_5_start_2(0));        
    }

    /// <summary>
    /// Each box takes 100 damage, then the next waits weitExp; four boxes with 0.25 finish by 0.75
    /// s.
    /// </summary>
    IEnumerator _part_5_start_2(float t)
    {
        yield return new WaitForSeconds(t);
        for (int a = 0; a < SourcePart_5.Box.Length; a++)
        {            
            SourcePart_5.Box[a].OnDamage(100f, null);
            yield return new WaitForSeconds(SourcePart_5.weitExp);
        }
    }

    /// <summary>
    /// Skipped ending: activating finish lets FixedUpdate run _part_End on its next step.
    /// </summary>
    IEnumerator _part_5_skip(float t)
    {
        RisePlayCutSceneEvent(false);
        yield return new  WaitForSeconds(t);
        finish.SetActive(true);
    }
  
    #endregion
    


    /// <summary>
    /// Stage blocks are checked in order within one frame, so when the Part_3 block switches to
    /// Part_4, the Part_4 block below already runs in the same frame.
    /// </summary>
    void Update()
    {
        
        if (_cutScenePart == CutScenePart.Part_0)
        {            
            // The spline camera accelerates only while the slug exists, is active and the spline
            // is enabled.
            if (SourcePart_0.Slug != null && SourcePart_0.Slug.gameObject.activeSelf && SourcePart_0.SplineCamera.enabled)
            {
                if (SourcePart_0.SplineCamera.speed < SourcePart_0.MaxSpeedUp)
                {
                    SourcePart_0.SplineCamera.speed += SourcePart_0.speedUp * Time.deltaTime;
                }                
            }
            // A destroyed slug compares equal to null; the first time that happens the spline
            // stops and the camera shakes for 2 s.
            if (SourcePart_0.Slug == null && !SourcePart_0.doorExp)
            {
                SourcePart_0.doorExp = true;
                SourcePart_0.SplineCamera.enabled = false;                
                DoShake(2f);
            }            
            // Checked after the slug tests, so the intro coroutine starts on the first Part_0
            // frame.
            if (!Part_0)
            {
                Part_0 = true;
                StartCoroutine(_part_0_start(0));
            }
        }

        if (_cutScenePart == CutScenePart.Part_1)
        {
            if (!Part_1)
            {
                Part_1 = true;
                StartCoroutine(_part_1_start(0));
            }

            // While the minimap is open, Eli's move target is pinned to his position so taps on
            // the map do not move him.
            if (SourcePart_1.MiniMapCamera.activeSelf)
            {
                _eliController.MoveTarget.position = _eliController.transform.position;
            }

            // The shadow darkens only while the HUD is shown; cutscene mode is re-asserted if
            // something turned it off.
            if (SourcePart_1.showShadowPlane && HUDPanel.activeSelf)
            {
                if (!CutSceneUse)
                {
                    gameController.PlayCutScene(true);
                    CutSceneUse = true;
                }
                // Alpha rises by 2 per second; from 0 it passes 0.75 after about 0.375 s and then
                // stops changing.
                if (SourcePart_1.black.a < 0.75f)
                {
                    SourcePart_1.black.a += Time.deltaTime * 2;
                    SourcePart_1.shadow.material.color = SourcePart_1.black;
                }
            }

            // Minimap opened for the first time; MiniMapOpen latches so _part_1_start_1 runs once.
            if (SourcePart_1.MiniMapCamera.activeSelf && !SourcePart_1.MiniMapOpen)
            {
                SourcePart_1.MiniMapOpen = true;
                StartCoroutine(_part_1_start_1(0));
            }
            // While the app store popup covers the open minimap, the help layer is hidden; it is
            // shown again once the popup closes.
            if (SourcePart_1.MiniMapOpen && PopupAppStore.activeSelf)
            {
                if (!SourcePart_1.MiniMapOpenStoreOpen)
                {
                    SourcePart_1.MiniMapOpenStoreOpen = true;
                    Help.HideLayer();
                }
            }
            else
            {
                if (SourcePart_1.MiniMapOpenStoreOpen)
                {
                    SourcePart_1.MiniMapOpenStoreOpen = false;
                    Help.ShowLayer();
                }
            }
            // Minimap closed after having been opened; MiniMapClose latches so _part_1_start_2
            // runs once.
            if (SourcePart_1.MiniMapOpen && !SourcePart_1.MiniMapClose && !SourcePart_1.MiniMapCamera.activeSelf)
            {
                SourcePart_1.MiniMapClose = true;
                StartCoroutine(_part_1_start_2(0));
            }
        }

        // Explosion stage sequence: box destroyed, then barrel destroyed, then health picked up.
        // Each reference is nulled once handled, so its branch fires once.
        if (_cutScenePart == CutScenePart.Part_2)
        {
            if (!Part_2)
            {
                Part_2 = true;
                StartCoroutine(_part_2_start(0));
            }

            if (SourcePart_2.BoxEli != null)
            {
                // Box gone: the hint timer restarts, the arrow moves over the barrel and the
                // barrel becomes hittable.
                if (!SourcePart_2.BoxEli.activeSelf)
                {
                    weitHand = 2.5f;
                    Help.DisableHelp("fire", null);
                    SourcePart_2.BoxEli = null;
                    StartCoroutine(ShowArrow(SourcePart_2.BarrelEli.transform.position + Vector3.up * 0.5f, 0));
                    SourcePart_2.BarrelEliColl.enabled = true;
                }
            }

            if (SourcePart_2.BarrelEli != null)
            {
                // Barrel gone: the arrow is hidden, the health pickup appears and the explosion
                // cutscene starts.
                if (!SourcePart_2.BarrelEli.activeSelf)
                {
                    SourcePart_2.BarrelEli = null;
                    StartCoroutine(HideArrow(0));
                    SourcePart_2.prf_Health.SetActive(true);
                    weitHand = 2.5f;
                    Help.DisableHelp("fire", null);
                    StartCoroutine(_part_2_start_1(0));
                }
            }

            if (SourcePart_2.prf_Health != null)
            {
                // Health pickup taken after box and barrel are done: the HP bar pulses and the
                // arrow hides.
                if (!SourcePart_2.prf_Health.activeSelf && SourcePart_2.BarrelEli == null && SourcePart_2.BoxEli == null)
                {
                    SourcePart_2.prf_Health = null;
                    StartCoroutine(TransformScale(SourcePart_2.NewPlayerHP, 1.4f, 0.66f, 0.66f, 0f, 0.75f));
                    StartCoroutine(HideArrow(0));
                }
            }

            // Pronto is eased toward the explosion parent each frame with factor 6·deltaTime,
            // about 0.1 at 60 fps, while his rotation is snapped to it.
            if (SourcePart_2.KickParent)
            {
                _prontoController.transform.position = Vector3.Slerp(_prontoController.transform.position, SourcePart_2.ExposionParent.position, Time.deltaTime * 6f);
                _prontoController.transform.rotation = SourcePart_2.ExposionParent.rotation;
                _prontoController.Animator.transform.localEulerAngles = Vector3.zero;
            }

            // First change in gold pulses the money HUD; GetMoney keeps it to one pulse.
            if (!SourcePart_2.GetMoney)
            {
                if (SourcePart_2.OldMoneyCount != CytaVan.Core.MonoSingleton<Mivezo.App.AppController>.Instance.Model.Wallet.Gold)
                {
                    SourcePart_2.GetMoney = true;
                    StartCoroutine(TransformScale(SourcePart_2.MoneyHUD, 1.2f, 0.66f, 0.66f, 0f, 0.75f));
                }
            }

            // weitHand counts down idle time; stage code resets it to 2.5 s or 10 s.
            if (weitHand >= 0)
            {
                weitHand -= Time.deltaTime;
            }
            // Once the timer runs out, the "fire" hint is re-shown each frame over the arrow while
            // the barrel remains; for example, 2.5 s after the arrow moves to the barrel.
            if (weitHand < 0 && SourcePart_2.BarrelEli != null && Arrow.activeSelf)
            {
                Help.ShowHelp("fire", Arrow.transform, Vector3.zero);
            }
        }

        if (_cutScenePart == CutScenePart.Part_3)
        {
            if (!Part_3)
            {
                Part_3 = true;
                StartCoroutine(_part_3_start(0));
                // A longer 10 s wait before the first "select" hint in the sentinel stage.
                weitHand = 10f;
            }
            if (weitHand >= 0)
            {
                weitHand -= Time.deltaTime;
            }
            // The sentinel gaining an attack target, which happens when the player selects it,
            // moves the tutorial to Part_4 and removes the "select" hint.
            if (_cutScenePart != CutScenePart.Part_4 && SourceCommon._sentinelController.AttackTarget != null)
            {
                _cutScenePart = CutScenePart.Part_4;
                Help.DisableHelp("select", null);
            }
        }

        if (_cutScenePart == CutScenePart.Part_4)
        {
            if (!Part_4)
            {
                Part_4 = true;
                CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvent(InputEvent.DoubleTap);
                StartCoroutine(_part_4_start(0));
                Help.DisableHelp("select", null);
            }

            // When the sentinel's health drops to 500 or below, it is made invulnerable and blind
            // and its area is lifted 25 units. It falls, and Eli, Pronto and Trixie stop fighting,
            // with Trixie told to hold position. Touches are blocked and input returns 1 s later.
            if (!SourcePart_4.EnemyKick && SourceCommon._sentinelController.Model.Health <= 500)
            {
                SourcePart_4.EnemyKick = true;
                SourceCommon._sentinelController.Model.Invulnerability = true;
                SourceCommon._sentinelController.SetViewRadius(0);
                SourceCommon._sentinelController.AttackTarget = null;
                SourceCommon._sentinelController.SetAttackTarget(null);
                SourcePart_4.SentilelArea.center += Vector3.up * 25f;
                SourceCommon._sentinelController.OnFallDown();
                _eliController.UseAutoattack = false;
                _eliController.CanAttack = false;
                _eliController.DamageSystem.Clear();
                _eliController.AttackTarget = null;
                _eliController.SetAttackTarget(null);
                SourceCommon._sentinelController.enabled = false;
                _prontoController.SetAttackTarget(null);
                _prontoController.enabled = false;
                StartCoroutine(MoveTargetUnit(SourceCommon._trixieController, 8f, SourceCommon._trixieController.transform.position, 0.3f));
                SourceCommon._trixieController.SetAttackTarget(null);
                SourceCommon._trixieController.enabled = false;
                SourcePart_4.MostTouch.enabled = false;
                
                SourceCommon._sentinelTouch.enabled = false;
                Help.DisableHelp("select", null);
                StartCoroutine(_part_4_start_1_fixDT(1f));
            }

            // timer throttles Trixie's re-targeting before the knock-down: once over 0.5 s she is
            // ordered onto the sentinel and the timer resets, so retries happen about twice a
            // second.
            timer += Time.deltaTime;
            if (!SourcePart_4.EnemyKick && SourceCommon._trixieController.AttackTarget != SourceCommon._sentinelController.transform)
            {
                if (timer > 0.5f)
                {
                    SourceCommon._trixieController.SetAttackTarget(SourceCommon._sentinelController.transform);
                    timer += Time.deltaTime;
                    if (timer > 0.5f)
                    {
                        timer = 0f;
                    }
                }
            }

            // After the knock-down, Trixie's attack target is cleared whenever it is set again.
            if (SourcePart_4.EnemyKick && SourceCommon._trixieController.AttackTarget != null)
            {
                SourceCommon._trixieController.SetAttackTarget(null);
            }

            // Speed cap applied only outside cutscene mode, so scripted moves inside cutscenes
            // keep their own speeds.
            if (!CutSceneUse)
            {
                for (int a = 0; a < SourceCommon.CustomSpeed.Length; a++)
                {
                    if (SourceCommon.CustomSpeed[a] != null && SourceCommon.CustomSpeed[a].speed > SourceCommon.newSpeed)
                    {
                        SourceCommon.CustomSpeed[a].speed = SourceCommon.newSpeed;
                    }
                }
            }

            // While Eli's target marker is active, his target is cleared once after 5 s. When the
            // marker disappears, the hand hint is removed and input is locked. Terrain movement
            // returns, the sentinel stands and is repeatedly ordered home between 1.6 and 3.8 s,
            // and the Trixie cutscene starts at 3 s.
            if (SourcePart_4.TargetFalse)
            {
                if (SourceCommon._eliAttackTarget.activeSelf)
                {
                    if (!SourcePart_4.FixDtap)
                    {
                        SourcePart_4.FixDtap = true;
                        StartCoroutine(EliReadyFire(5f));
                    }
                }
                else
                {
                    SourcePart_4.TargetFalse = false;
                    StartCoroutine(SetActiveFalse(SourcePart_4.Hand_DT, 0f));
                    CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(this.GetType());
                    InputEnable = false;
                    EnableMove();
                    SourceCommon._sentinelController.OnStandUp();
                    StartCoroutine(MoveTargetUnit(SourceCommon._sentinelController, 5f, SourcePart_4.SentilelGoHome.position, 1.6f));
                    StartCoroutine(MoveTargetUnit(SourceCommon._sentinelController, 5f, SourcePart_4.SentilelGoHome.position, 2f));
                    StartCoroutine(MoveTargetUnit(SourceCommon._sentinelController, 5f, SourcePart_4.SentilelGoHome.position, 2.4f));
                    StartCoroutine(MoveTargetUnit(SourceCommon._sentinelController, 5f, SourcePart_4.SentilelGoHome.position, 2.8f));
                    StartCoroutine(MoveTargetUnit(SourceCommon._sentinelController, 5f, SourcePart_4.SentilelGoHome.position, 3f));
                    StartCoroutine(MoveTargetUnit(SourceCommon._sentinelController, 5f, SourcePart_4.SentilelGoHome.position, 3.8f));
                    StartCoroutine(_part_4_start_cutScene(3f));
                }
            }
            if (weitHand >= 0)
            {
                weitHand -= Time.deltaTime;
            }
            // Before the knock-down, the "select" hint is shown over the sentinel once the idle
            // timer expires, unless Eli's target marker is active within 1 unit of the sentinel.
            if (weitHand < 0)
            {
                if (!SourcePart_4.EnemyKick)
                {
                    if (!SourceCommon._eliAttackTarget.activeSelf || Vector3.Distance(SourceCommon._eliAttackTarget.transform.position, SourceCommon._sentinelController.transform.position) > 1)
                    {
                        Help.ShowHelp("select", SourceCommon._sentinelController.transform, Vector3.up * 1.9f);
                    }
                    else
                    {
                        Help.DisableHelp("select", null);
                    }
                }
            }

            // After the skipped Trixie intro, a swipe that carries Eli more than 1 unit from
            // EliEnemyPoint starts Part_5.
            if (_eliController.CanSwipe && SourcePart_4.SwipeGo && Vector3.Distance(_eliController.transform.position, SourcePart_4.EliEnemyPoint.position) > 1f)
            {
                _cutScenePart = CutScenePart.Part_5;
            }
            if (SourcePart_4.EnemyKick)
            {

                // During the kicked phase, the store popup hides the help layer unless the confirm
                // popup is showing; storeHelpHidden makes the layer come back once when the store
                // closes.
                if (PopupAppStore.activeSelf)
                {

                    if (!PopupConfirmShow)
                    {
                        Debug.Log("PopupConfirmShow_Slide_Show");
                        storeHelpHidden = true;
                        Help.HideLayer();
                    }
                }
                else
                {
                    if (storeHelpHidden)
                    {
                        Debug.Log("PopupConfirmShow_Hide_Slede");
                        storeHelpHidden = false;
                        Help.ShowLayer();
                    }
                }
            }
        }

        if (_cutScenePart == CutScenePart.Part_5)
        {
            if (!Part_5)
            {
                Part_5 = true;
                StartCoroutine(_part_5_start(0));
            }

            
            // Eli is healed 10 per frame below 800 health (about 600 per second at 60 fps) and
            // starts attacking if idle; Pronto is healed the same way below 250.
            if (_eliController.Model.Health < 800)
            {
                _eliController.Model.AddHealth(10f, false);
                if (_eliController.AttackTarget == null)
                {
                    _eliController.OnBeginAttack();
                }
            }

            if (_prontoController.Model.Health < 250)
            {
                _prontoController.Model.AddHealth(10f, false);
            }

            timer += Time.deltaTime;
            if (!SourcePart_5.Part_5_Go)
            {
                // heckFA counts null enemies, meaning destroyed ones. Because the test sits inside
                // the loop, it can only match on the last index when every earlier entry was also
                // null; then Eli stops fighting and the ending starts 3 s later.
                int heckFA = 0;
                for (int a = 0; a < SourcePart_4.Enemy.Length; a++)
                {
                    if (SourcePart_4.Enemy[a] == null)
                    {
                        heckFA++;
                    }
                    if (heckFA == SourcePart_4.Enemy.Length)
                    {
                        SourcePart_5.Part_5_Go = true;
                        _eliController.UseAutoattack = false;
                        _eliController.SetAttackTarget(null);
                        _eliController.CanSwipe = false;
                        StartCoroutine(_part_5_start_CutScene(3));
                    }
                }
                

                timer += Time.deltaTime;
                if (timer > 0.5f)
                {
                    timer = 0f;
                }
            }

            // While time is slowed or paused, the "handfinish" hint shows unless the confirm or
            // store popup is open.
            if (Time.timeScale < 1)
            {
                if (PopupConfirm.activeSelf || PopupAppStore.activeSelf)
                {
                    Help.DisableHelp("handfinish", null);
                }
                else
                {
                    Help.ShowHelp("handfinish", null, Vector3.zero);
                }
            }
            

            if (!CutSceneUse)
            {              
                for (int a = 0; a < SourceCommon.CustomSpeed.Length; a++)
                {
                    if (SourceCommon.CustomSpeed[a] != null && SourceCommon.CustomSpeed[a].speed > SourceCommon.newSpeed)
                    {
                        SourceCommon.CustomSpeed[a].speed = SourceCommon.newSpeed;
                    }
                }
            }
        }


        // Camera shake runs only while the follow camera is off. Each frame the camera is reset to
        // the position DoShake captured and offset by a random point within RadiusShake, or by a
        // point eased toward one when SmoothShake is set. Offsets are not added while time is
        // paused.
        if (!_cameraSmoothFollow.enabled)
        {
            if (timerShake > 0)
            {
                newCameraPos = oldCameraPos;
                if (timerShake > 0)
                {
                    timerShake -= Time.deltaTime;
                    if (Time.timeScale > 0)
                    {
                        if (!SmoothShake)
                        {
                            Shake = Random.insideUnitSphere * RadiusShake;
                        }
                        else
                        {
                            Shake = Vector3.Lerp(Shake, Random.insideUnitSphere * RadiusShake, Time.deltaTime * ReduceSmooth);
                        }
                        newCameraPos += Shake;
                    }
                }
                else
                {
                    if (Shake != Vector3.zero)
                    {//fix for lerp
                        Shake = Vector3.zero;
                        newCameraPos = oldCameraPos;
                    }
                }
                MainCamera.transform.position = newCameraPos;
            }
        }

        //popup
        if (PopupConfirm.activeSelf)
        {
            // Records that the confirm popup is showing, so its closing can be detected below.
            if (!PopupConfirmShow)
            {
                PopupConfirmShow = true;
            }
        }
        else if (!PopupConfirm.activeSelf && PopupConfirmShow)
        {
            // The popup going from shown to hidden by any route calls No, which resumes time and
            // restores the buttons.
            PopupConfirmShow = false;
            No();
        }
    }

    #region
    //popup
    #region
    public void SkipTutor()
    {
        // Ignored while the UI camera is off, so the skip popup cannot open during cutscenes.
        if (!UICamera.GetComponent<Camera>().enabled)
        {
            return;
        }

        // Stop the timer
        Time.timeScale = 0f;

        // Show the popup
        PopupConfirm.SetActive(true);
        HUDPanel.SetActive(false);
        Help.DisableHelp("radar", null);

        // Configure buttons
        btnYes.targetObject = this.gameObject;
        btnYes.messageName = "Yes";
        btnNo.targetObject = this.gameObject;
        btnNo.messageName = "No";

        PopupConfirmText.text = CytaVan.Core.MonoSingleton<CytaVan.Core.Localization>.Instance["defeat_skip_desc"];

        gameController.PlayCutScene(true);
        CutSceneUse = true;
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Confirmed skip of the whole tutorial: records completion under the same PlayerPrefs key as
    /// _part_End, returns input and unsubscribes the skip event. It keeps time stopped, shows the
    /// loading screen, turns both cameras off and asks the game controller to skip the mission.
    /// </summary>
    public void Yes()
    {
        //IsSkipTutorial - true
        PlayerPrefs.SetInt(typeof(ShaneTutor_0_1).Name, 1);

        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(this.GetType());
        InputEnable = true;

        CytaVan.Core.DonDestroyMonoSingleton<InputManager>.Instance.SkipTutorEvent -= SkipTutor;

        gameController.PlayCutScene(false);
        CutSceneUse = false;

        RisePlayCutSceneEvent(false);

        Time.timeScale = 0f;
        LoadingScreen.SetActive(true);
        UICamera.GetComponent<Camera>().enabled = false;
        MainCamera.GetComponent<Camera>().enabled = false;
        SourcePart_1.shadow.enabled = false;

        _eliController.CanSwipe = true;
        gameController.SkipMission();
    }

    /// <summary>
    /// Declined skip: resumes time, points the buttons back at the popup's own handlers, hides the
    /// popup, leaves cutscene mode and shows the radar hint again after 0.5 s.
    /// </summary>
    public void No()
    {
        // Start the timer again
        Time.timeScale = 1f;
        PopupConfirmShow = false;
        // Reset the buttons
        btnYes.targetObject = PopupConfirm;
        btnYes.messageName = "OnBtnAcceptClick";
        btnNo.targetObject = PopupConfirm;
        btnNo.messageName = "OnBtnDeclineClick";
        // Hide the popup
        StartCoroutine(SetActiveHelpTrue("radar", null, Vector3.zero, 0.5f));
        PopupConfirm.SetActive(false);
        gameController.PlayCutScene(false);
        CutSceneUse = false;
        Time.timeScale = 1f;
    }

    #endregion
    /// <summary>
    /// Public step that removes the "handfinish" hint for good.
    /// </summary>
    public void End()
    {
        Help.DelHelp("handfinish");
    }

    [HideInInspector]
    public bool MiniMapOpen = false;
    [HideInInspector]
    public bool MiniMapClse = false;
    /// <summary>
    /// Idle countdown before a hint is re-shown; reset by stage code and decremented in Update.
    /// </summary>
    float weitHand;
    bool storeHelpHidden = false;
    int coutFireMost;
    /// <summary>
    /// Shared by the Part_4 re-targeting throttle and the Part_5 block.
    /// </summary>
    float timer = 0.4f;

    /// <summary>
    /// Remaining shake time; positive only after DoShake and counted down in Update.
    /// </summary>
    float timerShake;
    public float RadiusShake = .1f;
    public float TimeShake = .5f;
    public bool SmoothShake = false;
    public float ReduceSmooth = 1f;
    Vector3 newCameraPos;
    Vector3 oldCameraPos;
    Vector3 Shake = Vector3.zero;

    /// <summary>
    /// Starts a camera shake from the current camera position, lasting timer seconds, or TimeShake
    /// when given 0; the intro calls it with 2 when the slug is destroyed.
    /// </summary>
    public void DoShake(float timer = 0)
    {
        oldCameraPos = MainCamera.transform.position;
        if (timer == 0)
        {
            timerShake = TimeShake;
        }
        else
        {
            timerShake = timer;
        }
    }
    #endregion


}

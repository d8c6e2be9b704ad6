/*
 * Runs a multi-stage in-level cutscene as a polled state machine. _cutScenePart names the current
 * stage, Update watches signal objects to advance it, and timed coroutines play camera clips, gate
 * animations, unit moves and dialogue hints. Each stage pairs a _part_N_start coroutine, which
 * plays the scripted version, with a _part_N_skip coroutine, which puts units and gates straight
 * into the same end state. Fade is the shared exit: it runs when a hint's display time runs out,
 * cancels pending coroutines, runs the skip routine for whichever lowercase part_ flag is set,
 * then hands control back through _part_0.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan.Core.Input;
using System.Collections;
using CytaVan.UI.Camera;
using Mivezo.UI.Game;
using Mivezo.Core;
using Mivezo.Scene;
using Mivezo.UI.Game.Camera;
using Mivezo.Game.Units.Ally;
using Mivezo.Game.Units.Enemy;
using Mivezo.UI.Popup.Methods;

public class CutScene_6_2 : MivezoCutScene
{
    /// <summary>
    /// Stage values. Start reads the inspector value to pick an entry point, and the code moves it
    /// forward through Part_0 to Part_6.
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
    /// One-shot guards for Update. Each keeps its stage's start coroutine, or the gate reopening,
    /// from being scheduled again on later frames while _cutScenePart stays on that stage.
    /// </summary>
    bool Part_0;
    bool Part_1;
    bool Part_2;
    bool Part_3;
    bool Part_4;
    bool Part_5;
    bool Part_6;
    bool Part_7;

    [SerializeField]
    private GameController gameController;

    public GameObject HUDPanel;
    GameObject MainCamera, UICamera;
    CameraFade _cameraFade;
    public GameObject _fade;
    CameraSmoothFollow _cameraSmoothFollow;

    EliController _eliController;
    TwistController _twistController;
    NachoController _nachoController;

    public GameObject finish;
    public AnimationClip AninationStartScene;

    /// <summary>
    /// Entries of text are passed to TextHint as localization keys. The code indexes them from 0 to
    /// 9, so the array needs at least ten entries.
    /// </summary>
    public Transform[] Objective;
    public string[] text;

    /// <summary>
    /// Marks which stage's skip route Fade takes. The gate methods and the start coroutines set
    /// these flags, and Fade clears each one after using it.
    /// </summary>
    bool part_0;
    bool part_1;
    bool part_2;
    bool part_3;
    bool part_4;
    bool part_5;
    bool part_6;

    //part_0
    public Transform wist_gate_point_0;
    public SentinelController[] bandit_part_0;

    public GameObject wave_part_0_1;
    public GameObject wave_part_0_2;
    public GameObject wave_part_0_3;
    /// <summary>
    /// The underscored wave objects are only polled by Update as signals. When one is found active,
    /// it is switched off again and the stage advances. The unprefixed ones are switched on by this
    /// script.
    /// </summary>
    public GameObject _wave_part_0_1;
    public GameObject _wave_part_0_2;
    public GameObject _wave_part_0_3;
    public Transform wist_go_point_0;
    public GameObject TowerGate_1;
    public GameObject TowerGate_2;
    public GameObject TowerGate_3;
    public AnimationClip OpenDoorView_1;
    public AnimationClip GoGate_2;

    public Transform wist_gate_point_1;
    public Transform wist_go_point_1;

    public AnimationClip GoGate_3;
    public Transform wist_gate_point_2;
    public AnimationClip GoGate_4;
    public Transform nacho_gate_point_0;
    public Transform wist_go_point_2;

    public AnimationClip TowerGateOpen;
    public AnimationClip TowerGateClose;

    public SentinelController[] bandit_part_1;

    public Transform[] bandit_part_1_point;

    /// <summary>
    /// Every second during the wave stages, these transforms are moved onto Eli's position.
    /// </summary>
    public Transform[] WavePointEnd;
    /// <summary>
    /// Shared by the Part_0, Part_1 and Part_3 branches of Update. It is reset to 0 once it passes
    /// 1 second, so the WavePointEnd update runs roughly once per second.
    /// </summary>
    float timer;

    void Start()
    {
        // Puts the game into cutscene mode: the controller flag is set, input is disabled, and the
        // UI camera and HUD are hidden until ShowUIAuto or _part_End restores them.
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        MainCamera = GameObject.Find("MainCamera");
        UICamera = GameObject.Find("UICamera");
        UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _eliController = FindObjectOfType<EliController>();
        _twistController = FindObjectOfType<TwistController>();
        _nachoController = FindObjectOfType<NachoController>();

        // Points the skip button at this object and turns off camera following, so the scripted
        // camera animations can drive MainCamera.
        _cutSceneView.SkipButton.targetObject = gameObject;
        _cameraFade = MainCamera.GetComponent<CameraFade>();
        _cameraSmoothFollow = MainCamera.GetComponent<CameraSmoothFollow>();
        _cameraSmoothFollow.enabled = false;
        _cameraFade.StartFade(new Color(0, 0, 0, 1), 1, 0.1F, 2);

        if (_cutScenePart == CutScenePart.Part_0)
        {
            // Sets the skip route for the opening even when there is no start clip, because Fade
            // checks part_0.
            part_0 = true;
            if (AninationStartScene)
            {
                MainCamera.GetComponent<UnityEngine.Animation>().Play(AninationStartScene.name);
                // The hint shows 2 seconds in and hides when the clip ends. With a 10 second clip,
                // it appears at 2 and hides at 2 + 8 = 10.
                StartCoroutine(TextHint(2, AninationStartScene.length - 2, "icon_twist", text[0]));
                StartCoroutine(MoveTargetEnemy(_twistController, 4, wist_gate_point_0.position, 6));

                StartCoroutine(TextHint(8, 0, "icon_sentinel", text[1]));
                StartCoroutine(TextHint(14, 0, "icon_sentinel", text[2]));
                StartCoroutine(SetActiveTrue(wave_part_0_1, 16));
                for (int i = 0; i < bandit_part_0.Length; i++)
                {
                    // The target is Eli's position as a Vector3 copied now at Start, not where Eli
                    // stands 16.5 seconds later.
                    StartCoroutine(MoveTargetEnemy(bandit_part_0[i], 4, _eliController.transform.position, 16.5F));
                }
            }
            else
            {
                StartCoroutine(TextHint(2, 4, "icon_eli", text[0]));
            }
        }

        // Entering at Part_2 sets up the state that the earlier stages would leave. The first
        // bandits are killed with overwhelming damage, Twist is placed at the gate, and control is
        // returned after 0.11 seconds.
        if (_cutScenePart == CutScenePart.Part_2)
        {
            for (int i = 0; i < bandit_part_0.Length; i++)
            {
                bandit_part_0[i].OnDamage(10000F, null);
            }
            _twistController.transform.position = wist_gate_point_0.position;

            StartCoroutine(_part_0(0.11F, 1.5F));
        }

        // Entering at Part_5 places Twist and Eli past the second gate and opens gates 1 and 2.
        if (_cutScenePart == CutScenePart.Part_5)
        {
            _twistController.transform.position = wist_go_point_1.position;
            _eliController.transform.position = wist_gate_point_1.position;
            StartCoroutine(AnimationPlay(TowerGate_1, 1, TowerGateOpen.name));
            StartCoroutine(AnimationPlay(TowerGate_2, 1, TowerGateOpen.name));
            StartCoroutine(_part_0(0.11F, 1.5F));
        }
        // Runs after the opening setup. It disables input once more and hides the _fade overlay
        // after 0.1 seconds.
        StartCoroutine(AfterStart(0.1F));
    }

    /// <summary>
    /// Fires once for each activation of finish. The object is switched back off at once, so
    /// _part_End is started only once until finish is activated again.
    /// </summary>
    void FixedUpdate()
    {
        if (finish.activeSelf)
        {
            finish.SetActive(false);
            StartCoroutine(_part_End(0.5F));
        }
    }

    IEnumerator AfterStart(float t)
    {
        yield return new WaitForSeconds(t);
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _fade.SetActive(false);
    }

    /// <summary>
    /// Ends the current hint and, if a stage is marked, skips to its end state. Fade only starts a
    /// fade when camera following is off, which means a scripted shot is in progress. Each matching
    /// block calls StopAllCoroutines, which cancels pending hints, moves and animations. If more
    /// than one flag is set, only the coroutines started by the last matching block survive. The
    /// second argument of _part_0 is how long before the HUD returns; the Part_1 and Part_4 routes
    /// use 0.
    /// </summary>
    public void Fade()
    {
        ShowScreens(false);
        if (!_cameraSmoothFollow.enabled)
        {
            _cameraFade.StartFade(new Color(0, 0, 0, 0), 1, 0.5F, 2);
        }
        _cutSceneView.SkipButton.gameObject.SetActive(false);
        _isSkipEnable = false;

        if (part_0)
        {
            StopAllCoroutines();
            StartCoroutine(_part_0_skip(0.5F));
            StartCoroutine(_part_0(0.5F, 1.5F));
            part_0 = false;
        }

        if (part_1)
        {
            StopAllCoroutines();
            StartCoroutine(_part_1_skip(0.5F));
            StartCoroutine(_part_0(0.5F, 0));
            part_1 = false;
        }

        if (part_2)
        {
            StopAllCoroutines();
            StartCoroutine(_part_2_skip(0.5F));
            StartCoroutine(_part_0(0.5F, 1.5F));

            part_2 = false;
        }

        if (part_3)
        {
            StopAllCoroutines();
            StartCoroutine(_part_3_skip(0.5F));
            StartCoroutine(_part_0(0.5F, 1.5F));
            part_3 = false;
        }

        if (part_4)
        {
            StopAllCoroutines();
            StartCoroutine(_part_4_skip(0.5F));
            StartCoroutine(_part_0(0.5F, 0));
            part_4 = false;
        }

        if (part_5)
        {
            StopAllCoroutines();
            StartCoroutine(_part_5_skip(0.5F));
            StartCoroutine(_part_0(0.5F, 1.5F));
            part_5 = false;
        }

        if (part_6)
        {
            StopAllCoroutines();
            StartCoroutine(_part_6_skip(0.5F));
            StartCoroutine(_part_0(0.5F, 1.5F));
            part_6 = false;
        }
    }

    /// <summary>
    /// Waits t seconds, then shows a dialogue box with the given speaker icon and localized text,
    /// and re-enters cutscene mode. If d is 0, the hint stays until Fade is called some other way.
    /// Otherwise HideTextHint closes it after d more seconds.
    /// </summary>
    IEnumerator TextHint(float t, float d, string icon, string key)
    {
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
            StartCoroutine(HideTextHint(d));
        }
    }

    /// <summary>
    /// Only acts if the skip state is still enabled, so a hint that was already closed does not run
    /// Fade a second time.
    /// </summary>
    IEnumerator HideTextHint(float a)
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
    /// Leaves cutscene mode after weit seconds and shows the HUD and UI camera again.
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
    /// Waits weit seconds, then plays the named clip on obj's Animation component. The speed is
    /// written only when it differs from 1. A state slowed by an earlier call keeps that speed when
    /// it is played again with speed 1.
    /// </summary>
    IEnumerator AnimationPlay(GameObject obj,float speed = 1,string name = null,float weit = 0)
    {
        yield return new WaitForSeconds(weit);
        if (speed != 1)//검사 애니메이션 스피드 변경
        {
            obj.GetComponent<UnityEngine.Animation>()[name].speed = speed;
        }
        obj.GetComponent<UnityEngine.Animation>().Play(name);
    }

    /// <summary>
    /// Twist and Nacho are driven by setting their MoveTarget and calling OnMove. Every other enemy
    /// is sent with MoveTo. The target is a copied Vector3 value, fixed when the coroutine is
    /// started.
    /// </summary>
    IEnumerator MoveTargetEnemy(EnemyController indexController, float speed, Vector3 target, float weit = 0)
    {
        yield return new WaitForSeconds(weit);
        if (indexController is TwistController || indexController is NachoController)
        {
            indexController.MoveTarget.position = target;
            indexController.OnMove(speed);
        }
        else
        {
            indexController.MoveTo(target, speed);
        }
    }

    IEnumerator SetActiveTrue(GameObject obj ,float weit)
    {
        yield return new WaitForSeconds(weit);
        obj.SetActive(true);
    }

    IEnumerator SetActiveFalse(GameObject obj, float weit)
    {
        yield return new WaitForSeconds(weit);
        obj.SetActive(false);
    }

    /// <summary>
    /// The common return-to-gameplay step. It stops any camera clip, turns camera following back
    /// on, enables input, and shows the UI s seconds later.
    /// </summary>
    IEnumerator _part_0(float t, float s = 1.5F)
    {
        yield return new WaitForSeconds(t);
        if (MainCamera.GetComponent<UnityEngine.Animation>())
        {
            MainCamera.GetComponent<UnityEngine.Animation>().Stop();
        }
        _cameraSmoothFollow.enabled = true;
        DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(GetType());
        StartCoroutine(ShowUIAuto(s));
    }

    /// <summary>
    /// Restores input, the UI camera and the HUD, reports the finish to the game controller, leaves
    /// cutscene mode, and deactivates this object.
    /// </summary>
    IEnumerator _part_End(float t)
    {
        yield return new WaitForSeconds(t);
        DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(GetType());
        UICamera.GetComponent<UnityEngine.Camera>().enabled = true;
        HUDPanel.SetActive(true);
        gameController.OnFinishGame(true);
        gameController.PlayCutScene(false);
        CutSceneUse = false;
        gameObject.SetActive(false);
    }

    #region Part0-Part2
    /// <summary>
    /// Gate_2, Gate_3 and Gate_4 share a prelude. They enter cutscene mode, stop camera following,
    /// and freeze Eli by setting his move target to his current position and clearing his attack
    /// target. Each then starts its stage after a 0.5 second fade and sets the matching skip flag.
    /// </summary>
    public void Gate_2()
    {
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _cameraSmoothFollow.enabled = false;
        UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _eliController.MoveTarget.position = _eliController.transform.position;
        _eliController.AttackTarget = null;

        _cameraFade.StartFade(new Color(0, 0, 0, 0), 1, 0.5F, 2);

        StartCoroutine(_part_3_start(0.5F));
        part_3 = true;
    }

    public void Gate_3()
    {
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _cameraSmoothFollow.enabled = false;
        UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _eliController.MoveTarget.position = _eliController.transform.position;
        _eliController.AttackTarget = null;

        _cameraFade.StartFade(new Color(0, 0, 0, 0), 1, 0.5F, 2);

        StartCoroutine(_part_5_start(0.5F));
        part_5 = true;

    }

    public void Gate_4()
    {
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _cameraSmoothFollow.enabled = false;
        UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _eliController.MoveTarget.position = _eliController.transform.position;
        _eliController.AttackTarget = null;

        _cameraFade.StartFade(new Color(0, 0, 0, 0), 1, 0.5F, 2);

        StartCoroutine(_part_6_start(0.5F));
        part_6 = true;
    }

    #endregion


    #region skip
    /// <summary>
    /// The skip result for the opening: the bandits and Twist head to the first gate point, and the
    /// first wave is switched on immediately.
    /// </summary>
    IEnumerator _part_0_skip(float t)
    {
        yield return new WaitForSeconds(t);
        for (int i = 0; i < bandit_part_0.Length; i++)
        {
            StartCoroutine(MoveTargetEnemy(bandit_part_0[i], 5, wist_gate_point_0.position));
        }
        StartCoroutine(MoveTargetEnemy(_twistController, 5, wist_gate_point_0.position));

        StartCoroutine(SetActiveTrue(wave_part_0_1, 0));
    }

    /// <summary>
    /// Sets the skip route only at the end. The first hint stays up, because its duration is 0. The
    /// second hint hides after 2.5 seconds and calls Fade, which ends this stage through the skip
    /// route.
    /// </summary>
    IEnumerator _part_1_start(float t)
    {
        
        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _eliController.MoveTarget.position = _eliController.transform.position;
        _eliController.AttackTarget = null;

        StartCoroutine(TextHint(0.2F, 0, "icon_eli", text[3]));
        StartCoroutine(TextHint(2.2F, 2.5F, "icon_twist", text[4]));
        
        wave_part_0_1.SetActive(false);
        wave_part_0_2.SetActive(true);
        part_1 = true;
    }

    IEnumerator _part_1_skip(float t)
    {
        yield return new WaitForSeconds(t);
        wave_part_0_1.SetActive(false);
        wave_part_0_2.SetActive(true);
    }

    /// <summary>
    /// Shows the first door shot. The camera clip starts at 1 second, gate 1 opens at one tenth
    /// speed from 2 seconds, the hint appears at 3 seconds and closes when the camera clip ends,
    /// and Twist walks on at 7 seconds.
    /// </summary>
    IEnumerator _part_2_start(float t)
    {
        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _cameraSmoothFollow.enabled = false;
        UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _eliController.MoveTarget.position = _eliController.transform.position;
        _eliController.AttackTarget = null;

        _cameraFade.StartFade(new Color(0, 0, 0, 0), 1, 0.5F, 2);

        StartCoroutine(AnimationPlay(MainCamera, 1, OpenDoorView_1.name,1));
        StartCoroutine(AnimationPlay(TowerGate_1, 0.1F, TowerGateOpen.name, 2));//타워 게이트 1 오픈 0.1f 속도

        StartCoroutine(TextHint(3, OpenDoorView_1.length - 2, "icon_twist", text[5]));
        StartCoroutine(MoveTargetEnemy(_twistController, 4, wist_go_point_0.position, 7));
        part_2 = true;
    }

    IEnumerator _part_2_skip(float t)
    {
        yield return new WaitForSeconds(t);
        StartCoroutine(AnimationPlay(TowerGate_1, 1, TowerGateOpen.name,0));//1 스피드 게이트 오픈
        StartCoroutine(MoveTargetEnemy(_twistController, 5, wist_go_point_0.position));
    }

    /// <summary>
    /// Moves Twist to the second gate, switches on the third wave at 3 seconds, and closes gate 1
    /// at half speed at 7 seconds. Setting Part_3 makes Update start watching _wave_part_0_3.
    /// </summary>
    IEnumerator _part_3_start(float t)
    {
        yield return new WaitForSeconds(t);

        StartCoroutine(AnimationPlay(MainCamera, 1, GoGate_2.name,1));
        StartCoroutine(TextHint(2, GoGate_2.length - 2, "icon_twist", text[6]));
        StartCoroutine(MoveTargetEnemy(_twistController, 4, wist_gate_point_1.position, 4));
        StartCoroutine(SetActiveTrue(wave_part_0_3, 3));

        StartCoroutine(AnimationPlay(TowerGate_1, 0.5F, TowerGateClose.name, 7));

        _cutScenePart = CutScenePart.Part_3;
    }

    IEnumerator _part_3_skip(float t)
    {
        yield return new WaitForSeconds(t);

        StartCoroutine(MoveTargetEnemy(_twistController, 6, wist_gate_point_1.position));
        StartCoroutine(AnimationPlay(TowerGate_1, 2, TowerGateClose.name));
        StartCoroutine(SetActiveTrue(wave_part_0_3, 0));

    }

    
    /// <summary>
    /// Opens gate 2 slowly and sends Twist through it. The hint hides after 4 seconds and calls
    /// Fade, which ends the stage through the skip route.
    /// </summary>
    IEnumerator _part_4_start(float t)
    {
        
        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        UICamera.GetComponent<UnityEngine.Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _eliController.MoveTarget.position = _eliController.transform.position;
        _eliController.AttackTarget = null;
        StartCoroutine(AnimationPlay(TowerGate_2, 0.1F, TowerGateOpen.name,2));//타워 게이트 2 오픈 0.1f 속도

        StartCoroutine(TextHint(0.2F, 4, "icon_twist", text[5]));
        StartCoroutine(MoveTargetEnemy(_twistController, 4, wist_go_point_1.position, 7));
        part_4 = true;
    }

    IEnumerator _part_4_skip(float t)
    {
        yield return new WaitForSeconds(t);
        StartCoroutine(AnimationPlay(TowerGate_2, 1, TowerGateOpen.name));//1 스피드 게이트 오픈
        StartCoroutine(MoveTargetEnemy(_twistController, 5, wist_go_point_1.position));
    }

    /// <summary>
    /// The first hint closes at GoGate_3.length seconds and calls Fade, which stops all coroutines.
    /// The text[9] hint at 6 seconds therefore appears only if the clip is longer than 6 seconds or
    /// the first hint is closed by other means later.
    /// </summary>
    IEnumerator _part_5_start(float t)
    {
        yield return new WaitForSeconds(t);

        StartCoroutine(AnimationPlay(MainCamera, 1, GoGate_3.name,1));
        StartCoroutine(AnimationPlay(TowerGate_2, 0.5F, TowerGateClose.name, 1.25F));
        StartCoroutine(TextHint(2, GoGate_3.length - 2, "icon_twist", text[6]));
        StartCoroutine(TextHint(6, 0, "icon_twist", text[9]));
        StartCoroutine(MoveTargetEnemy(_twistController, 6, wist_gate_point_2.position));
        // Marks Part_5 in place of the Part_4 value set by Update, and Update does nothing further
        // for this stage.
        _cutScenePart = CutScenePart.Part_5;
    }

    IEnumerator _part_5_skip(float t)
    {
        yield return new WaitForSeconds(t);
        _twistController.transform.position = wist_gate_point_2.position;
        StartCoroutine(AnimationPlay(TowerGate_2, 2, TowerGateClose.name));
    }

    /// <summary>
    /// Nacho and the second bandit group come through gate 3. The bandits start 0.1 seconds apart:
    /// index 0 at 1.9 seconds, 1 at 2.0, 2 at 2.1. bandit_part_1_point needs at least as many
    /// entries as bandit_part_1. Gate 3 closes at 10 seconds.
    /// </summary>
    IEnumerator _part_6_start(float t)
    {
        yield return new WaitForSeconds(t);
        _cutScenePart = CutScenePart.Part_6;
        _twistController.transform.eulerAngles = wist_gate_point_2.eulerAngles;
        StartCoroutine(AnimationPlay(MainCamera, 1, GoGate_4.name,1));
        StartCoroutine(AnimationPlay(TowerGate_3, 0.5F, TowerGateOpen.name,2));
        StartCoroutine(MoveTargetEnemy(_nachoController, 2, nacho_gate_point_0.position,1.85F));
        for (int i = 0; i < bandit_part_1.Length; i++)
        {
            StartCoroutine(MoveTargetEnemy(bandit_part_1[i], 2, bandit_part_1_point[i].position, 1.9F + (float)i/10));
        }

        StartCoroutine(MoveTargetEnemy(_twistController, 6, wist_go_point_2.position,6));

        StartCoroutine(TextHint(4, 0, "icon_nacho", text[7]));
        StartCoroutine(TextHint(7, GoGate_4.length, "icon_nacho", text[8]));
        StartCoroutine(AnimationPlay(TowerGate_3, 0.5F, TowerGateClose.name,10));
    }

    IEnumerator _part_6_skip(float t)
    {
        yield return new WaitForSeconds(t);
        // Skipping places Twist, Nacho and each bandit directly at their end points, with no
        // walking, and closes gate 3 at double speed.
        _twistController.transform.position = wist_go_point_2.position;
        _nachoController.transform.position = nacho_gate_point_0.position;
        for (int i = 0; i < bandit_part_1.Length; i++)
        {
            bandit_part_1[i].transform.position = bandit_part_1_point[i].position;
        }
        StartCoroutine(AnimationPlay(TowerGate_3, 2, TowerGateClose.name));
    }

    #endregion

    /// <summary>
    /// Polls the stage each frame. Wave stages advance when their signal object turns active. The
    /// Part_1, Part_2 and Part_4 stages schedule their start coroutine once, guarded by the
    /// capitalised flags.
    /// </summary>
    void Update()
    {
        if (_cutScenePart == CutScenePart.Part_0)
        {
            if (_wave_part_0_1.activeSelf)
            {
                _wave_part_0_1.SetActive(false);
                _cutScenePart = CutScenePart.Part_1;
            }
            timer += Time.deltaTime;
            if (timer > 1)
            {
                timer = 0;
                for (int i = 0; i < WavePointEnd.Length; i++)
                {
                    WavePointEnd[i].transform.position = _eliController.transform.position;
                }
            }
        }

        if (_cutScenePart == CutScenePart.Part_1 )
        {
            if (!Part_1)
            {
                Part_1 = true;
                StartCoroutine(_part_1_start(1.5F));
            }
            
            if (_wave_part_0_2.activeSelf)
            {
                _wave_part_0_2.SetActive(false);
                _cutScenePart = CutScenePart.Part_2;
            }
            timer += Time.deltaTime;
            if (timer > 1)
            {
                timer = 0;
                for (int i = 0; i < WavePointEnd.Length; i++)
                {
                    WavePointEnd[i].transform.position = _eliController.transform.position;
                }
            }
        }

        if (_cutScenePart == CutScenePart.Part_2 && !Part_2)
        {
            Part_2 = true;
            StartCoroutine(_part_2_start(2.5F));
        }

        if (_cutScenePart == CutScenePart.Part_3)
        {
            if (_wave_part_0_3.activeSelf)
            {
                _wave_part_0_3.SetActive(false);
                _cutScenePart = CutScenePart.Part_4;
            }
            timer += Time.deltaTime;
            if (timer > 1)
            {
                timer = 0;
                for (int i = 0; i < WavePointEnd.Length; i++)
                {
                    WavePointEnd[i].transform.position = _eliController.transform.position;
                }
            }
        }

        if (_cutScenePart == CutScenePart.Part_4 && !Part_4)
        {
            Part_4 = true;
            StartCoroutine(_part_4_start(1.5F));
        }

        // Relies on Unity's overloaded null check, which treats a destroyed Nacho as null. Once
        // Nacho is gone during Part_6, gate 3 reopens once.
        if (_cutScenePart == CutScenePart.Part_6 && !Part_6 && _nachoController == null)
        {
            Part_6 = true;
            StartCoroutine(AnimationPlay(TowerGate_3, 0.5F, TowerGateOpen.name, 2));
        }
    }
}

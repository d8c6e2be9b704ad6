/*
 * Runs a level's scripted story as a state machine: Update moves _cutScenePart from Part_0 to
 * Part_6 when Eli reaches a marker or when a boss and its clones are gone, and launches each
 * part's _part_N_start coroutine once. Each start coroutine switches into cutscene mode (input
 * off, HUD and UI camera hidden, camera follow off), queues timed dialogue through TextHint, and
 * moves actors and plays animations on delays. Fade closes whichever scene is playing, either from
 * the skip button or when the last dialogue line expires. It stops every coroutine, applies the
 * part's skip state if skipping and hands control back through _part_default. During boss parts
 * TwistRespawn keeps spawning Twist clones around the active boss, and _part_End reports the
 * finished game and deactivates this object.
 */
using UnityEngine;
using System.Collections;
using CytaVan.Core;
using CytaVan.Core.Input;
using Pathfinding;
using CytaVan.UI.Camera;

using Mivezo.Scene;
using Mivezo.Scene.Decorations;
using Mivezo.Game.Units;
using Mivezo.App;
using Mivezo.Game.Units.Ally;
using Mivezo.Game.Units.Ally.Assistant;
using Mivezo.Configuration;
using Mivezo.UI.Game.Camera;
using Mivezo.UI.Game;
using Mivezo.Game.Units.Enemy;
using Mivezo.Scene.Layers;
using System.Collections.Generic;
using Mivezo.UI;

public class CutScene_6_3 : MivezoCutScene
{
    /// <summary>
    /// Set true whenever a scene takes over and false when control returns, alongside each
    /// gameController.PlayCutScene call.
    /// </summary>
    public bool CutSceneUse;
    /// <summary>
    /// Set by Skip so Fade also runs the current part's skip coroutine; Fade clears it once used.
    /// </summary>
    bool _skip;
    public AnimationClip AninationStartScene;
    /// <summary>
    /// Current story state read by Update each frame; being public it is serialized, so its
    /// inspector value sets the starting part.
    /// </summary>
    public CutScenePart _cutScenePart;
    /// <summary>
    /// One-shot guards: each is set on the first Update frame in its part, so that part's start
    /// coroutine is launched only once.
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
    public string[] text;
    /// <summary>
    /// Set at the end of each start coroutine to mark a scene as on screen; Fade checks them to
    /// pick what to close and clears them so each scene closes once. _part_4_start sets none of
    /// them.
    /// </summary>
    bool part_0, part_1, part_2, part_3, part_4, part_5, part_6;

    public GameObject TwistBoss;
    public GameObject TwistClone;
    public GameObject TwistFXSpawn;
    public Transform TwistRandomPointRoot;
    /// <summary>
    /// While true, Update calls TwistRespawn every frame.
    /// </summary>
    public bool TwistCloneUse;

    /// <summary>
    /// Live clones, stored as their "TwistController" child objects; destroyed ones read as null
    /// and are pruned in TwistRespawn.
    /// </summary>
    public List<GameObject> TwistCloneArray = new List<GameObject>();
    /// <summary>
    /// Upper bound on clones alive at once: 2 in part 2, 3 in part 3, 4 in part 5.
    /// </summary>
    public int TwistCount;
    int _randomPoint;
    public Transform[] clonePoint;
    GameObject clone;
    Transform cloneRotation;
    /// <summary>
    /// Only y is ever written, so x and z stay zero and clones are turned by yaw alone.
    /// </summary>
    Vector3 Rotation;
    GameObject cloneFx;
    /// <summary>
    /// True from a successful sphere cast until the clone exists; it blocks new casts, which keeps
    /// the shared hit result unchanged until _InstantiateFx uses it.
    /// </summary>
    bool cloneInstantiate;
    /// <summary>
    /// Update handles Part_0 through Part_6.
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
        Part_7,
    }
    /// <summary>
    /// Enters cutscene mode before the first frame: input off, UI camera and HUD hidden, boss areas
    /// and bosses 1 and 3 hidden, camera follow off, and the skip button wired to this object.
    /// </summary>
    void Start()
    {
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        MainCamera = GameObject.Find("MainCamera");
        UICamera = GameObject.Find("UICamera");

        _assistantController = FindObjectOfType<AssistantController>();
        if (_assistantController != null)
        {
            // A Kord assistant gets a 1.3 speed coefficient keyed by this type; it is set back to
            // 1 when part 0 closes, in Fade and in _part_0_skip.
            if (_assistantController is KordController)
            {
                _assistantController.Model.AddSpeedCoeficient(this.GetType(), 1.3f);
            }
        }
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);

        // Boss area colliders stay off until Fade closes parts 2 and 5, and the bosses stay hidden
        // until their parts swap them in.
        AreaBoss1.enabled = false;
        AreaBoss3.enabled = false;

        _twistControllerBoss_1.transform.parent.gameObject.SetActive(false);
        _twistControllerBoss_3.transform.parent.gameObject.SetActive(false);

        _eliController = FindObjectOfType<EliController>();
        _twistController = FindObjectOfType<TwistController>();
        _nachoController = FindObjectOfType<NachoController>();

        // The button sends a message named "Skip" to this object, which depends on it matching the
        // Skip method name.
        _cutSceneView.SkipButton.targetObject = gameObject;
        _cutSceneView.SkipButton.messageName = "Skip";
        _skip = false;

        _cameraFade = MainCamera.GetComponent<CameraFade>();
        _cameraSmoothFollow = MainCamera.GetComponent<CameraSmoothFollow>();
        _cameraSmoothFollow.enabled = false;
        _cameraFade.StartFade(new Color(0, 0, 0, 1), 1f, 0.1f, 2f);
        // Input is disabled again 0.1 s later, and the _fade object is then hidden.
        StartCoroutine(AfterStart(0.1f));
    }
    /// <summary>
    /// The finish object acts as a trigger: once something activates it, it is switched off at once
    /// so this fires a single time, and the level ends 0.5 s later.
    /// </summary>
    void FixedUpdate()
    {
        if (finish.activeSelf)
        {
            finish.SetActive(false);
            StartCoroutine(_part_End(0.5f));
        }
    }
    IEnumerator AfterStart(float t)
    {
        yield return new WaitForSeconds(t);
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _fade.SetActive(false);
    }

    /// <summary>
    /// Skip button handler; marks the close as a skip so Fade also applies the part's end state.
    /// </summary>
    public void Skip()
    {
        _skip = true;
        Fade();
    }

    /// <summary>
    /// Closes the playing scene. Within one call, a part's block stops all coroutines, resets
    /// cloneInstantiate, restores control through _part_default and, when skipping, runs that
    /// part's skip coroutine. Part 6 ends the level instead.
    /// </summary>
    public void Fade()
    {
        ShowScreens(false);
        // The camera fade runs only while follow is off, that is, during a scripted camera shot.
        if (!_cameraSmoothFollow.enabled)
        {
            _cameraFade.StartFade(new Color(0, 0, 0, 0), 1f, 0.5f, 2f);
        }
        _cutSceneView.SkipButton.gameObject.SetActive(false);
        _isSkipEnable = false;

        if (part_0)
        {
            // Cancels every pending line, move and clone spawn of this component. cloneInstantiate
            // must be reset because a cancelled spawn would otherwise leave it true and
            // TwistRespawn would return early from then on.
            StopAllCoroutines();
            cloneInstantiate = false;
            // Control returns 0.5 s later; with the default 1.5 s in _part_default, the HUD comes
            // back 2 s after Fade.
            StartCoroutine(_part_default(0.5f));
            if (_skip)
            {
                StartCoroutine(_part_0_skip(0.5f));
                _skip = false;
            }
            if (_assistantController != null)
            {
                _assistantController.Model.AddSpeedCoeficient(this.GetType(), 1);
            }
            part_0 = false;
        }
        if (part_1)
        {
            StopAllCoroutines();
            cloneInstantiate = false;
            StartCoroutine(_part_default(0.5f));
            if (_skip)
            {
                StartCoroutine(_part_1_skip(0.5f));
                _skip = false;
            }
            part_1 = false;
        }
        if (part_2)
        {
            StopAllCoroutines();
            cloneInstantiate = false;
            StartCoroutine(_part_default(0.5f));
            if (_skip)
            {
                StartCoroutine(_part_2_skip(0.5f));
                _skip = false;
            }
            // Boss 1's area collider comes on only after its introduction closes.
            AreaBoss1.enabled = true;
            part_2 = false;
        }
        if (part_3)
        {
            StopAllCoroutines();
            cloneInstantiate = false;
            StartCoroutine(_part_default(0.5f));
            if (_skip)
            {
                StartCoroutine(_part_3_skip(0.5f));
                _skip = false;
            }
            part_3 = false;
        }
        if (part_5)
        {
            StopAllCoroutines();
            cloneInstantiate = false;
            StartCoroutine(_part_default(0.5f));
            if (_skip)
            {
                StartCoroutine(_part_5_skip(0.5f));
                _skip = false;
            }
            // Boss 3's area collider comes on only after its introduction closes.
            AreaBoss3.enabled = true;
            part_5 = false;
        }
        if (part_6)
        {
            StopAllCoroutines();
            cloneInstantiate = false;
            // The last scene ends the level instead of returning to play; _part_End runs 1.5 s
            // later.
            StartCoroutine(_part_End(1.5f));
            if (_skip)
            {
                _skip = false;
            }
            part_6 = false;
        }
    }


    /// <summary>
    /// Waits t seconds, re-enters cutscene mode and shows the localized line for key with the given
    /// speaker icon. A nonzero d schedules the scene close. For example, part 0 queues lines at 4,
    /// 7 and 10 s, and the last has d = 4.1, so Fade runs 14.1 s after the part starts.
    /// </summary>
    IEnumerator TextHint(float t, float d, string icon, string key)
    {
        yield return new WaitForSeconds(t);

        gameController.PlayCutScene(true);
        CutSceneUse = true;

        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);

        _cutSceneView.ShowScreens(true);
        _cutSceneView.SpeakerIcon = icon;
        _cutSceneView.DialogueText = MonoSingleton<Localization>.Instance[key];

        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _cutSceneView.SkipButton.gameObject.SetActive(true);
        _isSkipEnable = true;
        // Lines with d = 0 are only replaced by the next line; the line with a duration closes the
        // scene when it expires.
        if (d != 0)
        {
            StartCoroutine(HideTextHint_0(d));
        }
    }
    /// <summary>
    /// Closes the scene after a line's duration, but only while the skip button is live, so it does
    /// nothing if the scene was already closed and no later line reopened it.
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
    /// Leaves cutscene mode after the delay by restoring the HUD and the UI camera.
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
    /// Plays the named state of obj's Animation component after weit seconds. The speed is written
    /// only when it differs from 1, so a state keeps any speed set earlier.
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
    /// Twist controllers are driven by moving their MoveTarget and calling OnMove; other enemies
    /// use MoveTo.
    /// </summary>
    IEnumerator MoveTargetEnemy(EnemyController indexController, float speed, Vector3 target, float weit = 0)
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
    /// <summary>
    /// Hands control back after t seconds: stops any scripted camera animation before follow takes
    /// the camera again, re-enables input, then restores the UI s seconds later.
    /// </summary>
    IEnumerator _part_default(float t, float s = 1.5f)
    {
        yield return new WaitForSeconds(t);

        if (MainCamera.GetComponent<Animation>())
        {
            MainCamera.GetComponent<Animation>().Stop();
        }
        _cameraSmoothFollow.enabled = true;

        DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(GetType());
        StartCoroutine(ShowUIAuto(s));
    }

    /// <summary>
    /// Ends the level: restores input and UI, reports the finish to gameController and leaves
    /// cutscene mode.
    /// </summary>
    IEnumerator _part_End(float t)
    {
        yield return new WaitForSeconds(t);

        DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(GetType());
        UICamera.GetComponent<Camera>().enabled = true;
        HUDPanel.SetActive(true);

        gameController.OnFinishGame(true);
        gameController.PlayCutScene(false);
        CutSceneUse = false;
        
        // Deactivating the object stops its Update and the coroutines running on it.
        gameObject.SetActive(false);
    }
    public GameObject Part_0_Gate_1;
    public Transform Part_0_Twist_Point;
    public Transform Part_0_Eli_Point;
    public Transform Part_0_Eli_Point_speak;
    public Transform Part_0_Twist_Point_Hide;

    /// <summary>
    /// Opens gate 1 at once; after t, the camera shot plays, Twist and Eli walk in at speed 2.8,
    /// the gate closes at 0.15 speed from 6 s, three lines play, and Twist runs to the hide point
    /// at 13 s.
    /// </summary>
    IEnumerator _part_0_start(float t)
    {
        StartCoroutine(AnimationPlay(Part_0_Gate_1, 1, TowerGateOpen.name, 0));

        yield return new WaitForSeconds(t);
        // Without a start clip only the gate opens, and part_0 is still set.
        if (AninationStartScene)
        {
            MainCamera.GetComponent<Animation>().Play(AninationStartScene.name);
            StartCoroutine(MoveTargetEnemy(_twistControllerFriend, 2.8f, Part_0_Twist_Point.position, 0));
            _eliController.MoveTarget.position = Part_0_Eli_Point.position;
            _eliController.OnMove(2.8f);

            StartCoroutine(AnimationPlay(Part_0_Gate_1, 0.15f, TowerGateClose.name, 6));


            StartCoroutine(TextHint(4f, 0, "icon_twist", text[0]));
            StartCoroutine(TextHint(7f, 0, "icon_eli", text[1]));
            StartCoroutine(TextHint(10f, 4.1f, "icon_twist", text[2]));
            StartCoroutine(MoveTargetEnemy(_twistControllerFriend, 8f, Part_0_Twist_Point_Hide.position, 13f));
        }

        part_0 = true;
    }

    /// <summary>
    /// Skip state for part 0: the assistant rejoins Eli if it is more than 5 units away, its speed
    /// coefficient returns to 1, Twist runs to the hide point at speed 9, and the gate closes at
    /// 10x speed.
    /// </summary>
    IEnumerator _part_0_skip(float t)
    {
        yield return new WaitForSeconds(t);


        if (_assistantController != null)
        {
            if (Vector3.Distance(_assistantController.transform.position, _eliController.transform.position) > 5)
            {
                _assistantController.transform.position = _eliController.transform.position;
            }
            _assistantController.Model.AddSpeedCoeficient(this.GetType(), 1);
        }
        StartCoroutine(MoveTargetEnemy(_twistControllerFriend, 9f, Part_0_Twist_Point_Hide.position, 0));
        StartCoroutine(AnimationPlay(Part_0_Gate_1, 10, TowerGateClose.name, 0));
    }



    public Transform Part_1_Twist_Point_Hide;
    public Transform Part_1_Eli_Point_speak;

    public AnimationClip Part_1_AninationTwistCry;
    public AnimationClip Part_1_AninationTwistEnemy;

    /// <summary>
    /// Second scene: the camera shot starts at 0.5 s, Eli is placed at the speak marker, five lines
    /// run from 2.5 s to 14 s, the last lasting 4 s so the scene closes at 18 s, and Twist leaves
    /// at 17 s.
    /// </summary>
    IEnumerator _part_1_start(float t)
    {
        yield return new WaitForSeconds(t);

        gameController.PlayCutScene(true);
        CutSceneUse = true;

        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _cameraSmoothFollow.enabled = false;
        StartCoroutine(AnimationPlay(MainCamera, 1, Part_1_AninationTwistCry.name, 0.5f));
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        // Eli is halted by pointing its move target at its own position and dropping its attack
        // target.
        _eliController.MoveTarget.position = _eliController.transform.position;
        _eliController.AttackTarget = null;

        _cameraFade.StartFade(new Color(0, 0, 0, 0), 1f, 0.5f, 2f);
        StartCoroutine(_part_1_temp(0.5f));
        StartCoroutine(TextHint(2.5f, 0, "icon_eli", text[3]));
        StartCoroutine(TextHint(5f, 0, "icon_twist", text[4]));
        StartCoroutine(TextHint(7f, 0, "icon_eli", text[5]));
        StartCoroutine(TextHint(10f, 0, "icon_twist", text[6]));
        StartCoroutine(TextHint(14f, 4f, "icon_twist", text[7]));

        StartCoroutine(MoveTargetEnemy(_twistControllerFriend, 8f, Part_1_Twist_Point_Hide.position, 17));

        part_1 = true;
    }
    /// <summary>
    /// Places Eli at part 0's speak marker and turns the friendly Twist to the hide marker's
    /// rotation.
    /// </summary>
    IEnumerator _part_1_temp(float t)
    {
        yield return new WaitForSeconds(t);

        _eliController.transform.position = Part_0_Eli_Point_speak.position;
        _eliController.MoveTarget.position = Part_0_Eli_Point_speak.position;
        _eliController.transform.localEulerAngles = Part_0_Eli_Point_speak.localEulerAngles;

        _twistControllerFriend.transform.localEulerAngles = Part_0_Twist_Point_Hide.localEulerAngles;
    }
    /// <summary>
    /// Skip state for part 1: Twist runs straight to the part 1 hide point at speed 7.
    /// </summary>
    IEnumerator _part_1_skip(float t)
    {
        yield return new WaitForSeconds(t);

        StartCoroutine(MoveTargetEnemy(_twistControllerFriend, 7f, Part_1_Twist_Point_Hide.position, 0));
    }

    public Transform Part_1Go_2;
    /// <summary>
    /// Boss 1 introduction: at 0.5 s the friendly Twist is hidden and boss 1 shown, one line runs
    /// from 2.5 s for 8 s so the scene closes at 10.5 s, and clones start at 6 s.
    /// </summary>
    IEnumerator _part_2_start(float t)
    {
        yield return new WaitForSeconds(t);

        gameController.PlayCutScene(true);
        CutSceneUse = true;

        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _cameraSmoothFollow.enabled = false;

        StartCoroutine(AnimationPlay(MainCamera, 1, Part_1_AninationTwistEnemy.name, 0.5f));

        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _eliController.MoveTarget.position = _eliController.transform.position;
        _eliController.AttackTarget = null;

        _cameraFade.StartFade(new Color(0, 0, 0, 0), 1f, 0.5f, 2f);
        StartCoroutine(_part_2_temp(0.5f));
        StartCoroutine(TextHint(2.5f, 8f, "icon_twist", text[8]));

        StartCoroutine(SetActiveFalse(_twistControllerFriend.transform.parent.gameObject, 0.5f));
        StartCoroutine(SetActiveTrue(_twistControllerBoss_1.transform.parent.gameObject, 0.5f));
        StartCoroutine(_part_2_Show(6));

        part_2 = true;
    }
    /// <summary>
    /// Places and turns Eli at the part 1 speak marker.
    /// </summary>
    IEnumerator _part_2_temp(float t)
    {
        yield return new WaitForSeconds(t);

        _eliController.transform.position = Part_1_Eli_Point_speak.position;
        _eliController.MoveTarget.position = Part_1_Eli_Point_speak.position;
        _eliController.transform.localEulerAngles = Part_1_Eli_Point_speak.localEulerAngles;
    }
    public Transform Part_4_Twist_Boss3;
    public Transform Part_4_Eli_Point_speak;
    /// <summary>
    /// Shows the friendly Twist again at the Part_4_Twist_Boss3 marker and starts clone spawning,
    /// capped at 2.
    /// </summary>
    IEnumerator _part_2_Show(float t)
    {
        yield return new WaitForSeconds(t);

        _twistControllerFriend.transform.position = Part_4_Twist_Boss3.position;
        _twistControllerFriend.transform.eulerAngles = Part_4_Twist_Boss3.eulerAngles;
        _twistControllerFriend.transform.parent.gameObject.SetActive(true);
        cloneInstantiate = false;

        TwistCount = 2;
        TwistCloneUse = true;
    }
    /// <summary>
    /// Same end state as _part_2_Show without resetting cloneInstantiate, which Fade has just done.
    /// </summary>
    IEnumerator _part_2_skip(float t)
    {
        yield return new WaitForSeconds(t);

        _twistControllerFriend.transform.position = Part_4_Twist_Boss3.position;
        _twistControllerFriend.transform.eulerAngles = Part_4_Twist_Boss3.eulerAngles;
        _twistControllerFriend.transform.parent.gameObject.SetActive(true);
        TwistCount = 2;
        TwistCloneUse = true;
    }
    public GameObject Part_3_Gate_2;
    public Transform Part_5Go_6;
    public AnimationClip Part_3_OpenGateView_1;
    /// <summary>
    /// Launched 1.5 s after entering part 3. The camera shot and a 6 s line play, gate 2 opens at
    /// 0.3 speed after 2 s, and the clone cap becomes 3. Clones stay off until Update sees boss 2
    /// pick a target.
    /// </summary>
    IEnumerator _part_3_start(float t)
    {
        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(true);
        CutSceneUse = true;

        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _cameraSmoothFollow.enabled = false;

        StartCoroutine(AnimationPlay(MainCamera, 1, Part_3_OpenGateView_1.name, 0.5f));
        UICamera.GetComponent<Camera>().enabled = false;

        HUDPanel.SetActive(false);
        _eliController.MoveTarget.position = _eliController.transform.position;
        _eliController.AttackTarget = null;

        _cameraFade.StartFade(new Color(0, 0, 0, 0), 1f, 0.5f, 2f);

        StartCoroutine(TextHint(2.5f, 6, "icon_eli", text[9]));
        StartCoroutine(AnimationPlay(Part_3_Gate_2, 0.3f, TowerGateOpen.name, 2));
        TwistCount = 3;
        part_3 = true;
    }
    /// <summary>
    /// Skip state for part 3: gate 2 opens without the 2 s delay.
    /// </summary>
    IEnumerator _part_3_skip(float t)
    {
        yield return new WaitForSeconds(t);
        StartCoroutine(AnimationPlay(Part_3_Gate_2, 0.3f, TowerGateOpen.name, 0));
    }
    public GameObject Part_4_Gate_3;

    /// <summary>
    /// Only opens gate 3, t + 2 s after entering part 4, with no dialogue.
    /// </summary>
    IEnumerator _part_4_start(float t)
    {
        yield return new WaitForSeconds(t);
        StartCoroutine(AnimationPlay(Part_4_Gate_3, 0.3f, TowerGateOpen.name, 2));
    }
    public Transform Part_5Go_7;

    public AnimationClip Part_5_AninationTwistEnemy;

    /// <summary>
    /// Boss 3 introduction: the friendly Twist swaps for boss 3 at 0.5 s, three lines run from 2.5
    /// s, and the last lasts 4 s, so the scene closes at 14.5 s. Clones start at 12.5 s with a cap
    /// of 4.
    /// </summary>
    IEnumerator _part_5_start(float t)
    {
        yield return new WaitForSeconds(t);

        gameController.PlayCutScene(true);
        CutSceneUse = true;

        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _cameraSmoothFollow.enabled = false;
        StartCoroutine(AnimationPlay(MainCamera, 1, Part_5_AninationTwistEnemy.name, 0.5f));
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _eliController.MoveTarget.position = _eliController.transform.position;
        _eliController.AttackTarget = null;

        _cameraFade.StartFade(new Color(0, 0, 0, 0), 1f, 0.5f, 2f);
        StartCoroutine(_part_5_temp(0.5f));
        StartCoroutine(TextHint(2.5f, 0, "icon_twist", text[10]));
        StartCoroutine(TextHint(6.5f, 0, "icon_twist", text[11]));
        StartCoroutine(TextHint(10.5f, 4, "icon_eli", text[12]));

        StartCoroutine(SetActiveFalse(_twistControllerFriend.transform.parent.gameObject, 0.5f));
        StartCoroutine(SetActiveTrue(_twistControllerBoss_3.transform.parent.gameObject, 0.5f));
        StartCoroutine(_part_5_Show(12.5f));

        part_5 = true;
    }
    /// <summary>
    /// Places and turns Eli at the part 4 speak marker.
    /// </summary>
    IEnumerator _part_5_temp(float t)
    {
        yield return new WaitForSeconds(t);

        _eliController.transform.position = Part_4_Eli_Point_speak.position;
        _eliController.MoveTarget.position = Part_4_Eli_Point_speak.position;
        _eliController.transform.localEulerAngles = Part_4_Eli_Point_speak.localEulerAngles;
    }
    IEnumerator _part_5_Show(float t)
    {
        yield return new WaitForSeconds(t);
        cloneInstantiate = false;
        TwistCount = 4;
        TwistCloneUse = true;
    }
    /// <summary>
    /// Skip state for part 5: starts clones with a cap of 4 at once instead of waiting for
    /// _part_5_Show.
    /// </summary>
    IEnumerator _part_5_skip(float t)
    {
        yield return new WaitForSeconds(t);
        TwistCount = 4;
        TwistCloneUse = true;
    }
    public Transform Part_Go_end;
    public GameObject FixEndRoom;
    public AnimationClip Part_End_AninationView;

    /// <summary>
    /// Final scene, launched 6 s after entering part 6: the end camera shot plays, the gate opens
    /// at 0.15 speed after 5 s, Twist runs to the end point at 7 s, and four speakers talk from 2.5
    /// s. The last line lasts 3 s, so Fade runs at 14.5 s and the level ends 1.5 s after that.
    /// </summary>
    IEnumerator _part_6_start(float t)
    {
        yield return new WaitForSeconds(t);

        gameController.PlayCutScene(true);
        CutSceneUse = true;

        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _cameraSmoothFollow.enabled = false;
        StartCoroutine(AnimationPlay(MainCamera, 1, Part_End_AninationView.name, 0.5f));
        StartCoroutine(AnimationPlay(Part_6_Gate_1, 0.15f, TowerGateOpen.name, 5));
        StartCoroutine(MoveTargetEnemy(_twistControllerFriend, 10f, Part_6_twist_end.transform.position, 7f));
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _eliController.MoveTarget.position = _eliController.transform.position;
        _eliController.AttackTarget = null;

        _cameraFade.StartFade(new Color(0, 0, 0, 0), 1f, 0.5f, 2f);
        StartCoroutine(_part_6_temp(0.5f));
        StartCoroutine(TextHint(2.5f, 0, "icon_pronto", text[13]));
        StartCoroutine(TextHint(5.5f, 0, "icon_trixie", text[14]));
        StartCoroutine(TextHint(8.5f, 0, "icon_kord", text[15]));
        StartCoroutine(TextHint(11.5f, 3, "icon_eli", text[16]));

        part_6 = true;
    }
    /// <summary>
    /// Stages the ending: hides Part_6_AI, hides the player's assistant when it is one of the three
    /// scene allies, brings back the friendly Twist, walks the three allies to their end points and
    /// places Eli at the Part_4_Twist_Boss3 marker.
    /// </summary>
    IEnumerator _part_6_temp(float t)
    {
        yield return new WaitForSeconds(t);

        Part_6_AI.SetActive(false);
        // The assistant is looked up again here rather than taken from _assistantController.
        if (AppController.Instance.Model.MissionSetting.Assistant.Type == AllyType.Kord || AppController.Instance.Model.MissionSetting.Assistant.Type == AllyType.Pronto || AppController.Instance.Model.MissionSetting.Assistant.Type == AllyType.Trixie)
        {
            AssistantController temp = GameObject.FindObjectOfType<AssistantController>();
            temp.transform.parent.gameObject.SetActive(false);
        }
        _twistControllerFriend.transform.position = Part_6_twist_hide.transform.position;
        StartCoroutine(SetActiveTrue(_twistControllerFriend.transform.parent.gameObject, 0.5f));

        Pronto.SetActive(true);
        Kord.SetActive(true);
        Trixie.SetActive(true);

        _pronto.MoveTarget.position = Part_6_end_point_pronto.position;
        _pronto.OnMove(2.5f);
        // Each ally gets a move order at speed 2.5 and then has its controller component disabled.
        _pronto.enabled = false;
        _kord.MoveTarget.position = Part_6_end_point_kord.position;
        _kord.OnMove(2.5f);
        _kord.enabled = false;
        _trixie.MoveTarget.position = Part_6_end_point_trixie.position;
        _trixie.OnMove(2.5f);
        _trixie.enabled = false;

        _eliController.transform.position = Part_4_Twist_Boss3.position;
        _eliController.MoveTarget.position = Part_4_Twist_Boss3.position;
        _eliController.transform.localEulerAngles = Part_4_Twist_Boss3.localEulerAngles;
    }
    public ProntoController _pronto;
    public GameObject Pronto;
    public Transform Part_6_end_point_pronto;

    public KordController _kord;
    public GameObject Kord;
    public Transform Part_6_end_point_kord;

    public TrixieController _trixie;
    public GameObject Trixie;
    public Transform Part_6_end_point_trixie;

    public Transform Part_6_end_point_eli;

    public GameObject Part_6_Gate_1;
    public GameObject Part_6_twist_hide;
    public GameObject Part_6_twist_end;
    public GameObject Part_6_AI;
    public AnimationClip TowerGateOpen, TowerGateClose;

    /// <summary>
    /// Found in Start and may be null when no assistant exists; every use checks for that.
    /// </summary>
    AssistantController _assistantController;
    /// <summary>
    /// Shared between TwistRespawn and _InstantiateFx; it stays valid while cloneInstantiate blocks
    /// new casts.
    /// </summary>
    RaycastHit hit;
    public LayerMask ScanLayer;
    int s;

    /// <summary>
    /// Keeps the clone count up to TwistCount. It prunes destroyed entries, then, if no spawn is
    /// pending and the count is below the cap, centres the spawn root on the current boss and
    /// sphere-casts down at a random spawn point. A hit on ground tagged "currentLevel" schedules
    /// one spawn; a miss tries again on the next frame.
    /// </summary>
    void TwistRespawn()
    {
        if (TwistCloneArray.Count > 0)
        {
            // Destroyed clones compare equal to null, so their entries are removed here.
            for (s = 0; s < TwistCloneArray.Count; s++)
            {
                if (TwistCloneArray[s] == null)
                {
                    TwistCloneArray.RemoveAt(s);
                }
            }
        }
        if (cloneInstantiate)
        {
            return;
        }
        // For example, with a cap of 2 and two live clones nothing spawns; when one dies, the next
        // frame starts a new spawn.
        if (TwistCloneArray.Count < TwistCount)
        {
            if (_cutScenePart == CutScenePart.Part_2)
            {
                if (_twistControllerBoss_1 != null)
                {
                    TwistRandomPointRoot.position = _twistControllerBoss_1.transform.position;
                }
            }
            if (_cutScenePart == CutScenePart.Part_3)
            {
                if (_twistControllerBoss_2 != null)
                {
                    TwistRandomPointRoot.position = _twistControllerBoss_2.transform.position;
                }
            }
            if (_cutScenePart == CutScenePart.Part_5)
            {
                if (_twistControllerBoss_3 != null)
                {
                    TwistRandomPointRoot.position = _twistControllerBoss_3.transform.position;
                }
            }

            // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length
            // - 1; an empty clonePoint array would make the indexing throw.
            _randomPoint = UnityEngine.Random.Range(0, clonePoint.Length);
            // A debug line drawn for 5 s in the editor scene view only; it has no effect on the
            // cast.
            Debug.DrawRay(clonePoint[_randomPoint].position + -Vector3.up * 50, transform.up * 100, Color.gray, 5);

            // Casts a sphere of radius 1 from 50 units above the point, 100 units along this
            // object's negative up axis, against ScanLayer only.
            if (Physics.SphereCast(clonePoint[_randomPoint].position + Vector3.up * 50, 1f, -transform.up, out hit, 100f, ScanLayer))
            {
                if (hit.collider.CompareTag("currentLevel"))
                {
                    StartCoroutine(_InstantiateFx(0.333f));
                    cloneInstantiate = true;
                }
            }
        }
    }
    /// <summary>
    /// After the delay, spawns the effect at the cast hit point for the current boss part and
    /// schedules the clone: 0.333 s later in part 2, 0.4 s in parts 3 and 5.
    /// </summary>
    IEnumerator _InstantiateFx(float t)
    {
        yield return new WaitForSeconds(t);
        if (TwistCloneUse)
        {
            if (_cutScenePart == CutScenePart.Part_2)
            {
                if (_twistControllerBoss_1 != null)
                {
                    cloneFx = Instantiate(TwistFXSpawn, hit.point, Quaternion.identity) as GameObject;
                    StartCoroutine(_InstantiateClone(0.333f));
                }
            }
            if (_cutScenePart == CutScenePart.Part_3)
            {
                if (_twistControllerBoss_2 != null)
                {
                    cloneFx = Instantiate(TwistFXSpawn, hit.point, Quaternion.identity) as GameObject;
                    StartCoroutine(_InstantiateClone(0.4f));
                }
            }
            if (_cutScenePart == CutScenePart.Part_5)
            {
                if (_twistControllerBoss_3 != null)
                {
                    cloneFx = Instantiate(TwistFXSpawn, hit.point, Quaternion.identity) as GameObject;
                    StartCoroutine(_InstantiateClone(0.4f));
                }
            }
        }
        else
        {
            // If clone spawning was switched off during the delay, the pending spawn is dropped
            // and the flag cleared.
            cloneInstantiate = false;
        }
    }

    /// <summary>
    /// Creates the clone at the effect position, turns its TwistController child toward Eli and
    /// records it. For example, with the effect at (10,0,0) and Eli at the origin, forward becomes
    /// -(10,0,0) = (-10,0,0), facing Eli.
    /// </summary>
    IEnumerator _InstantiateClone(float t)
    {
        yield return new WaitForSeconds(t);
        clone = Instantiate(TwistClone, cloneFx.transform.position, Quaternion.identity) as GameObject;
        cloneRotation = clone.transform.FindChild("TwistController");
        cloneRotation.transform.forward = -(cloneFx.transform.position - _eliController.transform.position);

        // Keeps only the yaw of the computed facing, so a height difference does not tilt the
        // clone.
        Rotation.y = cloneRotation.transform.eulerAngles.y;
        cloneRotation.transform.eulerAngles = Rotation;

        // The child is stored, so the list counts TwistController objects, not prefab roots.
        TwistCloneArray.Add(cloneRotation.gameObject);

        // Clearing the flag lets TwistRespawn cast again on the next frame.
        cloneInstantiate = false;
    }
    /// <summary>
    /// A boss is treated as dead when its reference compares equal to null, which Unity reports for
    /// destroyed objects.
    /// </summary>
    public TwistController _twistControllerBoss_1;
    public UnityEngine.SphereCollider AreaBoss1;
    public TwistController _twistControllerBoss_2;
    public TwistController _twistControllerBoss_3;
    public UnityEngine.SphereCollider AreaBoss3;
    public TwistController _twistControllerFriend;

    /// <summary>
    /// Drives the story. Each part's block launches its start coroutine once and checks its exit
    /// condition. The blocks are separate ifs, not else-ifs, so a transition lets the next part's
    /// block run in the same frame.
    /// </summary>
    void Update()
    {
        if (TwistCloneUse)
        {
            TwistRespawn();
        }

        if (_cutScenePart == CutScenePart.Part_0)
        {
            if (Part_0 == false)
            {
                Part_0 = true;
                StartCoroutine(_part_0_start(0));
            }

            // Part 0 ends once Eli comes within 6 units of Twist's hide marker.
            if (Vector3.Distance(_eliController.transform.position, Part_0_Twist_Point_Hide.position) < 6)
            {
                _cutScenePart = CutScenePart.Part_1;
            }
        }
        if (_cutScenePart == CutScenePart.Part_1)
        {
            if (Part_1 == false)
            {
                Part_1 = true;
                StartCoroutine(_part_1_start(0));
            }

            if (Vector3.Distance(_eliController.transform.position, Part_1_Twist_Point_Hide.position) < 6)
            {
                _cutScenePart = CutScenePart.Part_2;
            }
        }

        if (_cutScenePart == CutScenePart.Part_2)
        {
            if (Part_2 == false)
            {
                Part_2 = true;
                StartCoroutine(_part_2_start(0));
            }
            // Part 2 ends when boss 1 is destroyed, no clones remain and Eli has no attack target.
            // Clone spawning stops, and Part_1Go_2 is moved to Eli's position.
            if (_twistControllerBoss_1 == null && TwistCloneArray.Count == 0 && _eliController.AttackTarget == null)
            {
                TwistCloneUse = false;
                Part_1Go_2.position = _eliController.transform.position;
                _cutScenePart = CutScenePart.Part_3;
            }
        }

        if (_cutScenePart == CutScenePart.Part_3)
        {
            if (Part_3 == false)
            {
                Part_3 = true;
                StartCoroutine(_part_3_start(1.5f));
            }
            // Clones for boss 2 switch on only once it has an attack target.
            if (TwistCloneUse == false && _twistControllerBoss_2.AttackTarget != null)
            {
                TwistCloneUse = true;
            }
            // Part 3 ends under the same three conditions as part 2, with boss 2.
            if (_twistControllerBoss_2 == null && TwistCloneArray.Count == 0 && _eliController.AttackTarget == null)
            {
                TwistCloneUse = false;
                Part_5Go_6.position = _eliController.transform.position;
                _cutScenePart = CutScenePart.Part_4;
            }
        }

        if (_cutScenePart == CutScenePart.Part_4)
        {
            if (Part_4 == false)
            {
                Part_4 = true;
                StartCoroutine(_part_4_start(1.5f));
            }

            // Part 4 ends once Eli comes within 7 units of the boss 3 marker.
            if (Vector3.Distance(_eliController.transform.position, Part_4_Twist_Boss3.position) < 7)
            {
                _cutScenePart = CutScenePart.Part_5;
            }
        }

        if (_cutScenePart == CutScenePart.Part_5)
        {
            if (Part_5 == false)
            {
                Part_5 = true;
                StartCoroutine(_part_5_start(0));
            }
            // Part 5 ends on boss 3's death and an empty clone list, without the attack-target
            // check of parts 2 and 3. FixEndRoom is hidden and Part_Go_end is moved to Eli.
            if (_twistControllerBoss_3 == null && TwistCloneArray.Count == 0)
            {
                TwistCloneUse = false;
                Part_Go_end.position = _eliController.transform.position;
                FixEndRoom.SetActive(false);
                _cutScenePart = CutScenePart.Part_6;
            }
        }
        if (_cutScenePart == CutScenePart.Part_6)
        {
            if (Part_6 == false)
            {
                Part_6 = true;
                // The final scene starts 6 s after part 6 begins.
                StartCoroutine(_part_6_start(6));
            }
        }
    }
}

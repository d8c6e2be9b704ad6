/*
 * Runs a scripted level intro and two mid-level cutscenes, switching between cutscene mode (input
 * off, HUD and UI camera hidden, a camera animation playing) and play mode (smooth-follow camera,
 * input and HUD back on). _cutScenePart tracks the stage: Start plays the intro, Update watches
 * the bandits during Part_1 and starts their cutscene when one is hurt, and FixedUpdate starts the
 * final cutscene once the finish object is switched on. Each cutscene shows a localized dialogue
 * line through TextHint. Fade, reached on skip or on the hint's timeout, closes the line and uses
 * the part_0, part_1 and part_2 flags to choose what follows: restore play, enable the wave
 * controller, or end the level.
 */
using System.Collections;
using Mivezo.Game.Units.Enemy.Bosses.Shadow;
using Mivezo.Game.Units.Mechanisms.Spline;
using Garviro.ThirdParty.MiniJSON;
using UnityEngine;
using Mivezo.UI.Game;
using CytaVan.Core;
using Mivezo.Scene;
using Mivezo.Game.Units.Ally;
using Mivezo.UI;
using CytaVan.Core.Geometry;
using Mivezo.Game.Units.Enemy;
using CytaVan.Core.Input;
using CytaVan.UI.Camera;
using Mivezo.UI.Game.Camera;
using Garviro.DataCenter.Common.Entities;

public class CutScene_5_2 : MivezoCutScene
{
    public bool CutSceneUse = false;
    public CutScenePart _cutScenePart = CutScenePart.Part_0;
    bool Part_0, Part_1, Part_2, Part_3, Part_4, Part_5, Part_6, Part_7;

    [SerializeField]
    private GameController gameController;
    public GameObject HUDPanel;
    GameObject MainCamera, UICamera;
    CameraFade _cameraFade;
    public GameObject _fade;
    CameraSmoothFollow _cameraSmoothFollow;

    TeamController _trailer;
    EliController _eliController;
    public GameObject finish;

    public AnimationClip AninationStartScene;
    public string[] text;
    bool part_0, part_1, part_2, part_3, part_4, part_5;

    public GameObject zone;
    public GameObject WaveController_AB_1;

    public GameObject TowerDoor, TowerGate;

    public Transform[] Objective;

    public SentinelController[] Bandit;
    int g, count;
    float StartHealh;
    public AnimationClip BanditView;
    public AnimationClip FinishView;
    public AnimationClip TowerDoorOpen, TowerDoorClose, TowerGateOpen, TowerGateClose;

    /// <summary>
    /// Enters cutscene mode and finds the cameras by object name, so MainCamera must carry
    /// CameraFade and CameraSmoothFollow and UICamera a Camera. The intro animation and the tower
    /// door and gate sequence play only when the stage starts at Part_0. The baseline health is
    /// read from Bandit[0] alone and later compared with every bandit, so Bandit needs at least one
    /// element.
    /// </summary>
    void Start()
    {
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        MainCamera = GameObject.Find("MainCamera");
        UICamera = GameObject.Find("UICamera");

        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _eliController = FindObjectOfType<EliController>();
        _cutSceneView.SkipButton.targetObject = gameObject;
        _cameraFade = MainCamera.GetComponent<CameraFade>();
        _cameraSmoothFollow = MainCamera.GetComponent<CameraSmoothFollow>();
        _cameraSmoothFollow.enabled = false;
        _cameraFade.StartFade(new Color(0, 0, 0, 1f), 1.0f, 0.1f, 2f);

		if (_cutScenePart == CutScenePart.Part_0)
		{
			part_0 = true;
			if (AninationStartScene)
			{
				MainCamera.GetComponent<Animation>().Play(AninationStartScene.name);
				// With a 10 s clip the hint appears at 2 s and auto-hides 7 s later, at 9 s, one
				// second before the clip ends.
				StartCoroutine(TextHint(2.0f, AninationStartScene.length - 3.0f, "icon_eli", text[0]));
			}
			else
				StartCoroutine(TextHint(2.0f, 4.0f, "icon_eli", text[0]));
			// These are parallel timers: the door opens at double speed and the gate at normal
			// speed at once, then the door closes at 0.45 speed after 1.25 s and the gate closes
			// after 3.5 s.
			StartCoroutine(AnimationPlay(TowerDoor, 2, TowerDoorOpen.name, 0.0f));
			StartCoroutine(AnimationPlay(TowerGate, 1, TowerGateOpen.name, 0.0f));
			StartCoroutine(AnimationPlay(TowerDoor, 0.45f, TowerDoorClose.name, 1.25f));
			StartCoroutine(AnimationPlay(TowerGate, 1, TowerGateClose.name, 3.5f));
		}
        _trailer = FindObjectOfType<TeamController>();
        _trailer.SetSpeed(0.45f, 0.8f, 1.8f);
        _trailer.OnMove();


        WaveController_AB_1.SetActive(false);

        StartHealh = Bandit[0].Model.Health;

        StartCoroutine(AfterStart(0.1f));
    }

    /// <summary>
    /// Watches for the finish object being switched on; turning it back off makes this a one-shot
    /// trigger, so the final cutscene is scheduled once, 3 s later.
    /// </summary>
    void FixedUpdate()
    {
        if(finish.activeSelf)
        {
            finish.SetActive(false);
            StartCoroutine(_part_End_new(3.0f));
        }
    }

    /// <summary>
    /// Repeats the input disable 0.1 s after Start, then hides every non-null objective marker and
    /// the _fade object.
    /// </summary>
    IEnumerator AfterStart(float t)
    {
        yield return new WaitForSeconds(t);
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());

        int i = 0;
        while (i < Objective.Length)
        {
            if (Objective[i] != null)
                Objective[i].gameObject.SetActive(false);
            i++;
        }
        _fade.SetActive(false);
    }

    /// <summary>
    /// The fade-in starts only while smooth follow is off, meaning a cutscene shot still holds the
    /// camera. part_0 restores control and moves to Part_1, so Update starts watching the bandits.
    /// part_1 and part_2 first stop all coroutines, which cancels a pending auto-hide and any shot
    /// timers, then start either the wave controller or the level end alongside the usual restore.
    /// Each flag is cleared so its branch runs once.
    /// </summary>
    public void Fade()
    {
        ShowScreens(false);
        if (_cameraSmoothFollow.enabled == false)
            _cameraFade.StartFade(new Color(0, 0, 0, 0f), 1.0f, 0.5f, 2f);
        _cutSceneView.SkipButton.gameObject.SetActive(false);
        _isSkipEnable = false;
		if (part_0)
		{
			StartCoroutine(_part_0(0.5f, 1.5f));
			_cutScenePart = CutScenePart.Part_1;
			part_0 = false;
		}
        if (part_1)
        {
            StopAllCoroutines();
            StartCoroutine(_part_1_skip(0.5f));
            StartCoroutine(_part_0(0.5f, 1.5f));
            part_1 = false;
        }
        if (part_2)
        {
            StopAllCoroutines();
            StartCoroutine(_part_2_skip(0.5f));
            StartCoroutine(_part_0(0.5f, 1.5f));
            part_2 = false;
        }
    }
    /// <summary>
    /// Applies cutscene mode again after delay t, then shows the speaker icon and the localized
    /// text for key. When d is 0 the line stays open until Fade closes it.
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
        _cutSceneView.DialogueText = MonoSingleton<CytaVan.Core.Localization>.Instance[key];
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _cutSceneView.SkipButton.gameObject.SetActive(true);
        _isSkipEnable = true;
        if (d != 0)
            StartCoroutine(HideTextHint_0(d));
    }
    /// <summary>
    /// Acts only while _isSkipEnable is still set; once Fade has run the flag is false, and the
    /// timeout does nothing.
    /// </summary>
    IEnumerator HideTextHint_0(float a)
    {
        yield return new WaitForSeconds(a);
        if (_isSkipEnable == true)
        {
            ShowScreens(false);
            _isSkipEnable = false;
            _cutSceneView.SkipButton.gameObject.SetActive(false);
            Fade();
        }
    }
    /// <summary>
    /// Returns to play mode. The zone object is shown again unless the stage is Part_3, where
    /// _part_End_new hid it for the final cutscene.
    /// </summary>
    IEnumerator ShowUIAuto(float weit)
    {
        yield return new WaitForSeconds(weit);
        gameController.PlayCutScene(false);
        CutSceneUse = false;
        HUDPanel.SetActive(true);
        UICamera.GetComponent<Camera>().enabled = true;
        if (!zone.activeSelf && (_cutScenePart != CutScenePart.Part_3))
            zone.SetActive(true);
    }
    /// <summary>
    /// The clip's speed is written only when it differs from 1, so a call with speed 1 leaves
    /// whatever speed that clip state last had.
    /// </summary>
    IEnumerator AnimationPlay(GameObject obj, float speed = 1, string name = null, float weit = 0)
    {
        yield return new WaitForSeconds(weit);
        if (speed != 1)
            obj.GetComponent<Animation>()[name].speed = speed;
        obj.GetComponent<Animation>().Play(name);
    }
    /// <summary>
    /// Hands control back after t: stops any camera animation so it no longer drives the camera,
    /// turns on smooth follow and input, and brings the HUD back s seconds later through
    /// ShowUIAuto.
    /// </summary>
    IEnumerator _part_0(float t, float s = 1.5f)
    {
        yield return new WaitForSeconds(t);
        if (MainCamera.GetComponent<Animation>())
            MainCamera.GetComponent<Animation>().Stop();
        _cameraSmoothFollow.enabled = true;
        DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(GetType());
        StartCoroutine(ShowUIAuto(s));
    }
    /// <summary>
    /// Reports completion to gameController after restoring input and UI, then deactivates this
    /// object, which also halts its Update, FixedUpdate and coroutines.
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
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Starts the bandit cutscene; the Part_2 guard makes any later call a no-op. Eli is halted by
    /// moving his move target onto his own position and clearing his attack target, and the
    /// BanditView shot starts 0.5 s later. part_1 tells Fade to release the wave controller when
    /// this cutscene closes.
    /// </summary>
    public void BanditWeit()
    {
        if (_cutScenePart == CutScenePart.Part_2)
            return;

        _cutScenePart = CutScenePart.Part_2;
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _cameraSmoothFollow.enabled = false;
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _eliController.MoveTarget.position = _eliController.transform.position;
        _eliController.AttackTarget = null;
        _cameraFade.StartFade(new Color(0, 0, 0, 0), 1.0f, 0.5f, 2f);
        StartCoroutine(_part_1_start(0.5f));

        part_1 = true;
    }
    /// <summary>
    /// Same sequence as BanditWeit, reached from Update when a bandit takes damage.
    /// </summary>
    void BanditAttack()
    {
        if (_cutScenePart == CutScenePart.Part_2)
            return;

        _cutScenePart = CutScenePart.Part_2;
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _cameraSmoothFollow.enabled = false;
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _eliController.MoveTarget.position = _eliController.transform.position;
        _eliController.AttackTarget = null;

        _cameraFade.StartFade(new Color(0, 0, 0, 0), 1.0f, 0.5f, 2f);
        StartCoroutine(_part_1_start(0.5f));

        part_1 = true;
    }
    /// <summary>
    /// Halts Eli and the player the same way as the bandit cutscene, then plays the FinishView
    /// shot. Part_3 keeps ShowUIAuto from showing the zone again, and part_2 sends Fade to the
    /// level end.
    /// </summary>
    IEnumerator _part_End_new(float t)
    {
        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(true);
        CutSceneUse = true;
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _cameraSmoothFollow.enabled = false;
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _eliController.MoveTarget.position = _eliController.transform.position;
        _eliController.AttackTarget = null;

        _cameraFade.StartFade(new Color(0, 0, 0, 0), 1.0f, 0.5f, 2f);
        StartCoroutine(_part_2_start(0.5f));
        _cutScenePart = CutScenePart.Part_3;
        zone.SetActive(false);
        part_2 = true;
    }
    IEnumerator _part_1_start(float t)
    {
        yield return new WaitForSeconds(t);
        MainCamera.GetComponent<Animation>().Play(BanditView.name);
        // The line starts 1 s into the shot and hides 3 s before its end, so with a 12 s clip it
        // shows from 1 s to 10 s.
        StartCoroutine(TextHint(1.0f, BanditView.length - 3.0f, "icon_sentinel", text[1]));
    }
    IEnumerator _part_1_skip(float t)
    {
        yield return new WaitForSeconds(t);
        WaveController_AB_1.SetActive(true);

    }
    IEnumerator _part_2_start(float t)
    {
        yield return new WaitForSeconds(t);
        MainCamera.GetComponent<Animation>().Play(FinishView.name);
        StartCoroutine(TextHint(3.0f, FinishView.length - 2.0f, "icon_eli", text[2]));
    }
    /// <summary>
    /// Schedules the level end 0.5 + 5.5 = 6 s after Fade.
    /// </summary>
    IEnumerator _part_2_skip(float t)
    {
        yield return new WaitForSeconds(t);
        StartCoroutine(_part_End(5.5f));
    }
    /// <summary>
    /// During Part_1, counts the bandits whose health is below the baseline. With a baseline of
    /// 100, one bandit at 95 gives a count of 1 and starts the cutscene. The stage then leaves
    /// Part_1, so the check stops.
    /// </summary>
    void Update()
    {
        if (_cutScenePart == CutScenePart.Part_1)
        {
            count = 0;
            for (g = 0; g < Bandit.Length; g++)
            {
                if (Bandit[g].Model.Health < StartHealh)
                    count++;
            }
            if (count > 0)
            {
                BanditAttack();
                _cutScenePart = CutScenePart.Part_2;
            }
        }
    }

    /// <summary>
    /// Stages of the level script; this class sets or checks only Part_0 to Part_3.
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
}

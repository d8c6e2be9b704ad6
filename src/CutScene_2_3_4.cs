/*
 * Plays a scripted scene once the level has started, provided Eli is still alive. Start begins a
 * chain of delayed coroutines: a camera fade and input lock, a camera-track animation with Eli and
 * the assistant teleported into place, then three dialogue lines, each of which schedules the
 * next. While lines play, Billy and two scrap heaps are activated and walked to marked points.
 * Each step checks the shared _isSkipEnable flag, and Fade clears it, so that the chain stops and
 * the scene ends. Skip then gives control back, and CutSceneTurnOff disables the scene's objects
 * after a few seconds.
 */
using CytaVan.Core;
using CytaVan.Core.Dependency;
using CytaVan.Core.Input;
using CytaVan.Social.Analytics;
using CytaVan.UI.Camera;
using DG.Tweening;
using Framework;
using Mivezo.Analytics.Schema;
using Mivezo.Data.Container;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally;
using Mivezo.Game.Units.Ally.Assistant;
using Mivezo.Game.Units.Enemy;
using Mivezo.Scene;
using Mivezo.Ui.Screens;
using Mivezo.UI.Game;
using Mivezo.UI.Game.Camera;
using Mivezo.UI.Hints;
using Mivezo.Levels;
using Mivezo.UI.Hints.Messages;
using Mivezo.UI.Hints.Messages.Placements;
using Mivezo.UI.Screens.Info;
using Mivezo.Ui.Screens.Info;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CutScene_2_3_4 : MivezoCutScene
{
  [SerializeField]
  private GameController gameController;
  [SerializeField]
  private GameObject MoveTargetEli;
  [SerializeField]
  private GameObject MoveTargetAlly;
  [SerializeField]
  private Transform EliGoTo_AB_3;
  [SerializeField]
  private Transform EliGoTo_AB_3_1;
  [SerializeField]
  private Transform AllyGoTo_AB_3;
  [SerializeField]
  private GameObject ScrapHeap_1;
  [SerializeField]
  private Transform ScrapHeap_1_1;
  [SerializeField]
  private Transform ScrapHeap_1_2;
  [SerializeField]
  private GameObject ScrapHeap_2;
  [SerializeField]
  private Transform ScrapHeap_2_1;
  [SerializeField]
  private Transform ScrapHeap_2_2;
  [SerializeField]
  private GameObject Billy;
  [SerializeField]
  private Transform Billy_1;
  [SerializeField]
  private Transform Billy_2;
  [SerializeField]
  private GameObject billy2;
  [SerializeField]
  private GameObject enemyGroup_AB_4;
  /// <summary>
  /// These camera objects are found by name in StartDelay, so they stay null until then; Skip and
  /// StartCameraTrack rely on that lookup having run first.
  /// </summary>
  GameObject MainCamera;
  GameObject UICamera;
  private EliController _eliController;
  private AssistantController _assistantController;
  private CameraFade _cameraFade;
  private CameraSmoothFollow _cameraSmoothFollow;
  private Animation _camerAnimation;
  private BillyController _billyController;
  private ScrapHeapController _scrapHeapController1;
  private ScrapHeapController _scrapHeapController2;

  private void Start()
  {
    _eliController = FindObjectOfType<EliController>();
    // If Eli is already dead, no coroutine starts and the scene never plays or turns itself off.
    if (_eliController.Model.Health > 0)
      StartCoroutine(StartDelay());
  }

  private IEnumerator StartDelay()
  {
    yield return new WaitForSeconds(3f);
    RisePlayCutSceneEvent(true);

    MainCamera = GameObject.Find("MainCamera");
    UICamera = GameObject.Find("UICamera");

    _cameraFade = MainCamera.GetComponent<CameraFade>();
    _cameraSmoothFollow = MainCamera.GetComponent<CameraSmoothFollow>();

    _camerAnimation = MainCamera.GetComponent<Animation>();

    _assistantController = FindObjectOfType<AssistantController>();
    _billyController = Billy.GetComponent<BillyController>();
    _scrapHeapController1 = ScrapHeap_1.GetComponentInChildren<ScrapHeapController>();
    _scrapHeapController2 = ScrapHeap_2.GetComponentInChildren<ScrapHeapController>();

    // Starts the fade from opaque black to cover the jump in the camera and character positions.
    _cameraFade.StartFade(new Color(0, 0, 0, 1), 1, 0.1f, 2);

    _cutSceneView.SkipButton.targetObject = gameObject;

    gameController.PlayCutScene(true);
    // Input is disabled under this type's key, and Skip re-enables it with the same key.
    InputManager.Instance.DisableInputEvents(GetType());

    billy2.SetActive(false);

    // The two delays run side by side from this point, so the camera track starts about two
    // seconds before the first line. With Start at zero, the track begins at t=4, the first line
    // at t=6, the second at t=11, the third at t=16, and Fade runs at t=20.
    var time = 3f;
    StartCoroutine(TextHint_9(time));

    var _time = 1f;
    StartCoroutine(StartCameraTrack(_time));
  }

  private IEnumerator DelaySkip(float a)
  {
    yield return new WaitForSeconds(a);
    Skip();
  }

  /// <summary>
  /// Reverses what StartDelay and StartCameraTrack changed: animation, follow camera, UI camera,
  /// input and cutscene state. Then it releases the next enemy group.
  /// </summary>
  private void Skip()
  {
    _camerAnimation.Stop();
    _cameraSmoothFollow.enabled = true;
    UICamera.SetActive(true);
    ShowScreens(false);
    InputManager.Instance.EnableInputEvents(GetType());

    gameController.PlayCutScene(false);
    RisePlayCutSceneEvent(false);
    enemyGroup_AB_4.SetActive(true);

    var a = 6f;
    StartCoroutine(CutSceneTurnOff(a));
  }

  private IEnumerator StartCameraTrack(float a)
  {
    yield return new WaitForSeconds(a);
    // Eli is moved before the follow camera is turned off and the scripted track takes over.
    ProntoEliGoTo();

    UICamera.SetActive(false);
    _cutSceneView.SkipButton.targetObject = gameObject;
    _cameraSmoothFollow.enabled = false;

    _camerAnimation.Play("CameraTrack_4");
  }

  private IEnumerator TextHint_9(float a)
  {
    yield return new WaitForSeconds(a);

    _cutSceneView.SpeakerIcon = "icon_eli";
    ShowScreens(true);
    _cutSceneView.DialogueText = Localization.Instance["2_5_cutscene_4_text_01"];

    var _time = 4f;
    StartCoroutine(HideTextHint_9(_time));
    StartCoroutine(EnemySetActive());
    StartCoroutine(BillyGroupGoTo());
    // Skipping becomes possible only once the first line is showing.
    _isSkipEnable = true;
    _cutSceneView.SkipButton.gameObject.SetActive(true);
  }

  private IEnumerator HideTextHint_9(float a)
  {
    yield return new WaitForSeconds(a);

    // Each hide step moves to the next line only while _isSkipEnable is still set, so a cleared
    // flag ends the dialogue chain at the next check.
    if (_isSkipEnable)
    {
      var _time = 1f;
      StartCoroutine(TextHint_10(_time));
    }
  }

  private IEnumerator TextHint_10(float a)
  {
    yield return new WaitForSeconds(a);

    var time = .1f;
    // Eli is turned to face EliGoTo_AB_3 even when the dialogue has stopped, because this call
    // sits outside the flag check.
    StartCoroutine(RotateEly(time, EliGoTo_AB_3.eulerAngles));

    if (_isSkipEnable)
    {

      _cutSceneView.SpeakerIcon = "icon_billy";
      _cutSceneView.DialogueText = Localization.Instance["2_5_cutscene_4_text_02"];
      time = 4f;
      StartCoroutine(HideTextHint_10(time));
    }
  }

  private IEnumerator HideTextHint_10(float a)
  {
    yield return new WaitForSeconds(a);

    if (_isSkipEnable)
    {
      var _time = 1f;
      StartCoroutine(TextHint_11(_time));
    }
  }

  private IEnumerator TextHint_11(float a)
  {
    yield return new WaitForSeconds(a);

    if (_isSkipEnable)
    {
      _cutSceneView.DialogueText = Localization.Instance["2_5_cutscene_4_text_03"];

      var time = 4f;
      StartCoroutine(HideTextHint_11(time));
      // The final moves are timed to start as the last line hides, at the same moment Fade is
      // called.
      StartCoroutine(BillyGroupGoToOnEnd(time));
      StartCoroutine(BillyGoToOnEnd(time));
    }
  }

  private IEnumerator HideTextHint_11(float a)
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
    // Clearing the flag makes every pending dialogue coroutine stop at its next check.
    _isSkipEnable = false;

    // If Fade runs before EnemySetActive has fired, Billy and the heaps are activated here so that
    // the moves below act on active objects.
    if (!Billy.activeSelf)
      StartCoroutine(EnemySetActive());

    var a = .5f;
    StartCoroutine(BillyGroupGoToOnEnd(a));
    StartCoroutine(BillyGoToOnEnd(a));
    _cameraFade.StartFade(new Color(0, 0, 0, 1), 1, 1, 1);
    _cutSceneView.SkipButton.gameObject.SetActive(false);
    _cutSceneView.SkipButton.targetObject = null;
    a = 1f;
    // Skip runs one second after the fade begins.
    StartCoroutine(DelaySkip(a));
  }

  private IEnumerator BillyGroupGoTo()
  {
    yield return new WaitForSeconds(.2f);
    _billyController.MoveTarget.position = Billy_1.position;
    _scrapHeapController1.MoveTo(ScrapHeap_1_1, 7f);
    _scrapHeapController2.MoveTo(ScrapHeap_2_1, 7f);
    // Billy walks to Billy_1 while both heaps move to their first points.
    _billyController.OnMove(7);

  }

  private IEnumerator BillyGoToOnEnd(float a)
  {
    yield return new WaitForSeconds(a);
    _billyController.MoveTarget.position = Billy_2.position;
    _billyController.OnMove(5);
  }

  private IEnumerator BillyGroupGoToOnEnd(float a)
  {
    yield return new WaitForSeconds(a);
    _scrapHeapController1.MoveTo(ScrapHeap_1_2, 3);
    _scrapHeapController2.MoveTo(ScrapHeap_2_2, 3);
  }

  private void ProntoEliGoTo()
  {
    // The move target is set to the same point as the teleport below, so the controller's target
    // matches Eli's new position.
    _eliController.MoveTarget.transform.position = EliGoTo_AB_3.position;
    _eliController.OnMove(0);
    _eliController.transform.position = EliGoTo_AB_3.position;
    var time = 0.1f;
    StartCoroutine(RotateEly(time, EliGoTo_AB_3_1.eulerAngles));

    if (_assistantController != null)
    {
      // A dead assistant is left where it is.
      if (!(_assistantController.StateMachine.CurrentState is DeathState))
      {
        _assistantController.MoveTarget.position = AllyGoTo_AB_3.transform.position;
        _assistantController.transform.position = AllyGoTo_AB_3.position;
      }
    }
  }

  private IEnumerator RotateEly(float a, Vector3 angle)
  {
    yield return new WaitForSeconds(a);
    _eliController.transform.eulerAngles = angle;
  }

  private IEnumerator EnemySetActive()
  {
    yield return new WaitForSeconds(0.1f);
    ScrapHeap_1.SetActive(true);
    ScrapHeap_2.SetActive(true);
    Billy.SetActive(true);
  }

  private IEnumerator CutSceneTurnOff(float a)
  {
    // The view radius is widened at once. Billy and this scene object are turned off only after
    // the delay, about six seconds after Skip.
    _scrapHeapController1.SetViewRadius(15);
    _scrapHeapController2.SetViewRadius(15);
    yield return new WaitForSeconds(a);
    Billy.SetActive(false);
    gameObject.SetActive(false);
  }
}

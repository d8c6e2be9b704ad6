using System.Collections;
using Mivezo.Game.Units.Mechanisms.Spline;
using Garviro.ThirdParty.MiniJSON;
using UnityEngine;
using Mivezo.UI.Game;
using CytaVan.Core;
using Mivezo.Scene;
using Mivezo.Game.Units.Ally;
using CytaVan.Core.Geometry;

using Mivezo.Game.Units.Enemy;
using Mivezo.UI;
using CytaVan.Core.Input;
using CytaVan.UI.Camera;
using Mivezo.UI.Game.Camera;
using Garviro.DataCenter.Common.Entities;

public class CutScene_6_1 : MivezoCutScene
{
    [SerializeField]
    private GameController gameController;
    public GameObject HUDPanel;
    GameObject MainCamera, UICamera;
    CameraFade _cameraFade;
    public GameObject _fade;
    EliController _eliController;
    CameraSmoothFollow _cameraSmoothFollow;
    bool part_0;
    public bool trigger = true;
    public GameObject finish;
    private bool _completedMain;

    public GameObject dialogueWindow;

    [SerializeField]
    private Transform endElliPoint;
    [SerializeField]
    private Transform trainSwitch;

    public string[] text;

    /// <summary>
    /// The cameras are found by object name, so MainCamera must carry CameraFade and
    /// CameraSmoothFollow and UICamera a Camera; text needs at least one entry.
    /// </summary>
    void Start()
    {
        gameController.PlayCutScene(true);
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        MainCamera = GameObject.Find("MainCamera");
        UICamera = GameObject.Find("UICamera");

        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _eliController = FindObjectOfType<EliController>();
        _cutSceneView.SkipButton.targetObject = gameObject;
        _cameraFade = MainCamera.GetComponent<CameraFade>();
        _cameraFade.StartFade(new Color(0, 0, 0, 1f), 1.0f, 0.1f, 2f);
        _cameraSmoothFollow = MainCamera.GetComponent<CameraSmoothFollow>();
        _cameraSmoothFollow.enabled = false;

        part_0 = true;
        StartCoroutine(TextHint(2.0f, 6.0f, "icon_eli", text[0]));
        StartCoroutine(AfterStart(0.1f));
    }
    /// <summary>
    /// Repeats the input disable 0.1 s after Start and hides the _fade object.
    /// </summary>
    IEnumerator AfterStart(float t)
    {
        yield return new WaitForSeconds(t);
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _fade.SetActive(false);
    }

    /// <summary>
    /// Starts the fade-in on every call, but restores play only on the first; later calls just
    /// close the dialogue and hide the skip button.
    /// </summary>
    public void Fade()
    {
        ShowScreens(false);
        _cameraFade.StartFade(new Color(0, 0, 0, 0f), 1.0f, 0.5f, 2f);
        _cutSceneView.SkipButton.gameObject.SetActive(false);
        _isSkipEnable = false;

        if (part_0)
        {
            StartCoroutine(_part_0(0.5f));
            part_0 = false;
        }
    }
    /// <summary>
    /// Shows the line after t seconds and schedules its auto-close tt seconds after that, so with
    /// Start's values it shows from 2 s to 8 s.
    /// </summary>
    IEnumerator TextHint(float t, float tt, string icon, string key)
    {
        yield return new WaitForSeconds(t);
        gameController.PlayCutScene(true);
        UICamera.GetComponent<Camera>().enabled = false;
        HUDPanel.SetActive(false);
        _cutSceneView.ShowScreens(true);
        _cutSceneView.SpeakerIcon = icon;
        _cutSceneView.DialogueText = MonoSingleton<CytaVan.Core.Localization>.Instance[key];
        DonDestroyMonoSingleton<InputManager>.Instance.DisableInputEvents(GetType());
        _cutSceneView.SkipButton.gameObject.SetActive(true);
        _isSkipEnable = true;
        StartCoroutine(HideTextHint_0(tt));
    }
    /// <summary>
    /// Closes the line only if Fade has not already run, since Fade clears _isSkipEnable.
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
    /// Restores play mode after t: smooth follow, input, HUD and UI camera.
    /// </summary>
    IEnumerator _part_0(float t)
    {
        yield return new WaitForSeconds(t);
        _cameraSmoothFollow.enabled = true;
        DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(GetType());
        gameController.PlayCutScene(false);
        UICamera.GetComponent<Camera>().enabled = true;
        HUDPanel.SetActive(true);
    }
    IEnumerator _part_End(float t)
    {
        yield return new WaitForSeconds(t);
        DonDestroyMonoSingleton<InputManager>.Instance.EnableInputEvents(GetType());
        UICamera.GetComponent<Camera>().enabled = true;
        HUDPanel.SetActive(true);
        gameController.OnFinishGame(true);
        this.gameObject.SetActive(false);
    }
}

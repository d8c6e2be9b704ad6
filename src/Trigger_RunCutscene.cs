/*
 * Plays a timed text cutscene when an object tagged Player enters this trigger. OnTriggerEnter
 * calls CutSceneMode(true), which swaps the HUD camera for the cutscene camera, shows the dialog
 * and text objects and sets b_StartSequence, then activates the optional camera animation object.
 * Update counts _TimerLocal down and calls SwitchText each time it expires to show the next
 * string, until SwitchText calls CutSceneMode(false) to restore the cameras and hide the dialog.
 * Start must run first to cache the Camera and TextMesh components and hide the dialog objects.
 */
using UnityEngine;

public class Trigger_RunCutScene : MonoBehaviour
{
    [UnityEngine.SerializeField]
    public bool b_Once;
    public string[] _CutSceneTextString;
    public GameObject _CameraAnimationObject;
    public GameObject _MainCamera;
    public GameObject _CutSceneDialog;
    public GameObject _CutScTextObject;
    public GameObject _CutSceneCamera;
    public GameObject _HUDCamera;
    Camera _CamMainCamera;
    Camera _CamHUDCamera;
    Camera _CamCutSceneCamera;
    TextMesh _CutScText;
    
    public float _TimeSwitch = 2f;
    /// <summary>
    /// Start overwrites this with _TimeSwitch, so this starting value never drives the timing.
    /// </summary>
    float _TimerLocal = 5f;
    bool b_StartSequence = false;
    int _Textindex = 0;

    void Start()
    {
        if (_CameraAnimationObject != null)
        {
            _CameraAnimationObject.SetActive(false); 
        }
        _TimerLocal = _TimeSwitch;
        _CamMainCamera = _MainCamera.GetComponent<Camera>();
        _CamHUDCamera = _HUDCamera.GetComponent<Camera>();
        _CamCutSceneCamera = _CutSceneCamera.GetComponent<Camera>();
        _CutSceneDialog.SetActive(false);
        _CutScTextObject.SetActive(false);
        _CutScText = _CutScTextObject.GetComponent<TextMesh>();
        // Needs at least one string. The index stays 0 here, so the first timer expiry writes
        // element 0 again and only then advances.
        _CutScText.text = _CutSceneTextString[_Textindex];
    }

    void Update()
    {
        if (b_StartSequence)
        {
            _TimerLocal -= Time.deltaTime;
            // Example: with three strings and _TimeSwitch 2, strings are written at about 2, 4 and
            // 6 seconds after entry, and the expiry near 8 seconds ends the scene.
            if(_TimerLocal < 0)
            {
                SwitchText();
            }
        }
    }

    void OnTriggerEnter(Collider _Collider)
    {
        if (_Collider.tag == "Player")
        {
            CutSceneMode(true);
            StartCameraSequence();
        }
    }

    void StartCameraSequence()
    {
        if (_CameraAnimationObject != null)
        {
            _CameraAnimationObject.SetActive(true);
        }
    }

    void SwitchText()
    {
        // Ends the scene once every line has been shown, then resets _Textindex and the timer so a
        // reused trigger plays the lines again.
        if(_CutSceneTextString.Length > 0 && _Textindex < _CutSceneTextString.Length)
        {
            _TimerLocal = _TimeSwitch;
            _CutScText.text = _CutSceneTextString[_Textindex];
            _Textindex += 1;
        }
        else
        {
            CutSceneMode(false);
            _Textindex = 0;
            _TimerLocal = _TimeSwitch;
            if (b_Once)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    void CutSceneMode(bool _inBool)
    {
        if (_inBool)
        {
            b_StartSequence = _inBool;
            _CamHUDCamera.enabled = false;
            _CamCutSceneCamera.enabled = true;
            _CutSceneDialog.SetActive(true);
            _CutScTextObject.SetActive(true);
        }
        else
        {
            b_StartSequence = _inBool;            
            _CamCutSceneCamera.enabled = false;
            _CamHUDCamera.enabled = true;
            _CamMainCamera.enabled = true;
            _CutSceneDialog.SetActive(false);
            _CutScTextObject.SetActive(false);

        }
    }
}

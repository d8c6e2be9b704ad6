// Stand-in for 2D Toolkit (tk2d): buttons, UI items, toggles, progress bars and scrollable areas. Nothing is
// drawn or touched; a button or item is clicked by SimulateClick (from the game, the host or a test) and a
// scrollable area scrolls when its Value is set, and each tells its listeners.
using System;
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    // The object that the click's message goes to, and the message.
    public GameObject targetObject;
    public string messageName = "";

    private Vector3 _defaultScale = Vector3.one;

    private void Awake()
    {
        _defaultScale = transform.localScale;
    }

    // Back to the scale the button had before any press animation.
    public void ResetScale()
    {
        transform.localScale = _defaultScale;
    }

    public delegate void ButtonHandler(tk2dButton source);

    // A press released over the button: first its release, then the press.
    public event ButtonHandler ButtonUpEvent;
    public event ButtonHandler ButtonPressedEvent;

    // A finger's tap from the host or a test: a disabled button takes no touches.
    public void Touch()
    {
        if (enabled)
        {
            SimulateClick();
        }
    }

    public void SimulateClick()
    {
        if (ButtonUpEvent != null)
        {
            ButtonUpEvent(this);
        }
        if (ButtonPressedEvent != null)
        {
            ButtonPressedEvent(this);
        }
        if (targetObject != null && !string.IsNullOrEmpty(messageName))
        {
            targetObject.SendMessage(messageName, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class tk2dUIItem : MonoBehaviour
{
    // A click also sends this message to the target object, when both are set.
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = string.Empty;

    public event Action OnClick;

    public void SimulateClick()
    {
        if (OnClick != null)
        {
            OnClick();
        }
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
        {
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName, SendMessageOptions.DontRequireReceiver);
        }
    }
}

// A toggle: each click of its item turns it on or off, and its on-state object shows which. Each toggle
// sends its message, with the toggle, to the target object, when both are set.
public class tk2dUIToggleButton : MonoBehaviour
{
    public tk2dUIItem uiItem;
    public GameObject onStateGO;
    public GameObject SendMessageTarget;
    public string SendMessageOnToggleMethodName = string.Empty;

    private bool _isOn;

    public bool IsOn
    {
        get { return _isOn; }
        set
        {
            _isOn = value;
            if (onStateGO != null)
            {
                onStateGO.SetActive(value);
            }
        }
    }

    private void Awake()
    {
        if (uiItem != null)
        {
            uiItem.OnClick += Toggle;
        }
        if (onStateGO != null)
        {
            _isOn = onStateGO.activeSelf;
        }
    }

    private void Toggle()
    {
        IsOn = !IsOn;
        if (SendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnToggleMethodName))
        {
            SendMessageTarget.SendMessage(SendMessageOnToggleMethodName, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class tk2dUIProgressBar : MonoBehaviour
{
    private float _value;

    // The sliced sprite drawn as the filled part.
    public tk2dSlicedSprite slicedSpriteBar;

    // The filled part, from 0 to 1.
    public float Value
    {
        get { return _value; }
        set { _value = Mathf.Clamp01(value); }
    }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    private float _value;

    // The object the scrolled items are children of.
    public GameObject contentContainer;

    // Whether the wheel and a swipe scroll it; nothing scrolls it here but its Value.
    public bool allowScrollWheel = true;
    public bool allowSwipeScrolling = true;

    // The length of the scrolled content along the scroll axis.
    public float ContentLength { get; set; }

    public event Action<tk2dUIScrollableArea> OnScroll;

    // The scroll position, from 0 (start) to 1 (end).
    public float Value
    {
        get { return _value; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (clamped == _value)
            {
                return;
            }
            _value = clamped;
            if (OnScroll != null)
            {
                OnScroll(this);
            }
        }
    }
}

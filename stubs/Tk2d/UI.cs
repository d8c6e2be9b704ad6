// Stand-in for 2D Toolkit (tk2d): buttons, progress bars and scrollable areas. Nothing is drawn or touched;
// a scrollable area scrolls when its Value is set (by the game, the host or a test) and tells its listeners.
using System;
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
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

    // The object told of a click, and the message it is sent.
    public GameObject targetObject;
    public string messageName = string.Empty;
}

public class tk2dUIProgressBar : MonoBehaviour
{
    private float _value;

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

// Stand-in for EasyInput (the Apple TV remote and game controllers): its events, raised only when the host or
// a test clicks a button; nothing is pressed by itself.
using System;
using UnityEngine;

namespace EasyInput.Core
{
    public static class EasyInputConstants
    {
        public enum INPUT_MODULE_BUTTON_MODE
        {
        }

        public enum AXIS
        {
            XAxis,
            YAxis
        }

        public enum ACTION_TYPE
        {
            Rotation
        }

        public enum SWIPE_TYPE
        {
            Up,
            Down,
            Left,
            Right
        }

        public enum CONTROLLER_BUTTON
        {
            AButton,
            XButton,
            MenuButton
        }
    }

    public class InputTouch
    {
        public Vector2 currentTouchPosition;
        public EasyInputConstants.SWIPE_TYPE swipeType;
    }

    public class ControllerAxis
    {
        public Vector2 axisValue;
    }

    public class ButtonClick
    {
        public EasyInputConstants.CONTROLLER_BUTTON button;
    }

    public static class EasyInputHelper
    {
        public static event Action<ButtonClick> On_ClickStart;
        public static event Action<ButtonClick> On_ClickEnd;
        public static event Action<ButtonClick> On_LongClickStart;
        public static event Action<ButtonClick> On_QuickClickEnd;
        public static event Action<ButtonClick> On_DoubleClickEnd;
        public static event Action<InputTouch> On_TouchStart;
        public static event Action<InputTouch> On_Touch;
        public static event Action<InputTouch> On_TouchEnd;
        public static event Action<InputTouch> On_QuickTouchEnd;
        public static event Action<InputTouch> On_LongTouchStart;
        public static event Action<InputTouch> On_LongTouch;
        public static event Action<InputTouch> On_LongTouchEnd;
        public static event Action<InputTouch> On_DoubleTouchEnd;
        public static event Action<InputTouch> On_SwipeDetected;
        public static event Action<ControllerAxis> On_LeftStick;
        public static event Action<ControllerAxis> On_RightStick;
        public static event Action<ControllerAxis> On_Dpad;
        public static event Action<ControllerAxis> On_LeftTrigger;
        public static event Action<ControllerAxis> On_RightTrigger;
        public static event Action<Vector3> On_Accelerometer;

        // A click of a button of the remote: pressed, then released.
        public static void Click(EasyInputConstants.CONTROLLER_BUTTON button)
        {
            ButtonClick click = new ButtonClick { button = button };
            if (On_ClickStart != null)
            {
                On_ClickStart(click);
            }
            if (On_ClickEnd != null)
            {
                On_ClickEnd(click);
            }
        }
    }
}

using CytaVan.Core;
using CytaVan.Core.Input;
using UnityEngine;

namespace CytaVan
{
    /// <summary>
    /// Turns the touch screen (or the mouse where there is none) into InputManager's touch, tap,
    /// double tap, swipe and zoom events. Subclasses read keys or a remote in Update after calling
    /// the base, and report what they read through the Use_ and On methods.
    /// </summary>
    public class TouchInputStrategy
    {
        // A press released within this many seconds, without swiping, is a tap.
        public const float TapTime = 0.3f;
        // A second tap within this many seconds of the first is a double tap.
        public const float DoubleTapTime = 0.3f;
        // A finger moved further than this part of the screen width is swiping.
        public const float SwipeDistance = 0.02f;
        // Zoom for each pixel that the two fingers of a pinch move apart.
        public const float ZoomSpeed = 0.1f;

        private bool _touched;
        private bool _swiping;
        private bool _pinched;
        private Vector3 _startPosition;
        private float _startTime;
        private float _lastTapTime = -1f;
        private float _pinchDistance;

        public TouchInputStrategy()
        {
        }

        protected InputManager Manager
        {
            get { return DonDestroyMonoSingleton<InputManager>.Instance; }
        }

        public virtual void Activate()
        {
            _touched = false;
            _pinchDistance = 0f;
            _lastTapTime = -1f;
        }

        /// <summary>
        /// A press held when the strategy is turned off is forgotten.
        /// </summary>
        public virtual void Deactivate()
        {
            _touched = false;
        }

        public virtual void Update()
        {
            if (Input.touchCount >= 2)
            {
                UpdatePinch(Input.GetTouch(0).position, Input.GetTouch(1).position);
                return;
            }
            _pinchDistance = 0f;

            bool pressed;
            Vector3 position;
            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);
                pressed = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
                position = touch.position;
            }
            else
            {
                pressed = Input.GetMouseButton(0);
                position = Input.mousePosition;
            }

            if (pressed && !_touched)
            {
                BeginTouch(position);
            }
            else if (pressed)
            {
                MoveTouch(position);
            }
            else if (_touched)
            {
                EndTouch(position);
            }
        }

        private void BeginTouch(Vector3 position)
        {
            _touched = true;
            _swiping = false;
            _pinched = false;
            _startPosition = position;
            _startTime = Time.unscaledTime;
            Manager.RaiseTouchStart(position);
        }

        private void MoveTouch(Vector3 position)
        {
            Manager.RaiseTouch(position, Time.unscaledTime - _startTime);
            if (!_swiping && !_pinched && (position - _startPosition).magnitude > Screen.width * SwipeDistance)
            {
                _swiping = true;
                Manager.RaiseSwipeStart(_startPosition);
            }
        }

        private void EndTouch(Vector3 position)
        {
            _touched = false;
            float actionTime = Time.unscaledTime - _startTime;
            Manager.RaiseTouchEnd(position, actionTime);
            if (_pinched)
            {
                return;
            }
            if (_swiping)
            {
                Manager.RaiseSwipeEnd(position);
                return;
            }
            if (actionTime > TapTime)
            {
                return;
            }
            Manager.RaiseTap(position);
            if (_lastTapTime >= 0f && Time.unscaledTime - _lastTapTime <= DoubleTapTime)
            {
                _lastTapTime = -1f;
                Manager.RaiseDoubleTap(position);
            }
            else
            {
                _lastTapTime = Time.unscaledTime;
            }
        }

        /// <summary>
        /// Fingers moving apart zoom in (a positive value), moving together zoom out. A touch that
        /// was part of a pinch is neither a tap nor a swipe.
        /// </summary>
        private void UpdatePinch(Vector2 first, Vector2 second)
        {
            _pinched = true;
            float distance = Vector2.Distance(first, second);
            if (_pinchDistance > 0f && distance != _pinchDistance)
            {
                Manager.RaiseZoom((distance - _pinchDistance) * ZoomSpeed);
            }
            _pinchDistance = distance;
        }

        protected void Use_OnButtonDown(InputEvent inputEvent)
        {
            Manager.RaiseButtonDown(inputEvent);
        }

        protected void Use_OnButtonPress(InputEvent inputEvent)
        {
            Manager.RaiseButtonPress(inputEvent);
        }

        protected void Use_OnButtonUp(InputEvent inputEvent)
        {
            Manager.RaiseButtonUp(inputEvent);
        }

        protected void Use_OnMoveEvent(Vector2 axis)
        {
            Manager.RaiseMove(axis);
        }

        protected void Use_OnMoveEndEvent()
        {
            Manager.RaiseMoveEnd();
        }

        protected void Use_OnSwipeClick(Vector2 direction)
        {
        }

        protected void Use_OnBegineAttack()
        {
            Manager.RaiseBeginAttack();
        }

        protected void Use_OnNextTargetBtnEvent()
        {
            Manager.RaiseNextTarget();
        }

        protected void Use_OnPrevTargetBtnEvent()
        {
            Manager.RaisePrevTarget();
        }

        // The tilt, item and minimap actions of the strategies have no listener anywhere in the game,
        // so they do nothing.
        protected void Use_OnAccelMoveLeft()
        {
        }

        protected void Use_OnAccelMoveRight()
        {
        }

        protected void Use_OnAccelerometerX(float x)
        {
        }

        protected void OnUseSlug()
        {
        }

        protected void OnUseNextSlug()
        {
        }

        protected void OnUsePreviousSlug()
        {
        }

        protected void OnUsePowerUp()
        {
        }

        protected void OnUseNextPowerUp()
        {
        }

        protected void OnUsePreviousPowerUp()
        {
        }

        protected void OnOpenMinimap()
        {
        }

        protected void OnSkipTutor()
        {
            Manager.RaiseSkipTutor();
        }

        protected void OnShowHelpForController()
        {
            Manager.RaiseShowHelpForController();
        }

        protected void OnBackBtn()
        {
            Manager.RaiseBack();
        }

        protected void OnPause()
        {
            Manager.RaisePause();
        }
    }
}

/*
 * Picks a touch strategy and a stick strategy by platform in OnCreate, hooks the stick strategy's
 * four events, and polls both strategies each frame from Update. The touch strategy calls back
 * into the internal Raise methods, and each gated one checks IsEventEnabled before invoking its
 * public event. The stick strategy instead gets OnMove and OnMoveEnd flags pushed to it and
 * filters itself. The disabled state is two sets, one of owner types and one of single events.
 * Every change to either set is followed by UpdateControllerEvents, so the stick strategy's flags
 * stay in step.
 */
using System;
using System.Collections.Generic;
using CytaVan.Core.Input.Strategy;
using UnityEngine;

namespace CytaVan.Core.Input
{
    /// <summary>
    /// Raises the game's input events from the strategies of this platform: touches and keys (or a
    /// TV remote's buttons) and sticks. A scene or cut scene that disables input by its type keeps
    /// the play events (movement, touches, taps, swipes, zoom, attack, targets, items) from being
    /// raised until it enables them again; buttons, back, skip and help still pass, so menus and
    /// skipping work during a cut scene.
    /// </summary>
    public class InputManager : DonDestroyMonoSingleton<InputManager>
    {
        /// <summary>
        /// Only these events are held off while any owner disables input; None and the buttons Up
        /// through Enter are absent, so they stay enabled unless silenced one by one.
        /// </summary>
        private static readonly InputEvent[] PlayEvents =
        {
            InputEvent.OnMove, InputEvent.OnMoveEnd, InputEvent.Touch, InputEvent.Tap, InputEvent.DoubleTap,
            InputEvent.Swipe, InputEvent.Zoom, InputEvent.Attack, InputEvent.Target, InputEvent.UseItem
        };

        /// <summary>
        /// A set, so an owner that disables twice is still released by a single EnableInputEvents;
        /// with owners A and B both holding input off, enabling A leaves play events off until B
        /// enables too.
        /// </summary>
        private readonly HashSet<Type> _disabledBy = new HashSet<Type>();
        /// <summary>
        /// Cleared as a whole by any EnableInputEvents call, whatever owner it names, even one that
        /// never disabled anything.
        /// </summary>
        private readonly HashSet<InputEvent> _disabledEvents = new HashSet<InputEvent>();
        private TouchInputStrategy _strategy;
        private IInputControllerStrategy _controllerStrategy;

        public event Action<Vector3> OnTouchStart;
        public event Action<Vector3, float> OnTouch;
        public event Action<Vector3, float> OnTouchEnd;
        public event Action<Vector3> OnTap;
        public event Action<Vector3> OnDoubleTap;
        public event Action<Vector3> OnSwipeStart;
        public event Action<Vector3> OnSwipeEnd;
        public event Action<float> OnZoom;
        public event Action<Vector2> OnJoysticOnMove_movement;
        public event Action OnJoysticOnMoveEnd_movement;
        public event Action<Vector2> OnJoysticOnMove_rotation;
        public event Action OnJoysticOnMoveEnd_rotation;
        public event Action<InputEvent> OnButtonDownEvent;
        public event Action<InputEvent> OnButtonPressEvent;
        public event Action<InputEvent> OnButtonUpEvent;
        public event Action OnBeginAttack;
        public event Action OnNextTarget;
        public event Action OnPrevTarget;
        public event Action SkipTutorEvent;
        public event Action OnShowHelpForControllerEvent;
        public event Action BackBtnEvent;
        public event Action OnPauseEvent;

        /// <summary>
        /// The Apple TV reads its remote; every other platform reads touches, the mouse and the
        /// keyboard, with the on-screen joysticks as sticks.
        /// </summary>
        protected override void OnCreate()
        {
            if (Application.platform == RuntimePlatform.tvOS)
            {
                _strategy = new TvOSKeyboardInputStrategy();
                _controllerStrategy = new TVosInputStrategy();
            }
            else
            {
                _strategy = new KeyboardInputStrategy();
                _controllerStrategy = new ETJoysticInputStrategy();
            }
            // Only the stick strategy's events are subscribed here; the touch strategy reaches
            // this class through the internal Raise methods.
            _controllerStrategy.OnMoveEvent_movement += OnStickMove;
            _controllerStrategy.OnMoveEndEvent_movement += OnStickMoveEnd;
            _controllerStrategy.OnMoveEvent_rotation += OnStickRotate;
            _controllerStrategy.OnMoveEndEvent_rotation += OnStickRotateEnd;
            _strategy.Activate();
            _controllerStrategy.Activate();
            // Both sets are still empty here, so this enables OnMove and OnMoveEnd on the stick
            // strategy.
            UpdateControllerEvents();
        }

        protected override void OnReleaseResource()
        {
            // Mirrors OnCreate: both strategies are stopped, then the four stick handlers are
            // removed.
            _strategy.Deactivate();
            _controllerStrategy.Deactivate();
            _controllerStrategy.OnMoveEvent_movement -= OnStickMove;
            _controllerStrategy.OnMoveEndEvent_movement -= OnStickMoveEnd;
            _controllerStrategy.OnMoveEvent_rotation -= OnStickRotate;
            _controllerStrategy.OnMoveEndEvent_rotation -= OnStickRotateEnd;
        }

        private void Update()
        {
            // Both strategies are polled each frame, the touch strategy first.
            _strategy.Update();
            _controllerStrategy.Update();
        }

        /// <summary>
        /// The owner no longer holds input off. Events disabled one by one are enabled again too.
        /// </summary>
        public void EnableInputEvents(Type owner)
        {
            // Removing an owner that is not in the set does nothing, but the clear below and the
            // flag update still run.
            _disabledBy.Remove(owner);
            _disabledEvents.Clear();
            UpdateControllerEvents();
        }

        public void DisableInputEvents(Type owner)
        {
            // Adding an owner already in the set changes nothing; the flag update still runs.
            _disabledBy.Add(owner);
            UpdateControllerEvents();
        }

        /// <summary>
        /// Silences one kind of event until the next EnableInputEvents.
        /// </summary>
        public void DisableInputEvent(InputEvent inputEvent)
        {
            _disabledEvents.Add(inputEvent);
            UpdateControllerEvents();
        }

        public bool IsEventEnabled(InputEvent inputEvent)
        {
            // A single-event disable wins over everything else, so it can silence even a button
            // such as Enter.
            if (_disabledEvents.Contains(inputEvent))
            {
                return false;
            }
            // Example: with one owner holding input off, Tap is found in PlayEvents and gives
            // false, while Enter gives IndexOf -1 and so true; with no owner, both are true.
            return _disabledBy.Count == 0 || Array.IndexOf(PlayEvents, inputEvent) < 0;
        }

        // The stick strategy filters its own events by the flags given here.
        private void UpdateControllerEvents()
        {
            // Only these two flags are pushed; OnStickRotate and OnStickRotateEnd forward without
            // any check in this class.
            foreach (InputEvent inputEvent in new[] { InputEvent.OnMove, InputEvent.OnMoveEnd })
            {
                if (IsEventEnabled(inputEvent))
                {
                    _controllerStrategy.EnableEvent(inputEvent);
                }
                else
                {
                    _controllerStrategy.DisableEvent(inputEvent);
                }
            }
        }

        private void OnStickMove(Vector2 axis)
        {
            // No IsEventEnabled check here: stick events are filtered by the strategy's own flags,
            // and RaiseMove checks before calling this.
            if (OnJoysticOnMove_movement != null)
            {
                OnJoysticOnMove_movement(axis);
            }
        }

        private void OnStickMoveEnd()
        {
            if (OnJoysticOnMoveEnd_movement != null)
            {
                OnJoysticOnMoveEnd_movement();
            }
        }

        private void OnStickRotate(Vector2 axis)
        {
            if (OnJoysticOnMove_rotation != null)
            {
                OnJoysticOnMove_rotation(axis);
            }
        }

        private void OnStickRotateEnd()
        {
            if (OnJoysticOnMoveEnd_rotation != null)
            {
                OnJoysticOnMoveEnd_rotation();
            }
        }

        // Called by the touch strategies.

        internal void RaiseTouchStart(Vector3 position)
        {
            // RaiseTouchStart, RaiseTouch and RaiseTouchEnd are all gated by the single Touch
            // event.
            if (IsEventEnabled(InputEvent.Touch) && OnTouchStart != null)
            {
                OnTouchStart(position);
            }
        }

        internal void RaiseTouch(Vector3 position, float actionTime)
        {
            if (IsEventEnabled(InputEvent.Touch) && OnTouch != null)
            {
                OnTouch(position, actionTime);
            }
        }

        internal void RaiseTouchEnd(Vector3 position, float actionTime)
        {
            if (IsEventEnabled(InputEvent.Touch) && OnTouchEnd != null)
            {
                OnTouchEnd(position, actionTime);
            }
        }

        internal void RaiseTap(Vector3 position)
        {
            if (IsEventEnabled(InputEvent.Tap) && OnTap != null)
            {
                OnTap(position);
            }
        }

        internal void RaiseDoubleTap(Vector3 position)
        {
            if (IsEventEnabled(InputEvent.DoubleTap) && OnDoubleTap != null)
            {
                OnDoubleTap(position);
            }
        }

        internal void RaiseSwipeStart(Vector3 position)
        {
            if (IsEventEnabled(InputEvent.Swipe) && OnSwipeStart != null)
            {
                OnSwipeStart(position);
            }
        }

        internal void RaiseSwipeEnd(Vector3 position)
        {
            if (IsEventEnabled(InputEvent.Swipe) && OnSwipeEnd != null)
            {
                OnSwipeEnd(position);
            }
        }

        internal void RaiseZoom(float zoom)
        {
            if (IsEventEnabled(InputEvent.Zoom) && OnZoom != null)
            {
                OnZoom(zoom);
            }
        }

        internal void RaiseMove(Vector2 axis)
        {
            // Movement from the touch strategy goes through OnStickMove, so
            // OnJoysticOnMove_movement subscribers get it alongside stick movement.
            if (IsEventEnabled(InputEvent.OnMove))
            {
                OnStickMove(axis);
            }
        }

        internal void RaiseMoveEnd()
        {
            if (IsEventEnabled(InputEvent.OnMoveEnd))
            {
                OnStickMoveEnd();
            }
        }

        internal void RaiseButtonDown(InputEvent button)
        {
            // The button value is checked as given: Up through Enter pass while an owner holds
            // input off, and stop only when silenced one by one.
            if (IsEventEnabled(button) && OnButtonDownEvent != null)
            {
                OnButtonDownEvent(button);
            }
        }

        internal void RaiseButtonPress(InputEvent button)
        {
            if (IsEventEnabled(button) && OnButtonPressEvent != null)
            {
                OnButtonPressEvent(button);
            }
        }

        internal void RaiseButtonUp(InputEvent button)
        {
            if (IsEventEnabled(button) && OnButtonUpEvent != null)
            {
                OnButtonUpEvent(button);
            }
        }

        internal void RaiseBeginAttack()
        {
            if (IsEventEnabled(InputEvent.Attack) && OnBeginAttack != null)
            {
                OnBeginAttack();
            }
        }

        internal void RaiseNextTarget()
        {
            // Next and previous target share the Target event, so one disable silences both.
            if (IsEventEnabled(InputEvent.Target) && OnNextTarget != null)
            {
                OnNextTarget();
            }
        }

        internal void RaisePrevTarget()
        {
            if (IsEventEnabled(InputEvent.Target) && OnPrevTarget != null)
            {
                OnPrevTarget();
            }
        }

        internal void RaiseSkipTutor()
        {
            // Skip, help, back and pause have no IsEventEnabled check, so they are raised even
            // while input is disabled.
            if (SkipTutorEvent != null)
            {
                SkipTutorEvent();
            }
        }

        internal void RaiseShowHelpForController()
        {
            if (OnShowHelpForControllerEvent != null)
            {
                OnShowHelpForControllerEvent();
            }
        }

        internal void RaiseBack()
        {
            if (BackBtnEvent != null)
            {
                BackBtnEvent();
            }
        }

        internal void RaisePause()
        {
            if (OnPauseEvent != null)
            {
                OnPauseEvent();
            }
        }
    }
}

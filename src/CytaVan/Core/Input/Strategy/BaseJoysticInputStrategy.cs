/*
 * Keeps a set of enabled input events and exposes move and move-end events for a movement stick
 * and a rotation stick, which subclasses raise through the protected Use_ methods. Each raise
 * happens only when its kind of event is enabled and has at least one subscriber. Activate,
 * Deactivate and Update are empty here and left for subclasses to override.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace CytaVan.Core.Input.Strategy {
	public class BaseJoysticInputStrategy : IInputControllerStrategy {

        /// <summary>
        /// Used as a set: EnableEvent adds each event at most once, so a single DisableEvent call
        /// fully clears it.
        /// </summary>
        protected List<InputEvent> _enableEvents = new List<InputEvent>();

		public event Action<Vector2> OnMoveEvent_movement;
		public event Action OnMoveEndEvent_movement;
		public event Action<Vector2> OnMoveEvent_rotation;
		public event Action OnMoveEndEvent_rotation;

        public virtual void Activate() {
           
        }

        public virtual void Deactivate() {
            
        }

        public virtual void Update() {

        }

        public void EnableEvent(InputEvent inputEvent) {
            if (!_enableEvents.Contains(inputEvent)) {
                _enableEvents.Add(inputEvent);
            }
        }
        public void DisableEvent(InputEvent inputEvent) {
            if (_enableEvents.Contains(inputEvent)) {
                _enableEvents.Remove(inputEvent);
            }
        }
        public bool IsEventEnabled(InputEvent inputEvent) {
            return _enableEvents.Contains(inputEvent);
        }
        protected void Use_OnMoveEvent_movement(Vector2 axies) {
            if (IsEventEnabled(InputEvent.OnMove) && OnMoveEvent_movement != null) {
                OnMoveEvent_movement(axies);
            }
        }
        protected void Use_OnMoveEndEvent_movement() {
            if (IsEventEnabled(InputEvent.OnMoveEnd) && OnMoveEndEvent_movement != null) {
                OnMoveEndEvent_movement();
            }
        }
        /// <summary>
        /// Movement and rotation share the OnMove and OnMoveEnd flags, so disabling OnMove silences
        /// the move events of both sticks.
        /// </summary>
        protected void Use_OnMoveEvent_rotation(Vector2 axies) {
            if (IsEventEnabled(InputEvent.OnMove) && OnMoveEvent_rotation != null) {
                OnMoveEvent_rotation(axies);
            }
        }
        protected void Use_OnMoveEndEvent_rotation() {
            if (IsEventEnabled(InputEvent.OnMoveEnd) && OnMoveEndEvent_rotation != null) {
                OnMoveEndEvent_rotation();
            }
        }
	}
}

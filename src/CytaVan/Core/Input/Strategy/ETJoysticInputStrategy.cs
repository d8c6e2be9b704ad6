/*
 * Connects two on-screen joysticks, found again in each newly loaded scene, to the base class's
 * movement and rotation events. The constructor subscribes to scene loading, and each load looks
 * the joysticks up by game object name. Activate then wires their move and move-end callbacks to
 * the protected Use_ methods, and Deactivate unhooks the same four.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CytaVan.Core.Input.Strategy
{
    class ETJoysticInputStrategy : BaseJoysticInputStrategy
    {
        public ETCJoystick Joystick_movement;
        public ETCJoystick Joystick_rotation;

        public ETJoysticInputStrategy() {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode) {
            List<ETCJoystick> joysticks = UnityEngine.Object.FindObjectsOfType<ETCJoystick>().ToList();
            Joystick_movement = joysticks.Find(j => j.gameObject.name == "Joystick_movement");
            Joystick_rotation = joysticks.Find(j => j.gameObject.name == "Joystick_rotation");
            // Listeners are attached only when both sticks are found; either field may still be
            // left null by the lookup.
            if (Joystick_movement != null && Joystick_rotation != null) {
                Activate();
            }
        }
        public override void Activate() {
            if (Joystick_movement == null) {
                return;
            }

            Joystick_movement.onMove.AddListener(Use_OnMoveEvent_movement);
            Joystick_movement.onMoveEnd.AddListener(Use_OnMoveEndEvent_movement);

            Joystick_rotation.onMove.AddListener(Use_OnMoveEvent_rotation);
            Joystick_rotation.onMoveEnd.AddListener(Use_OnMoveEndEvent_rotation);
        }

        public override void Deactivate() {
            if (Joystick_movement == null) {
                return;
            }

            // These are the same method-group delegates added in Activate, and delegates with
            // equal target and method compare equal, so RemoveListener matches them.
            Joystick_movement.onMove.RemoveListener(Use_OnMoveEvent_movement);
            Joystick_movement.onMoveEnd.RemoveListener(Use_OnMoveEndEvent_movement);

            Joystick_rotation.onMove.RemoveListener(Use_OnMoveEvent_rotation);
            Joystick_rotation.onMoveEnd.RemoveListener(Use_OnMoveEndEvent_rotation);
        }
    }
}

/*
 * Maps keyboard keys onto the touch strategy's input events, polled on each Update after the base
 * update. Each frame runs a key-down, a held and a key-up pass in that order, and each pass fires
 * at most one key because its checks form an else-if chain. Arrow keys and Return keep a running
 * hold time in the timing dictionary, and Return's time on release chooses between opening the
 * minimap and a normal button-up. Escape and H toggle two flags that gate tutorial skipping and
 * the controller help.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CytaVan.Core.Input.Strategy {
	public class KeyboardInputStrategy : TouchInputStrategy {

        /// <summary>
        /// Both start false; together they decide whether Escape skips the tutorial or only leaves
        /// the help state.
        /// </summary>
        private bool tutorSkipping = false;
        private bool showHelp = false;
        
        /// <summary>
        /// Seconds each tracked key has been held; entries are created on key-down or hold and
        /// removed on key-up.
        /// </summary>
        private Dictionary<KeyCode,float> timing = new Dictionary<KeyCode, float>();
        public KeyboardInputStrategy(){}
		public override void Activate(){
            base.Activate();
        }
		public override void Deactivate(){
            base.Deactivate();
        }
		/// <summary>
		/// On the frame a key goes down GetKey is also true, so that frame passes through PressKeys
		/// too: with a 0.016 s frame the entry becomes 0.016 + 0.016 = 0.032.
		/// </summary>
		public override void Update() {
            base.Update();
            DownKeys();
            PressKeys();
            UpKeys();
        }

        private void DownKeys() {
            // If several listed keys go down in the same frame, only the first in this chain
            // fires; Up wins over Down.
            if (GetKeyDown(KeyCode.UpArrow))
            {
                Use_OnButtonDown(InputEvent.Up);
                Use_OnMoveEvent(new Vector2(0, 1));
                if (!timing.ContainsKey(KeyCode.UpArrow))
                {
                    // ContainsKey guards Add, which throws on a duplicate key.
                    timing.Add(KeyCode.UpArrow, Time.deltaTime);
                }
            }
            else if (GetKeyDown(KeyCode.DownArrow))
            {
                Use_OnButtonDown(InputEvent.Down);
                Use_OnMoveEvent(new Vector2(0, -1));
                if (!timing.ContainsKey(KeyCode.DownArrow))
                {
                    timing.Add(KeyCode.DownArrow, Time.deltaTime);
                }
            }
            else if (GetKeyDown(KeyCode.LeftArrow))
            {
                Use_OnButtonDown(InputEvent.Left);
                Use_OnMoveEvent(new Vector2(-1, 0));
                if (!timing.ContainsKey(KeyCode.LeftArrow))
                {
                    timing.Add(KeyCode.LeftArrow, Time.deltaTime);
                }
            }
            else if (GetKeyDown(KeyCode.RightArrow))
            {
                Use_OnButtonDown(InputEvent.Right);
                Use_OnMoveEvent(new Vector2(1, 0));
                if (!timing.ContainsKey(KeyCode.RightArrow))
                {
                    timing.Add(KeyCode.RightArrow, Time.deltaTime);
                }
            }
            else if (GetKeyDown(KeyCode.Return))
            {
                Use_OnButtonDown(InputEvent.Enter);
                if (!timing.ContainsKey(KeyCode.Return)) {
                    timing.Add(KeyCode.Return, Time.deltaTime);
                }
            }
            else if (GetKeyDown(KeyCode.KeypadEnter))
            {
                OnUseSlug();
            }
            else if (GetKeyDown(KeyCode.Keypad7))
            {
                OnUseNextPowerUp();
            }
            else if (GetKeyDown(KeyCode.Keypad4))
            {
                OnUsePreviousPowerUp();
            }
            else if (GetKeyDown(KeyCode.KeypadPeriod))
            {
                OnUsePowerUp();
            }
            else if (GetKeyDown(KeyCode.PageUp))
            {
                OnUseNextSlug();
            }
            else if (GetKeyDown(KeyCode.PageDown))
            {
                OnUsePreviousSlug();
            }
            else if (GetKeyDown(KeyCode.W))
            {
                // WASD first ends any ongoing move, then sends a unit swipe direction; W gives (0,
                // 1).
                Use_OnMoveEndEvent();
                Use_OnSwipeClick(new Vector2(0, 1));
            }
            else if (GetKeyDown(KeyCode.S))
            {
                Use_OnMoveEndEvent();
                Use_OnSwipeClick(new Vector2(0, -1));
            }
            else if (GetKeyDown(KeyCode.D))
            {
                Use_OnMoveEndEvent();
                Use_OnSwipeClick(new Vector2(1, 0));
            }
            else if (GetKeyDown(KeyCode.A))
            {
                Use_OnMoveEndEvent();
                Use_OnSwipeClick(new Vector2(-1, 0));
            }
        }

        /// <summary>
        /// Adds to the entry that DownKeys created when the key went down, or starts one if it is missing.
        /// </summary>
        private void PressKeys() {
            if (GetKeyPress(KeyCode.UpArrow))
            {
                Use_OnButtonPress(InputEvent.Up);
                Use_OnMoveEvent(new Vector2(0, 1));
                timing[KeyCode.UpArrow] = (timing.ContainsKey(KeyCode.UpArrow) ? timing[KeyCode.UpArrow] : 0f) + Time.deltaTime;
            }
            else if (GetKeyPress(KeyCode.DownArrow))
            {
                Use_OnButtonPress(InputEvent.Down);
                Use_OnMoveEvent(new Vector2(0, -1));
                timing[KeyCode.DownArrow] = (timing.ContainsKey(KeyCode.DownArrow) ? timing[KeyCode.DownArrow] : 0f) + Time.deltaTime;
            }
            else if (GetKeyPress(KeyCode.LeftArrow))
            {
                // Only left and right holds also raise the accel moves.
                Use_OnAccelMoveLeft();
                Use_OnButtonPress(InputEvent.Left);
                Use_OnMoveEvent(new Vector2(-1, 0));
                timing[KeyCode.LeftArrow] = (timing.ContainsKey(KeyCode.LeftArrow) ? timing[KeyCode.LeftArrow] : 0f) + Time.deltaTime;
            }
            else if (GetKeyPress(KeyCode.RightArrow))
            {
                Use_OnAccelMoveRight();
                Use_OnButtonPress(InputEvent.Right);
                Use_OnMoveEvent(new Vector2(1, 0));
                timing[KeyCode.RightArrow] = (timing.ContainsKey(KeyCode.RightArrow) ? timing[KeyCode.RightArrow] : 0f) + Time.deltaTime;
            }
            else if (GetKeyPress(KeyCode.Return))
            {
                Use_OnButtonPress(InputEvent.Enter);
                timing[KeyCode.Return] = (timing.ContainsKey(KeyCode.Return) ? timing[KeyCode.Return] : 0f) + Time.deltaTime;
            }
        }

        private void UpKeys() {
            if (GetKeyUp(KeyCode.UpArrow))
            {
                Use_OnButtonUp(InputEvent.Up);
                Use_OnMoveEndEvent();
                timing.Remove(KeyCode.UpArrow);
            }
            else if (GetKeyUp(KeyCode.DownArrow))
            {
                Use_OnButtonUp(InputEvent.Down);
                Use_OnMoveEndEvent();
                timing.Remove(KeyCode.DownArrow);
            }
            else if (GetKeyUp(KeyCode.LeftArrow))
            {
                Use_OnButtonUp(InputEvent.Left);
                Use_OnMoveEndEvent();
                timing.Remove(KeyCode.LeftArrow);
            }
            else if (GetKeyUp(KeyCode.RightArrow))
            {
                Use_OnButtonUp(InputEvent.Right);
                Use_OnMoveEndEvent();
                timing.Remove(KeyCode.RightArrow);
            }
            else if (GetKeyUp(KeyCode.Return))
            {
                // A Return held over 0.3 s opens the minimap instead of sending Enter's button-up:
                // 20 frames of 0.016 s sum to 0.32 and count as long, 18 frames give 0.288 and do
                // not.
                if (timing.ContainsKey(KeyCode.Return) && timing[KeyCode.Return] > 0.3f) {
                    OnOpenMinimap();
                } else {
                    Use_OnButtonUp(InputEvent.Enter);
                }
                timing.Remove(KeyCode.Return);
            }
            else if (GetKeyUp(KeyCode.Keypad0))
            {
                // Target cycling and attack fire on release, not on press.
                Use_OnNextTargetBtnEvent();
            }
            else if (GetKeyUp(KeyCode.Keypad1))
            {
                Use_OnPrevTargetBtnEvent();
            }
            else if (GetKeyUp(KeyCode.LeftControl))
            {
                Use_OnBegineAttack();
            } else if (GetKeyUp(KeyCode.Escape)) {
                // With both flags false, Escape skips the tutorial and sets tutorSkipping, and the
                // next Escape only clears it. After H, tutorSkipping is true, so Escape skips
                // nothing and resets both flags to false.
                if (tutorSkipping == false && showHelp == false) {
                    OnSkipTutor();
                }
                tutorSkipping = !tutorSkipping;
                showHelp = false;
            } else if (GetKeyUp(KeyCode.H) && tutorSkipping == false) {
                OnShowHelpForController();
                showHelp = true;
                tutorSkipping = true;
            }
        }

        private bool GetKeyUp(KeyCode key) {
            return UnityEngine.Input.GetKeyUp(key);
        }
        private bool GetKeyDown(KeyCode key) {
            return UnityEngine.Input.GetKeyDown(key);
        }
        /// <summary>
        /// GetKey is true on every frame the key is held, including the frame it went down.
        /// </summary>
        private bool GetKeyPress(KeyCode key) {
            return UnityEngine.Input.GetKey(key);
        }
	}
}

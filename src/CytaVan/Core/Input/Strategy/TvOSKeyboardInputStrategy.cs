/*
 * Turns tvOS remote input from the EasyInput helper into game actions. Where the finger rests on
 * the pad drives movement. Clicks of the A, X and Menu buttons pick actions from where the finger
 * last rested, swipes become direction button events, and accelerometer tilt switches targets. Pad
 * positions are split by ±0.5 thresholds on each axis into a centre square, four edge bands and
 * four corners. The click handlers read storedTouch, which the touch handlers refresh, and they
 * set clickStartAButton and swipeCharacter, which in turn hold back movement in the touch
 * handlers.
 */
using System;
using UnityEngine;
using EasyInput.Core;

namespace CytaVan.Core.Input.Strategy
{
	public class TvOSKeyboardInputStrategy : TouchInputStrategy
	{
		public EasyInputConstants.INPUT_MODULE_BUTTON_MODE buttonMode;
		public EasyInputConstants.AXIS axisHorizontal;
		public EasyInputConstants.ACTION_TYPE action = EasyInputConstants.ACTION_TYPE.Rotation;
		[Tooltip("Touch|Gyro axis dead zone")]
		public float deadZone = 0.2f;
		public EasyInputConstants.AXIS axisVertical = EasyInputConstants.AXIS.YAxis;
		[Tooltip("Touch|Gyro axis sensitivity. Increase to apply more amount of touch on object")]
		public float sensitivity = 0.01f;

		private float   onAccelerometerX = 0f;
		private float   onAccelerometerY = 0f;
		private float   onAccelerometerZ = 0f;

		private float horizontal = 0;
		private float vertical = 0;

		/// <summary>
		/// Last pad position seen by onTouchStart or onTouch; the click handlers classify the
		/// region from this rather than from the button event.
		/// </summary>
		private Vector2 storedTouch = Vector2.zero;

		/// <summary>
		/// True between an A-button click start and click end; while it is set, touch moves end
		/// movement instead of moving.
		/// </summary>
		private bool clickStartAButton = false;
		private bool swipeDetected = false;
		/// <summary>
		/// Set when A is pressed on an edge region, so movement stays held back for the rest of
		/// that touch; cleared at the end of onTouchEnd.
		/// </summary>
		private bool swipeCharacter = false;
		/// <summary>
		/// tutorSkipping and showHelp gate the help and tutorial-skip calls in onClickStart; the
		/// Menu branch there shows how they toggle.
		/// </summary>
		private bool tutorSkipping = false;
		private bool showHelp = false;

		public TvOSKeyboardInputStrategy() : base()
		{
		}

		public override void Activate()
		{
			base.Activate();

			EasyInputHelper.On_ClickStart += onClickStart;
			EasyInputHelper.On_ClickEnd += onClickEnd;
			EasyInputHelper.On_LongClickStart += onLongClickStart;
			EasyInputHelper.On_QuickClickEnd += onQuickClickEnd;
			EasyInputHelper.On_DoubleClickEnd += onDoubleClickEnd;

			EasyInputHelper.On_TouchStart += onTouchStart;
			EasyInputHelper.On_Touch += onTouch;
			EasyInputHelper.On_TouchEnd += onTouchEnd;
			EasyInputHelper.On_QuickTouchEnd += onQuickTouchEnd;
			EasyInputHelper.On_LongTouchStart += onLongTouchStart;
			EasyInputHelper.On_LongTouch += onLongTouch;
			EasyInputHelper.On_LongTouchEnd += onLongTouchEnd;
			EasyInputHelper.On_DoubleTouchEnd += onDoubleTouchEnd;
			EasyInputHelper.On_SwipeDetected += onSwipeDetected;

			EasyInputHelper.On_LeftStick += onLeftStick;
			EasyInputHelper.On_RightStick += onRightStick;
			EasyInputHelper.On_Dpad += onDpad;
			EasyInputHelper.On_LeftTrigger += onLeftTrigger;
			EasyInputHelper.On_RightTrigger += onRightTrigger;

			EasyInputHelper.On_Accelerometer += onAccelerometer;
		}

		public override void Deactivate()
		{
			base.Deactivate();

			EasyInputHelper.On_ClickStart -= onClickStart;
			EasyInputHelper.On_ClickEnd -= onClickEnd;
			EasyInputHelper.On_LongClickStart -= onLongClickStart;
			EasyInputHelper.On_QuickClickEnd -= onQuickClickEnd;
			EasyInputHelper.On_DoubleClickEnd -= onDoubleClickEnd;

			EasyInputHelper.On_TouchStart -= onTouchStart;
			EasyInputHelper.On_Touch -= onTouch;
			EasyInputHelper.On_TouchEnd -= onTouchEnd;
			EasyInputHelper.On_QuickTouchEnd -= onQuickTouchEnd;
			EasyInputHelper.On_LongTouchStart -= onLongTouchStart;
			EasyInputHelper.On_LongTouch -= onLongTouch;
			EasyInputHelper.On_LongTouchEnd -= onLongTouchEnd;
			EasyInputHelper.On_DoubleTouchEnd -= onDoubleTouchEnd;
			EasyInputHelper.On_SwipeDetected -= onSwipeDetected;

			EasyInputHelper.On_LeftStick -= onLeftStick;
			EasyInputHelper.On_RightStick -= onRightStick;
			EasyInputHelper.On_Dpad -= onDpad;
			EasyInputHelper.On_LeftTrigger -= onLeftTrigger;
			EasyInputHelper.On_RightTrigger -= onRightTrigger;

			EasyInputHelper.On_Accelerometer -= onAccelerometer;			
		}

		public override void Update()
		{
			base.Update();
		}

		private void onQuickClickEnd(ButtonClick button)
		{
		}
		private void onDoubleClickEnd(ButtonClick button)
		{
		}
		/// <summary>
		/// Stores the position even when movement is held back, so a click that follows still sees
		/// where the finger is.
		/// </summary>
		private void onTouchStart(InputTouch touch)
		{
			Debug.Log("onTouchStart " + touch.currentTouchPosition);
			storedTouch = touch.currentTouchPosition;
			if (clickStartAButton || swipeCharacter) {
				return;
			}

			Use_OnMoveEvent(storedTouch);
		}
		private void onTouch(InputTouch touch)
		{
			storedTouch = touch.currentTouchPosition;
			if (!swipeCharacter) {
				if (clickStartAButton) {
					Use_OnMoveEndEvent();
				} else {
					Use_OnMoveEvent(storedTouch);	
				}
			}
		}
		/// <summary>
		/// On release with no edge click during the touch, picks an action from the final position:
		/// x = 0.8, y = 0.1 is the right band and calls OnUsePreviousPowerUp, while x = 0, y = -0.7
		/// is the bottom band and calls OnUsePreviousSlug.
		/// </summary>
		private void onTouchEnd(InputTouch touch)
		{
			if (!swipeCharacter) {
				Use_OnMoveEndEvent();

				float x = touch.currentTouchPosition.x;
				float y = touch.currentTouchPosition.y;

				if (x > 0.5f && y < 0.5f && y > -0.5f) {
					OnUsePreviousPowerUp();
					Debug.Log("TvOSKeyboardInputStrategy::onTouchEnd RightButton");
					return;
				} else if (x < -0.5f && y < 0.5f && y > -0.5f) {
					OnUseNextPowerUp();
					Debug.Log("TvOSKeyboardInputStrategy::onTouchEnd LeftButton");
					return;
				} else if (x < 0.5f && x > -0.5f && y > 0.5f) {
					OnUseNextSlug();
					return;
				} else if (x < 0.5f && x > -0.5f && y < -0.5f) {
					OnUsePreviousSlug();
					return;
				}
			}

			// reset
			swipeDetected = false;
			swipeCharacter = false;
		}
		private void onQuickTouchEnd(InputTouch touch)
		{
		}
		private void onLongTouchStart(InputTouch touch)
		{
		}
		private void onLongTouch(InputTouch touch)
		{
		}
		private void onLongTouchEnd(InputTouch touch)
		{
		}
		private void onDoubleTouchEnd(InputTouch touch)
		{
		}
		/// <summary>
		/// Up, Down, Left and Right swipes become a button-up event for the same direction; any
		/// other swipe type leaves None and sends nothing.
		/// </summary>
		private void onSwipeDetected(InputTouch touch)
		{
			EasyInputConstants.SWIPE_TYPE swipe = touch.swipeType;
			Debug.Log("TvOSKeyboardInputStrategy::onSwipeDetected "+ swipe);
			InputEvent swipeDirection = InputEvent.None;
			if (touch.swipeType == EasyInputConstants.SWIPE_TYPE.Up) {
				swipeDirection = InputEvent.Up;
			}
			if (touch.swipeType == EasyInputConstants.SWIPE_TYPE.Down) {
				swipeDirection = InputEvent.Down;
			}
			if (touch.swipeType == EasyInputConstants.SWIPE_TYPE.Right) {
				swipeDirection = InputEvent.Right;
			}
			if (touch.swipeType == EasyInputConstants.SWIPE_TYPE.Left) {
				swipeDirection = InputEvent.Left;
			}

			if ((swipeDirection != InputEvent.None)) {
				Use_OnButtonUp(swipeDirection);
			}
				
			swipeDetected = true;
		}

		/// <summary>
		/// Regions here differ from onTouchEnd: right takes the whole x &gt; 0.5 column and down
		/// also takes the bottom-left corner. Only the top-left corner (for example x = -0.7, y =
		/// 0.8) matches none, which leaves it for the help prompt below.
		/// </summary>
		private void onClickStart(ButtonClick button)
		{
			float x = storedTouch.x;
			float y = storedTouch.y;

			if (button.button == EasyInputConstants.CONTROLLER_BUTTON.AButton)
			{
				clickStartAButton = true;

				if (x > 0.5f) {
					swipeCharacter = true;
					Debug.Log("TvOSKeyboardInputStrategy::onClickStart RightButton");
				} else if (x < -0.5f && y < 0.5f && y > -0.5f) {
					swipeCharacter = true;
					Debug.Log("TvOSKeyboardInputStrategy::onClickStart LeftButton ");
				} else if (y > 0.5f && x >= -0.5f) {
					swipeCharacter = true;
					Debug.Log("TvOSKeyboardInputStrategy::onClickStart UpButton");
				} else if (y < -0.5f) {
					swipeCharacter = true;
					Debug.Log("TvOSKeyboardInputStrategy::onClickStart DownButton");
				}

				// An edge press ends any movement, then hands the position on as a swipe click and
				// skips the help check.
				if (swipeCharacter) {
					Use_OnMoveEndEvent();
					Use_OnSwipeClick(storedTouch);
					return;
				}

				// Setting tutorSkipping stops the help from showing again until the Menu button
				// toggles it back.
				if (x < -0.5f && y > 0.5f && !tutorSkipping) {
					OnShowHelpForController();
					showHelp = true;
					tutorSkipping = true;
				}
			} else if (button.button == EasyInputConstants.CONTROLLER_BUTTON.XButton) {
				Use_OnBegineAttack();
			} else if (button.button == EasyInputConstants.CONTROLLER_BUTTON.MenuButton) {
				Debug.Log("TvOSKeyboardInputStrategy::onClickStart MenuButton");

				OnBackBtn();								
				if(tutorSkipping == false && !showHelp) {
					OnSkipTutor();
				}

				tutorSkipping = !tutorSkipping;
				showHelp = false;
				OnPause();
			}
		}
		private void onClickEnd(ButtonClick button)
		{
			float x = storedTouch.x;
			float y = storedTouch.y;

			if (button.button == EasyInputConstants.CONTROLLER_BUTTON.AButton)
			{
				clickStartAButton = false;

				// Enter is sent as a down and up pair, followed by a power-up use, only when A is
				// released over the centre square.
				if (x < 0.5f && x > -0.5f && y < 0.5f && y > -0.5f) {
					Use_OnButtonDown(InputEvent.Enter);
					Use_OnButtonUp(InputEvent.Enter);
					OnUsePowerUp();
				}

			} else if (button.button == EasyInputConstants.CONTROLLER_BUTTON.XButton) {
				// The X button calls Use_OnBegineAttack on both click start and click end.
				Use_OnBegineAttack();
			} else if (button.button == EasyInputConstants.CONTROLLER_BUTTON.MenuButton) {
			}
		}
		private void onLongClickStart(ButtonClick button)
		{
			float x = storedTouch.x;
			float y = storedTouch.y;

			if (button.button == EasyInputConstants.CONTROLLER_BUTTON.AButton)
			{
				// A long A press over the centre opens the minimap; a long X press uses the slug
				// whatever the position.
				if (x < 0.5f && x > -0.5f && y < 0.5f && y > -0.5f) {
					OnOpenMinimap();
				}
			}
			if (button.button == EasyInputConstants.CONTROLLER_BUTTON.XButton) {
				OnUseSlug();
			}
		}

		private void onLeftStick(ControllerAxis axis)
		{
		}
		private void onRightStick(ControllerAxis axis)
		{
		}
		private void onLeftTrigger(ControllerAxis axis)
		{
		}
		private void onRightTrigger(ControllerAxis axis)
		{
		}
		private void onDpad(ControllerAxis axis)
		{
		}

		/// <summary>
		/// X tilt beyond ±0.05 is passed on with every sample. Target switching fires only when x
		/// moves more than 0.2 from the last stored value. For example, with 0 stored, a 0.35
		/// sample is stored and triggers the previous-target and move-right events. A following 0.4
		/// differs by only 0.05 and does nothing. A drop to 0.1 is stored but stays inside ±0.3, so
		/// it triggers nothing.
		/// </summary>
		private void onAccelerometer(Vector3 accel)
		{
			if(accel.x > 0.05f || accel.x < -0.05f) {
				Use_OnAccelerometerX(accel.x);
			}

			if(Math.Abs(accel.x - onAccelerometerX) > 0.2f) {
				onAccelerometerX = accel.x;
				if (accel.x > 0.3f) {
					Use_OnPrevTargetBtnEvent();

					Use_OnAccelMoveRight();

					Debug.Log("TvOSKeyboardInputStrategy::onAccelerometer::OnPrevTargetBtnEvent ");
				} else if (accel.x < -0.3f) {
					Use_OnNextTargetBtnEvent();

					Use_OnAccelMoveLeft();

					Debug.Log("TvOSKeyboardInputStrategy::onAccelerometer::OnNextTargetBtnEvent ");
				}
			}
			// y and z are tracked with the same 0.2 step but trigger nothing here.
			if(Math.Abs(accel.y - onAccelerometerY) > 0.2f) {
				onAccelerometerY = accel.y;
			}
			if(Math.Abs(accel.z - onAccelerometerZ) > 0.2f) {
				onAccelerometerZ = accel.z;
			}
		}
			
		private bool GetKeyUp(KeyCode key)
		{
			return UnityEngine.Input.GetKeyUp(key);
		}
		private bool GetKeyDown(KeyCode key)
		{
			return UnityEngine.Input.GetKeyDown(key);
		}
		private bool GetKeyPress(KeyCode key)
		{
			return UnityEngine.Input.GetKey(key);
		}
	}
}

/*
 * Turns tvOS remote input into movement: each d-pad axis value is passed on as a move, and the end
 * of a touch stops that movement.
 */
using UnityEngine;
using EasyInput.Core;

namespace CytaVan.Core.Input.Strategy
{
	public class TVosInputStrategy : BaseJoysticInputStrategy
	{
		public TVosInputStrategy() : base()
		{
		}

		/// <summary>
		/// Pair every Activate with a Deactivate so the same handlers are not added twice.
		/// </summary>
		public override void Activate()
		{
			EasyInputHelper.On_Dpad += onDpad;
			EasyInputHelper.On_TouchEnd += onTouchEnd;
		}

		public override void Deactivate()
		{
			EasyInputHelper.On_Dpad -= onDpad;
			EasyInputHelper.On_TouchEnd -= onTouchEnd;
		}

		private void onTouch(InputTouch inputTouch)
		{
			Use_OnMoveEvent_movement(inputTouch.currentTouchPosition);
		}

		private void onTouchEnd(InputTouch inputTouch)
		{
			Use_OnMoveEndEvent_movement();
		}

		private void onDpad(ControllerAxis axis)
		{
			Use_OnMoveEvent_movement(axis.axisValue);
		}
	}
}

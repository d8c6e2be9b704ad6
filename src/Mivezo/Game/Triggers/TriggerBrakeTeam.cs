/*
 * Brakes the serialized team controller while something stays inside the trigger, by forcing
 * OnStay mode at start and calling PushBrake whenever the trigger fires.
 */
namespace Mivezo.Game.Triggers
{
    using UnityEngine;

    using TeamController = Mivezo.Game.Units.Mechanisms.Spline.TeamController;

    class TriggerBrakeTeam : Trigger
    {
        [SerializeField]
        private TeamController _controller;

        #region Trigger's methods

        protected override void OnStart()
        {
            base.OnStart();

            Mode = TriggerMode.OnStay;
        }    

        protected override void OnTrigger()
        {
			_controller.PushBrake();
        }

        #endregion
    }
}

/*
 * Calls OnStop on the serialized team controller whenever the trigger fires, leaving the trigger
 * mode as the base class sets it.
 */
namespace Mivezo.Game.Triggers
{
    using UnityEngine;

    using TeamController = Mivezo.Game.Units.Mechanisms.Spline.TeamController;

    class TriggerStopTeam : Trigger
    {
        [SerializeField]
        private TeamController _controller;

        #region Trigger's methods

        protected override void OnTrigger()
        {
            _controller.OnStop();
        }

        #endregion
    }
}

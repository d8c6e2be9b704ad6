/*
 * Brakes a wagon when the trigger fires, and on every update copies the wagon's position and
 * rotation onto this trigger so the volume travels with it.
 */
namespace Mivezo.Game.Triggers
{
    using UnityEngine;

    using WagonController = Mivezo.Game.Units.Mechanisms.WagonController;

    class TriggerBrakeWagon : Trigger
    {
        [SerializeField]
        private WagonController _controller;

        Transform _transform;

        #region Trigger's methods

        protected override void OnStart()
        {
            base.OnStart();

            // Cached here for OnUpdate, which moves it onto the wagon each frame.
            _transform = transform;
        }    

        protected override void OnTrigger()
        {
            _controller.PushBrake();
        }

		protected override void OnUpdate()
		{
			base.OnUpdate();
			_transform.position = _controller.Transform.position;
			_transform.rotation = _controller.Transform.rotation;

		}

        #endregion
    }
}

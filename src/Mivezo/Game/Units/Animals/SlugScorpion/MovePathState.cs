using CytaVan.Core.Command;
using UnityEngine;

namespace Mivezo.Game.Units.Animals.SlugScorpion
{
    /// <summary>
    /// Move path state.
    /// </summary>
    public class MovePathState : SlugScorpionState
    {
        /// <summary>
        /// The move command.
        /// </summary>
        private MoveCommand _moveCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="MovePathState"/> class.
        /// </summary>
        public MovePathState()
        {
        }

        #region Protected

        /// <summary>
        /// Handler called when state starting.
        /// </summary>
        /// <param name="args">Arguments.</param>
        protected override void OnStart(object[] args)
        {
            Controller.PathFinder.enabled = true;
            // The shared MoveTarget transform is reused as the path target; later steps move this
            // transform rather than assigning a new one.
            Controller.PathFinder.target = Controller.MoveTarget;
            Controller.PathFinder.target.position = Controller.MovePath.GetNextPoint(Controller.MovePathIndex).position;
            Controller.Animator.transform.localEulerAngles = Vector3.zero;
            Controller.Model.Run();
            
            // The 0.4 value is passed straight to MoveCommand alongside the target.
            _moveCommand = MonoCommand.ExecuteOn<MoveCommand>(gameObject, Controller, Controller.PathFinder.target, 0.4f);
            _moveCommand.AsyncToken.AddResponder(new Responder<MoveCommand>(OnMoveFinishSuccessed, OnMoveFinishFailed));
        }

        /// <summary>
        /// Handler called each frame when state is updating.
        /// </summary>
        protected override void OnUpdate()
        {
            //  change target is it is close enough
            float dist = Vector3.SqrMagnitude(Controller.PathFinder.target.position - Controller.Transform.position);
            // Squared distance, so 2.25 means within 1.5 units of the current point. The index
            // never passes the last point, so the final point stays the target until the move
            // command ends the state.
            if (dist < 2.25f && Controller.MovePathIndex < Controller.MovePath.GetPointCount() - 1)
            {
                Controller.MovePathIndex++;
                Controller.PathFinder.target.position = Controller.MovePath.GetNextPoint(Controller.MovePathIndex).position;
                // The target moved, so a fresh path is requested instead of following the old one.
                Controller.PathFinder.SearchPath();
            }

            //  update animation
            Controller.Animator.SetFloat("Speed", Controller.Model.CurrentSpeed);
        }

        /// <summary>
        /// Handler called when state is finished.
        /// </summary>
        protected override void OnFinish()
        {
            // The command is destroyed so it stops driving movement once the state ends early or
            // normally.
            if (_moveCommand != null)
            {
                Destroy(_moveCommand);
            }

            // Reset so the run animation stops after leaving the state.
            Controller.Animator.SetFloat("Speed", 0);
        }

        #endregion

        #region Private

        private void OnMoveFinishSuccessed(MoveCommand moveCommand)
        {
            Finish(true);
        }

        /// <summary>
        /// A failed move leaves the state running.
        /// </summary>
        private void OnMoveFinishFailed(MoveCommand moveCommand)
        {
        }

        #endregion
    }
}

/*
 * Keeps the path finder's target on the leader each update and leaves ending the run to
 * CheckDistance. OnFinish stops movement and zeroes the animator's velocities.
 */
namespace Mivezo.Game.Units.Ally.Assistant
{
    /// <summary>
    /// The assistant runs after the player until it is within its follow distance.
    /// </summary>
    public class AssistantFollowState : AssistantState
    {
        protected override void OnStart(object[] args)
        {
            Setup(Controller.Model.RunSpeed, Controller.Leader.Transform.position, Controller.FollowDistance);
        }

        protected override void OnUpdate()
        {
            // A leader that has gone missing ends the state with false instead of throwing in the
            // lines below.
            if (Controller.Leader == null)
            {
                Finish(false);
                return;
            }
            Controller.PathFinder.target.position = Controller.Leader.Transform.position;
            MoveAnimation();
            CheckDistance();
        }

        protected override void OnFinish()
        {
            Controller.PathFinder.canMove = false;
            Controller.Animator.SetFloat("VelocityX", 0);
            Controller.Animator.SetFloat("VelocityY", 0);
        }
    }
}

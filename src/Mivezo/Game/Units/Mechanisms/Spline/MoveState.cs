using CytaVan.Core.State;

namespace Mivezo.Game.Units.Mechanisms.Spline
{
    /// <summary>
    /// The state of a team of wagons while it rolls along its path: the team is set moving when the
    /// state starts and stopped when it finishes.
    /// </summary>
    public class MoveState : MonoState
    {
        private TeamController _team;

        protected override void OnStart(object[] args)
        {
            _team = GetComponent<TeamController>();
            if (_team != null)
            {
                _team.OnMove();
            }
        }

        protected override void OnUpdate()
        {
            if (_team != null && !_team.IsMoving)
            {
                Finish(true);
            }
        }

        protected override void OnFinish()
        {
            if (_team != null)
            {
                _team.OnStop();
            }
        }
    }
}

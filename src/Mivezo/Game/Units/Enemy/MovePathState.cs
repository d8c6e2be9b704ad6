using UnityEngine;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// The enemy runs its move path from the point it has come to; each point reached moves
    /// MovePathIndex on, and the state finishes past the last, with the index at the point count.
    /// </summary>
    public class MovePathState : EnemyState
    {
        // Squared: within 1.5 units a point counts as reached.
        private const float POINT_REACHED_SQR = 2.25f;

        private Transform _point;

        protected override void OnStart(object[] args)
        {
            Controller.Model.Run();
            GoToPoint();
        }

        protected override void OnUpdate()
        {
            if (_point == null || SqrDistanceTo(_point.position) > POINT_REACHED_SQR)
            {
                return;
            }
            Controller.MovePathIndex++;
            GoToPoint();
        }

        private void GoToPoint()
        {
            MovePath path = Controller.MovePath;
            _point = path != null && Controller.MovePathIndex < path.GetPointCount() ? path.GetNextPoint(Controller.MovePathIndex) : null;
            if (_point == null)
            {
                Stop();
                Finish(true);
                return;
            }
            // Without a path finder the enemy stays at the point it has come to.
            if (!GoTo(_point.position, Controller.Model.RunSpeed))
            {
                Stop();
            }
        }
    }
}

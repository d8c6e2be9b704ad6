using UnityEngine;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// The enemy walks its patrol path point after point, round and round, until something else is
    /// asked of it.
    /// </summary>
    public class PatrolState : EnemyState
    {
        // Within this (squared) distance a point counts as reached and the next is taken.
        private const float POINT_REACHED_SQR = 1f;

        private int _pointIndex;
        private Transform _point;

        protected override void OnStart(object[] args)
        {
            if (Controller.PatrolPath == null || Controller.PatrolPath.GetPointCount() == 0)
            {
                Stop();
                return;
            }
            Controller.Model.Walk();
            GoToPoint();
        }

        protected override void OnUpdate()
        {
            if (_point == null)
            {
                return;
            }
            if (SqrDistanceTo(_point.position) <= POINT_REACHED_SQR)
            {
                _pointIndex++;
                GoToPoint();
            }
        }

        private void GoToPoint()
        {
            _point = Controller.PatrolPath.GetNextPoint(_pointIndex);
            if (_point != null)
            {
                GoTo(_point.position, Controller.Model.WalkSpeed);
            }
        }
    }
}

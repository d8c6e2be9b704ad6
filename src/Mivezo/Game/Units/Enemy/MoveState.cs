using UnityEngine;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// The enemy goes to a point at the speed given, and the state finishes when it is there. Args:
    /// point, speed.
    /// </summary>
    public class MoveState : EnemyState
    {
        private const float POINT_REACHED_SQR = 1f;

        private Vector3 _point;

        protected override void OnStart(object[] args)
        {
            _point = (Vector3)args[0];
            float speed = (float)args[1];
            Controller.Model.Run();
            if (!GoTo(_point, speed))
            {
                Finish(false);
            }
        }

        protected override void OnUpdate()
        {
            if (SqrDistanceTo(_point) <= POINT_REACHED_SQR)
            {
                Stop();
                Finish(true);
            }
        }
    }
}

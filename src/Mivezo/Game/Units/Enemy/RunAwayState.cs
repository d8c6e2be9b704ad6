using UnityEngine;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// The enemy runs from a danger for the time given, to a point straight away from it, and the
    /// state finishes when the time is up. Args: danger, time in seconds.
    /// </summary>
    public class RunAwayState : EnemyState
    {
        private const float RUN_DISTANCE = 30f;

        private float _finishTime;

        protected override void OnStart(object[] args)
        {
            Transform danger = (Transform)args[0];
            _finishTime = Time.time + (float)args[1];
            Vector3 away = danger != null ? Controller.Transform.position - danger.position : -Controller.Transform.forward;
            away.y = 0f;
            if (away == Vector3.zero)
            {
                away = -Controller.Transform.forward;
            }
            Controller.Model.Run();
            GoTo(Controller.Transform.position + away.normalized * RUN_DISTANCE, Controller.Model.RunSpeed);
        }

        protected override void OnUpdate()
        {
            if (_finishTime <= Time.time)
            {
                Stop();
                Finish(true);
            }
        }
    }
}

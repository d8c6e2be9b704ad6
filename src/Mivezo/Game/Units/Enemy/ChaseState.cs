using Mivezo.Domain.Game.Units;
using UnityEngine;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// The enemy runs at its target until the target is within its blaster's range, then fights: it
    /// stands and shoots, or, by the chance given, runs to a war point around the target (at 40 to
    /// 60 percent of the range) and fights from there for the time given before choosing again. A
    /// target the enemy turns to during the chase is followed; the state finishes when it has none
    /// left. Args: target, the enemy's model, war point chance (0 to 1), time at a war point.
    /// </summary>
    public class ChaseState : EnemyState
    {
        private const float WAR_POINT_REACHED_SQR = 1f;

        private Transform _target;
        private float _range;
        private float _moveToWarPointChance;
        private float _waitInWarPointTime;
        private bool _isFighting;
        private bool _isGoingToWarPoint;
        private Vector3 _warPoint;
        private float _chooseTime;

        protected override void OnStart(object[] args)
        {
            _target = (Transform)args[0];
            Humanoid model = args[1] as Humanoid;
            _range = model != null ? model.Blaster.Range : 0f;
            _moveToWarPointChance = (float)args[2];
            _waitInWarPointTime = (float)args[3];
            _isFighting = false;
            _isGoingToWarPoint = false;
            Controller.Model.Run();
        }

        protected override void OnUpdate()
        {
            if (Controller.AttackTarget != null)
            {
                _target = Controller.AttackTarget;
            }
            if (_target == null || Controller.AttackTarget == null)
            {
                Stop();
                Finish(false);
                return;
            }
            if (_isGoingToWarPoint)
            {
                if (SqrDistanceTo(_warPoint) <= WAR_POINT_REACHED_SQR)
                {
                    _isGoingToWarPoint = false;
                    StandAndFight(Time.time + _waitInWarPointTime);
                }
                return;
            }
            if (SqrDistanceTo(_target.position) > _range * _range)
            {
                // Out of range: after the target.
                _isFighting = false;
                GoTo(_target.position, Controller.Model.RunSpeed);
                return;
            }
            if (!_isFighting)
            {
                StandAndFight(Time.time);
            }
            if (_chooseTime <= Time.time)
            {
                if (Random.value < _moveToWarPointChance)
                {
                    GoToWarPoint();
                    return;
                }
                _chooseTime = Time.time + _waitInWarPointTime;
            }
            TurnTo(_target.position);
            Controller.Fire();
        }

        private void StandAndFight(float chooseTime)
        {
            Stop();
            _isFighting = true;
            _chooseTime = chooseTime;
        }

        private void GoToWarPoint()
        {
            Vector3 fromTarget = Controller.Transform.position - _target.position;
            fromTarget.y = 0f;
            if (fromTarget == Vector3.zero)
            {
                fromTarget = Vector3.forward;
            }
            Quaternion direction = Quaternion.LookRotation(fromTarget) * Quaternion.AngleAxis(Random.Range(-45f, 45f), Vector3.up);
            _warPoint = _target.position + direction * Vector3.forward * (Random.Range(0.4f, 0.6f) * _range);
            _isFighting = false;
            _isGoingToWarPoint = GoTo(_warPoint, Controller.Model.RunSpeed);
            if (!_isGoingToWarPoint)
            {
                StandAndFight(Time.time + _waitInWarPointTime);
            }
        }
    }
}

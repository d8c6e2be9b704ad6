/*
 * Behavior Designer action that runs a unit to a point beside its target and reports when it has
 * settled there. OnStart checks the shared alive and target-found flags. If both hold, Chase
 * computes the point, parents a helper transform to the target and hands it to the path finder.
 * OnUpdate then feeds the path velocity to the animator. It returns Running until a flag drops
 * (Failure) or the unit has almost stopped moving and turning (Success).
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Units;
using UnityEngine;

namespace BehaviourTreeTest
{
    [TaskCategory("Mivezo/Units")]
    public class ChaseState : Action
    {
        public SharedTransform attackTarget;
        public UnitControllerVar attackTargetController;
        public UnitControllerVar unitController;
        public SharedBool isAlive;
        public SharedBool isTargetFinded;

        /// <summary>
        /// One shared helper object per task instance, created when the field is initialised and again
        /// if it was destroyed together with its target; it is parented to the target so the point follows it.
        /// </summary>
        private Transform _movePoint = new GameObject("~movePoint").transform;
        private UnitController _unitController;
        private Transform _attackTarget;
        private Transform _shootPoint;
        private Slug _slug;

        private float _distanceForFire;
        private float _distanceForMe;

        private Vector3 _oldPos;
        private Quaternion _oldAngle;
        private float _oldUnitAroundAngle;
        private float _shootRange;

        /// <summary>
        /// Changed only in OnUpdate's Running branch, so a Success or Failure stays in place until
        /// the next OnStart.
        /// </summary>
        private TaskStatus _currentStatus;

        public override void OnStart()
        {
            // The controller is cached on first start; the target is refreshed from the shared
            // value on every start.
            if (_unitController == null)
                _unitController = unitController.Value;
            _attackTarget = attackTarget.Value;

            if (isAlive.Value && isTargetFinded.Value)
            {
                _currentStatus = TaskStatus.Running;
                Chase();
            }
            else
            {
                _currentStatus = TaskStatus.Failure;
            }
        }

        private void Chase()
        {
            _distanceForFire = (_unitController.Model as Humanoid).Blaster.Range;
            // With a blaster range of 20 the point lies 7 units from the target.
            _distanceForMe = 0.35f * _distanceForFire;

            float angle = Vector3.Angle (Vector3.forward,(_unitController.transform.position - _attackTarget.position).normalized);
            // Надо учесть тот факт, что Vector3.Angle, находит АБСОЛЮТНОЕ значение. А надо привязать дистанцию к 360  
            angle = (_unitController.transform.position - _attackTarget.position).x > 0 ? angle : 360 - angle;
            // Integer Random.Range(-1, 1) yields -1 or 0, and Mathf.Sign maps 0 to 1, so the
            // offset is either -30 or +30 degrees.
            angle += Mathf.Sign(UnityEngine.Random.Range(-1, 1)) * 30;
            // Rotating forward by the angle about Y gives (sin, 0, cos). A unit at offset (-3, 0,
            // 4) from the target gives 36.87, flipped to 323.13, which points back toward the
            // unit's side before the 30-degree swing.
            Vector3 movePoint = _attackTarget.position + Quaternion.AngleAxis(angle, Vector3.up) * Vector3.forward * _distanceForMe;
            if (_movePoint == null)
                _movePoint = new GameObject("~movePoint").transform;
            _movePoint.position = movePoint;
            // Setting the parent keeps the world position just assigned. Zeroing the local height
            // then puts the point on the target's own plane, and from then on it follows the
            // target.
            _movePoint.parent = attackTargetController.Value.transform;
            _movePoint.localPosition = new Vector3(_movePoint.localPosition.x, 0f, _movePoint.localPosition.z);
            _movePoint.rotation = Quaternion.Euler(0, angle, 0);
            _unitController.PathFinder.target = _movePoint;
            _unitController.PathFinder.speed = _unitController.Model.RunSpeed;
            _unitController.PathFinder.canMove = true;
            _unitController.PathFinder.SearchPath();
            _unitController.Model.Run();
        }

        public override TaskStatus OnUpdate()
        {
            if (_currentStatus == TaskStatus.Running)
            {
                _unitController.Animator.SetFloat("VelocityX", _unitController.PathFinder.MoveVelocity.x);
                _unitController.Animator.SetFloat("VelocityY", _unitController.PathFinder.MoveVelocity.z);

                if (!isAlive.Value || !isTargetFinded.Value)
                {
                    _currentStatus = TaskStatus.Failure;
                }

                else if (Vector3.Distance(_oldPos, _unitController.transform.position) < _unitController.Model.RunSpeed * Time.deltaTime)
                {
                    // Success needs the unit to have moved less than one frame of run distance and
                    // to have turned less than 5 degrees per second.
                    if (Mathf.Abs(_oldAngle.eulerAngles.y - _unitController.transform.rotation.eulerAngles.y) < 5 * Time.deltaTime)
                    {
                        _currentStatus = TaskStatus.Success;
                    }
                }

                _oldPos = _unitController.transform.position;
                _oldAngle = _unitController.transform.rotation;
            }

            if (!isAlive.Value)
            {
                // Sits outside the Running branch, so path movement halts on death whatever status
                // is returned.
                _unitController.PathFinder.canMove = false;
            }

            return _currentStatus;
        }

    }
}

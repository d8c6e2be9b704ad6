using Pathfinding;
using UnityEngine;

namespace Mivezo.Game.Units
{
    /// <summary>
    /// A unit's path follower: it moves the unit along the path to its target and tells the velocity it
    /// moves with, so the walk animation can follow. Moving forward it turns to where it goes; moving
    /// backward it keeps its face away from there; with a custom look point it faces that point.
    /// </summary>
    public class UnitPathFinder : AIPath
    {
        private UnitController.UnitMovementType _movementType = UnitController.UnitMovementType.Forward;
        private Transform _customLookPoint;
        private Vector3 _moveVelocity;

        public UnitController.UnitMovementType MovementType
        {
            get { return _movementType; }
            set { _movementType = value; }
        }

        public Transform CustomLookPoint
        {
            get { return _customLookPoint; }
            set { _customLookPoint = value; }
        }

        /// <summary>
        /// The velocity of the last move, in the unit's own space (x to the right, z forward).
        /// </summary>
        public Vector3 MoveVelocity
        {
            get { return _moveVelocity; }
        }

        protected override void Update()
        {
            Vector3 start = tr.position;
            base.Update();
            Vector3 moved = tr.position - start;
            _moveVelocity = Time.deltaTime > 0f ? tr.InverseTransformDirection(moved / Time.deltaTime) : Vector3.zero;
        }

        private void OnDisable()
        {
            _moveVelocity = Vector3.zero;
        }

        protected override void RotateTowards(Vector3 dir)
        {
            switch (_movementType)
            {
                case UnitController.UnitMovementType.Backward:
                    base.RotateTowards(-dir);
                    break;
                case UnitController.UnitMovementType.CustomLookPoint:
                    if (_customLookPoint != null)
                    {
                        base.RotateTowards(_customLookPoint.position - tr.position);
                    }
                    break;
                default:
                    base.RotateTowards(dir);
                    break;
            }
        }
    }
}

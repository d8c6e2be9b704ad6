using CytaVan.Core.Command;
using UnityEngine;

namespace Mivezo.Game.Units
{
    /// <summary>
    /// Turns a unit's body (the given transform) to face its target each frame, around the vertical
    /// axis, until finished. Angle is the turn last made from the unit's own forward, in degrees.
    /// </summary>
    [SingletonCommand]
    public class RotateToCommand : MonoCommand<RotateToCommand>
    {
        private const float TURN_SPEED = 10f;

        private float _angle;
        private Transform _body;
        private Transform _target;

        public RotateToCommand()
        {
        }

        public float Angle
        {
            get { return _angle; }
        }

        /// <summary>
        /// Turns the unit to another target from now on.
        /// </summary>
        public void ReplaseTarget(Transform target)
        {
            _target = target;
        }

        protected override void OnStart(object[] args)
        {
            _body = (Transform)args[0];
            _target = (Transform)args[1];
            if (_body == null)
            {
                Finish(false);
            }
        }

        private void Update()
        {
            if (_target == null || _body == null)
            {
                Finish(true);
                return;
            }
            Vector3 dir = _target.position - _body.position;
            dir.y = 0f;
            if (dir == Vector3.zero)
            {
                return;
            }
            _body.rotation = Quaternion.Slerp(_body.rotation, Quaternion.LookRotation(dir), Mathf.Clamp01(TURN_SPEED * Time.deltaTime));
            Vector3 forward = transform.forward;
            forward.y = 0f;
            _angle = Vector3.SignedAngle(forward, _body.forward, Vector3.up);
        }
    }
}

using CytaVan.Core.Command;
using UnityEngine;

namespace Mivezo.Game.Units
{
    /// <summary>
    /// Walks a unit with its path finder to a target until it is within the stop distance (success),
    /// or until the unit dies (failure). Args: unit, target, stop distance.
    /// </summary>
    public class MoveCommand : MonoCommand<MoveCommand>
    {
        private UnitController _controller;
        private Transform _target;
        private float _stopDistance;

        public MoveCommand()
        {
        }

        protected override void OnStart(object[] args)
        {
            _controller = (UnitController)args[0];
            _target = (Transform)args[1];
            _stopDistance = (float)args[2];
            _controller.PathFinder.target = _target;
            _controller.PathFinder.canMove = true;
            _controller.PathFinder.SearchPath();
        }

        private void Update()
        {
            if (_controller == null || _target == null || _controller.Model == null || _controller.Model.IsDead())
            {
                Finish(false);
                return;
            }
            if ((_target.position - _controller.Transform.position).sqrMagnitude <= _stopDistance * _stopDistance)
            {
                Finish(true);
            }
        }
    }
}

using CytaVan.Core.Command;
using UnityEngine;

namespace Mivezo.Game.Units
{
    /// <summary>
    /// Keeps its object (a marker such as the player's attack point light) on a target until the
    /// target is gone or hidden, then finishes. Args: the target.
    /// </summary>
    public class LinkCommand : MonoCommand<LinkCommand>
    {
        private Transform _target;

        public LinkCommand()
        {
        }

        public Transform Target
        {
            get { return _target; }
        }

        protected override void OnStart(object[] args)
        {
            _target = (Transform)args[0];
        }

        private void LateUpdate()
        {
            if (_target == null || !_target.gameObject.activeInHierarchy)
            {
                Finish(true);
                return;
            }
            transform.position = _target.position;
        }
    }
}

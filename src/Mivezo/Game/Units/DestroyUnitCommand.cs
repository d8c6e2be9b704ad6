using CytaVan.Core.Command;
using UnityEngine;

namespace Mivezo.Game.Units
{
    /// <summary>
    /// Removes a unit from the scene after a delay, as when its death has played. Args: unit's
    /// transform, delay in seconds.
    /// </summary>
    public class DestroyUnitCommand : MonoCommand<DestroyUnitCommand>
    {
        private Transform _unit;
        private float _destroyTime;

        public DestroyUnitCommand()
        {
        }

        protected override void OnStart(object[] args)
        {
            _unit = (Transform)args[0];
            _destroyTime = Time.time + (args.Length > 1 ? (float)args[1] : 0f);
        }

        private void Update()
        {
            if (_destroyTime > Time.time)
            {
                return;
            }
            Transform unit = _unit;
            Finish(true);
            if (unit != null)
            {
                Destroy(unit.gameObject);
            }
        }
    }
}

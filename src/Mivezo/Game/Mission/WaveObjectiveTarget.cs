/*
 * Completes an objective when every linked spawner has finished all its waves and every enemy
 * those spawners produced has died. Each spawned unit is added to `_enemies` from the spawner's
 * born event and observed; a dead-unit notification unsubscribes it and removes it. The throttled
 * `OnUpdate` completes the objective only when the waves are finished, the objective is not yet
 * complete, it is active, and no tracked enemy remains.
 */
namespace Mivezo.Game.Mission
{
    using System.Collections.Generic;

    using UnityEngine;
    using Mivezo.Game.Units;
    using Mivezo.Game.Wave;
    using Mivezo.Domain.Game.Units;
    using CytaVan.Domain.Observer;
    using Mivezo.Domain.Game.Mission;

    public class WaveObjectiveTarget : ObjectiveTarget
    {
        [SerializeField]
        private Spawner[] _waveControllers;

        /// <summary>
        /// Enemies still alive; it is created in `OnCreate`, which the base `Awake` runs before
        /// `OnEnable` subscribes to the spawners.
        /// </summary>
        private List<Unit> _enemies;

        public WaveObjectiveTarget()
        {
        }

        /// <summary>
        /// Null spawners are skipped. A null or empty array yields false, so such an objective
        /// never completes here.
        /// </summary>
        private bool _isAllWaveFinish
        {
            get
            {
                if (this._waveControllers != null && this._waveControllers.Length > 0)
                {
                    foreach (var waveController in this._waveControllers)
                    {
                        if(waveController != null)
                        {
                            if (!waveController.IsAllWaveFinish)
                            {
                                return false;
                            }
                        }
                    }

                    return true;
                }

                return false;
            }
        }

        protected override void OnCreate()
        {
            if (this._waveControllers == null)
            {
                Debug.LogWarning("WaveObjectiveTarget: waveControllers is null");
            }

            if (this._waveControllers.Length == 0)
            {
                Debug.LogWarning("WaveObjectiveTarget: waveControllers is empty");
            }

            this._enemies = new List<Unit>();
        }

        /// <summary>
        /// The base class handles `Objective` changes; unit notifications are handled here.
        /// </summary>
        public override void OnObjectChanged(object observable)
        {
            base.OnObjectChanged(observable);

            if (observable is Unit)
            {
                this.OnUnitModelChanged(observable as Unit);
            }
        }

        private void OnUnitModelChanged(Unit model)
        {
            // Only tracked units are unsubscribed and removed, so a repeated death notification
            // does nothing.
            if (model.IsDead())
            {
                if (this._enemies.Contains(model))
                {
                    model.RemoveObserver(this);
                    this._enemies.Remove(model);
                }
            }
        }

        private void OnEnable()
        {
            foreach (var wave in this._waveControllers)
            {
                if(wave != null)
                {
                    wave.OnUnitBornEvent += this.OnEnemyBorn;
                }
            }
        }

        private void OnDisable()
        {
            foreach (var wave in this._waveControllers)
            {
                if (wave != null)
                {
                    wave.OnUnitBornEvent -= this.OnEnemyBorn;
                }
            }
        }

        private void OnEnemyBorn(UnitController controller)
        {
            Unit model = controller.Model;

            this._enemies.Add(model);
            model.AddObserver(this);
        }

        protected override void OnUpdate()
        {
            if (!this._isAllWaveFinish)
            {
                return;
            }
            if (this.Completed)
            {
                return;
            }
            if (!this.Active)
            {
                return;
            }
            if (this._enemies.Count == 0)
            {
                this.Completed = true;
            }
        }
    }
}

/*
 * Puts a unit under a timed hypnosis whose meaning depends on the level type read from the scene's
 * GameController. In Action levels the unit is swapped between the enemy and ally layers on start
 * and swapped back on finish. In Arena levels its control, pathfinding and state machine are
 * switched off and later restored with new targets from the DuelManager. Update ends the effect
 * when the timer runs out or the unit is gone or dead.
 */
using UnityEngine;

using Mivezo.Domain.Game.Units;
using Mivezo.Game.Duel;
using Mivezo.Game.Units.Player;
using Mivezo.UI.Game;
using CytaVan.Core;
using Mivezo.App;

namespace Mivezo.Game.Units.Slugs
{
    public class HypnotismEffect : UnitEffect
    {
        private Attacker _attacker;
        private float _finishTime;
        private GameController _gameController;
        private UnitController _unitController;

        public HypnotismEffect()
        {
        }

        /// <summary>
        /// Expects args in order: target UnitController, lifetime in seconds, Attacker. For
        /// example, a lifetime of 5 started at Time.time 12 gives a finish time of 17.
        /// </summary>
        override protected void OnStart(params object[] args)
        {
            _unitController = (UnitController)args[0];
            float lifeTime = (float)args[1];
            _finishTime = Time.time + lifeTime;
            _attacker = (Attacker)args[2];
            _gameController = FindObjectOfType<GameController>();

            if (_gameController.LevelType == Domain.Game.UI.LevelType.Action)
            {
                HypnotizeAction();
                // The attacker's target is cleared only if it points at this unit, so the attacker
                // stops aiming at a unit whose side has just changed.
                if (_attacker != null && _attacker.transform != null)
                    if (_attacker.transform.GetComponent<UnitController>().AttackTarget == _unitController.Transform)
                        _attacker.transform.GetComponent<UnitController>().AttackTarget = null;
            }
            else if (_gameController.LevelType == Domain.Game.UI.LevelType.Arena)
            {
                HypnotizeArena();
            }
        }

        private void Update()
        {
            if (_unitController == null || _unitController.Model.IsDead())
            {
                Finish(true);
                return;
            }

            if (_finishTime <= Time.time)
            {
                Finish(true);
                return;
            }
        }

        /// <summary>
        /// The same toggle used at start is applied again to swap the layer back, and only for a
        /// living unit.
        /// </summary>
        override protected void OnFinish()
        {
            base.OnFinish();
            if (_gameController.LevelType == Domain.Game.UI.LevelType.Action)
            {
                if (_unitController != null && !_unitController.Model.IsDead())
                    HypnotizeAction();
            }
            else if (_gameController.LevelType == Domain.Game.UI.LevelType.Arena)
            {
                if (_unitController != null && !_unitController.Model.IsDead())
                    DehypnotizeArena();
            }
        }

        /// <summary>
        /// Flips the unit between EnemyLayer and AllyLayer, so a second call restores the starting
        /// side; a unit on any other layer is left unchanged.
        /// </summary>
        private void HypnotizeAction()
        {
            if (_unitController.gameObject.layer == LayerMask.NameToLayer("EnemyLayer"))
            {
                _unitController.ToAlly();
            }
            else if (_unitController.gameObject.layer == LayerMask.NameToLayer("AllyLayer"))
            {
                _unitController.ToEnemy();
            }
        }

        private void HypnotizeArena()
        {
            PlayerController playerController = _unitController as PlayerController;
            if (playerController != null)
            {
                playerController.DisableControl(GetType());
                playerController.enabled = false;
                playerController.AttackTarget = null;
            }
            else
            {
                _unitController.AttackTarget = null;
                _unitController.PathFinder.enabled = false;
                _unitController.enabled = false;
                _unitController.StateMachine.enabled = false;
            }
        }

        /// <summary>
        /// Mirror of HypnotizeArena: because the old targets were cleared, the player is aimed at
        /// the DuelManager's boss and any other unit at the player.
        /// </summary>
        private void DehypnotizeArena()
        {
            PlayerController playerController = _unitController as PlayerController;
            if (playerController != null)
            {
                playerController.EnableControl(GetType());
                playerController.AttackTarget = MonoSingleton<DuelManager>.Instance.BossTransform;
                playerController.enabled = true;
            }
            else
            {
                _unitController.AttackTarget = MonoSingleton<DuelManager>.Instance.PlayerController.Transform;
                _unitController.PathFinder.enabled = true;
                _unitController.enabled = true;
                _unitController.StateMachine.enabled = true;
            }
        }
    }
}

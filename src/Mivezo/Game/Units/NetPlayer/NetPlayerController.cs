/*
 * Player controller for a networked duel, where every choice splits on IsLocal. The local instance
 * takes its model from the scene's GameController and uses the local duel input and behaviour
 * strategies. The remote instance takes its model from NetworkRoot, uses the remote strategies and
 * hides its attack-point light. In arena levels the remote instance also becomes the game model's
 * boss on the enemy layer. Damage is applied only on the local instance.
 */
using System;
using UnityEngine;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Game.Duel;
using Mivezo.Network.Sync;
using Mivezo.Game.Units.Player;
using Mivezo.Game.Units.Player.Strategy;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Network.Core;
using Mivezo.UI.Game;
using CytaVan.Core;
using DG.Tweening;
using Mivezo.Game.Mission;
using Mivezo.Game.Units.NetPlayer.Strategy;
using Rotary;

using Random = UnityEngine.Random;
using Mivezo.App;


namespace Mivezo.Game.Units.NetPlayer
{
    public class NetPlayerController : PlayerController
    {
        public event Action<float> OnDamageEvent;
        public event Action<SlugType> OnSlugShotEvent;

        protected override void OnStart()
        {
            base.OnStart();

            if (!IsLocal)
            {
                // In an arena the remote opponent is registered as the GameController model's Boss
                // and moved to EnemyLayer, one of the layers the local duel slug strategy is
                // given.
                if (MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == Domain.Game.UI.LevelType.Arena)
                {
                    FindObjectOfType<GameController>().Model.Boss = _model;
                    gameObject.layer = LayerMask.NameToLayer("EnemyLayer");
                }

                AttackPointLight.gameObject.SetActive(false);
            }
        }

        protected override Humanoid CreateModel()
        {
            if (IsLocal)
            {
                return FindObjectOfType<GameController>().Model.Eli;
            }

            return NetworkRoot.Model;
        }

        protected override IInputStrategy CreateInputStrategy()
        {
            if (IsLocal)
            {
                return new NetLocalDuelInputStrategy(this);
            }

            return new NetRemoteDuelInputStrategy(this);
        }

        protected override IBehaviorStrategy CreateBehaviorStrategy()
        {
            if (IsLocal)
            {
                return new NetLocalDuelBehaviourStrategy(this);
            }

            return new NetRemoteDuelBehaviourStrategy(this);
        }

        public override void OnDamage(float damage, Attacker attackedUnit)
        {
            // Remote copies ignore damage here; only the local instance runs the base damage
            // handling.
            if (!IsLocal)
                return;

            base.OnDamage(damage, attackedUnit);
        }

        public void TakeDamage(float damage)
        {
        }

        public void RiseFireEvent(SlugType slugType)
        {
            // With no subscribers this does nothing; NetDuelFireCommand calls it after a local
            // shot.
            if (OnSlugShotEvent != null)
            {
                OnSlugShotEvent(slugType);
            } 
        }
    }
}

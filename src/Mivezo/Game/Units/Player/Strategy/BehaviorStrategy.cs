using CytaVan.Core.Command;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using UnityEngine;

namespace Mivezo.Game.Units.Player.Strategy
{
    /// <summary>
    /// A behaviour that does nothing by itself (a remote player's, whose shots come over the
    /// network); the fighting kinds build on its loading and readiness rules.
    /// </summary>
    public class BehaviorStrategy : IBehaviorStrategy
    {
        private readonly PlayerController _controller;

        public BehaviorStrategy(PlayerController controller)
        {
            _controller = controller;
        }

        public PlayerController Controller
        {
            get { return _controller; }
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnAttackTargetChanged(Transform target)
        {
        }

        /// <summary>
        /// The player cheers his kill.
        /// </summary>
        public virtual void OnEnemyKilled()
        {
            Controller.PlayCheerSound();
        }

        public virtual void OnStateChanged(PlayerState state)
        {
        }

        public virtual void OnStandUp()
        {
        }

        /// <summary>
        /// Whether the player may shoot his target now: alive, standing, allowed to attack, with a
        /// target he does not ignore, and no shot or load under way.
        /// </summary>
        protected bool CanFight()
        {
            return Controller.Model != null && !Controller.Model.IsDead() && !Controller.IsFallDown
                && Controller.CanAttack && Controller.AttackTarget != null && !Controller.IsIgnorEnemy
                && Controller.FireCommand == null && !Controller.IsReloadSlug;
        }

        /// <summary>
        /// With nothing loaded the blaster takes its own slug, the Flopper: a humanoid that cannot
        /// load in motion stands still while it loads. True when a slug is loaded and may be fired.
        /// </summary>
        protected bool IsSlugReady()
        {
            if (Controller.NextSlug == null)
            {
                Controller.OnReloadSlug(SlugType.Flopper);
                Humanoid model = Controller.Model as Humanoid;
                if (Controller.IsReloadSlug && model != null && !model.ReloadInMotion)
                {
                    model.AddSpeedCoeficient(typeof(ReloadCommand), 0f);
                }
                return false;
            }
            return Controller.NextSlug.Available && Time.time >= Controller.NextFire;
        }

        /// <summary>
        /// Runs a fire command of the slug loaded, told to OnFireCommandFinish when it ends.
        /// </summary>
        protected T Fire<T>(params object[] args) where T : FireCommand
        {
            object[] commandArgs = new object[args.Length + 2];
            commandArgs[0] = Controller;
            commandArgs[1] = Controller.NextSlug;
            args.CopyTo(commandArgs, 2);
            T command = MonoCommand.ExecuteOn<T>(Controller.GameObject, commandArgs);
            command.AsyncToken.AddResponder(new Responder<FireCommand>(OnFireCommandFinish));
            return command;
        }

        /// <summary>
        /// A slug just fired starts its cool-down: all but the Flopper, which its fire command cools
        /// itself.
        /// </summary>
        protected void OnFireCommandFinish(FireCommand command)
        {
            Humanoid model = Controller.Model as Humanoid;
            if (model == null)
            {
                return;
            }
            foreach (Slug slug in model.Slugs.Values)
            {
                if (slug.Type != SlugType.Flopper && !slug.Available && slug.NextFire <= Time.time)
                {
                    Controller.ReloadSlug(slug);
                }
            }
        }
    }
}

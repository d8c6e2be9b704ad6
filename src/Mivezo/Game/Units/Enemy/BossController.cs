using System.Collections.Generic;
using CytaVan.Core.State;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Units.ConfigStrategy;
using UnityEngine;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// A boss: its figures, armour, blaster and the slugs it fires come, through its configuration
    /// strategy, from the foes' configuration of its kind at the player's highest slug level. It
    /// takes the nearest unit in sight as its target and chases it to fight, firing a special slug
    /// whenever one is ready and Floppers between; when its target leaves its view it goes where it
    /// was last seen and stands there. Killed, it dies where it stands and stays.
    /// </summary>
    public class BossController : EnemyController
    {
        protected override IUnitConfigStrategy<Humanoid> GetConfigStrategy()
        {
            return new BossConfigStrategy(this);
        }

        /// <summary>
        /// The slugs the boss fires, each at its level, besides its Floppers.
        /// </summary>
        public void SetSlugs(List<UnitSlugConfigContainer> slugs)
        {
            AddSlugs(Model as Humanoid, slugs);
        }

        private void AddSlugs(Humanoid model, List<UnitSlugConfigContainer> slugs)
        {
            if (model == null || slugs == null)
            {
                return;
            }
            foreach (UnitSlugConfigContainer slug in slugs)
            {
                model.AddSlug(new Slug(slug.slugType, slug.level));
                if (!AvailableSlugs.Contains(slug.slugType))
                {
                    AvailableSlugs.Add(slug.slugType);
                }
            }
        }

        /// <summary>
        /// The first of its special slugs that is loaded and cooled down, or else the Flopper.
        /// </summary>
        protected override Slug ChooseSlug()
        {
            Humanoid model = Model as Humanoid;
            if (model == null)
            {
                return null;
            }
            foreach (SlugType type in AvailableSlugs)
            {
                Slug slug = model.GetSlug(type);
                if (slug != null && type != SlugType.Flopper && slug.Available && slug.NextFire <= Time.time)
                {
                    return slug;
                }
            }
            return base.ChooseSlug();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (Model.IsDead())
            {
                return;
            }
            if (AttackTarget == null)
            {
                AttackTarget = ViewArea.GetEnemy();
            }
            if (AttackTarget != null && !(StateMachine.CurrentState is ChaseState))
            {
                StateMachine.ChangeState<ChaseState>(AttackTarget, Model, MoveToWarPointChance, WaitInWarPointTime);
            }
        }

        protected override void OnPlayerAreaExit(Transform item)
        {
            if (StateMachine.CurrentState is DeathState || AttackTarget == null || !AttackTarget.Equals(item))
            {
                return;
            }
            Vector3 lastPosition = item.position;
            AttackTarget = ViewArea.GetEnemy();
            if (AttackTarget == null)
            {
                StateMachine.ChangeState<MoveState>(lastPosition, Model.RunSpeed);
            }
        }

        public override void OnKilled()
        {
            base.OnKilled();
            if (StateMachine.CurrentState is DeathState)
            {
                return;
            }
            StateMachine.ChangeState<DeathState>();
        }

        public override void Next(MonoState previousState)
        {
            if (previousState is MoveState || previousState is ChaseState)
            {
                StateMachine.ChangeState<IdleState>();
            }
        }
    }
}

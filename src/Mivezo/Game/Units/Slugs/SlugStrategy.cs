/*
 * Decides what a touch means for a slug. A transform on one of the given target layers, or on the
 * cover or level layers, counts as a hit: the slug explodes and every SlugAbility on it runs. The
 * slug then deals damage, either to the one thing touched or, for a splash slug, through an
 * AreaDamageCommand around the slug. A level hit on a slug without splash deals no damage. Each
 * hit is counted, and the slug destroys itself once the count reaches MaxCollisionCount.
 */
using CytaVan.Core.Command;
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// A slug's way of hitting: a touch of one of its target layers, or of the level itself, makes
    /// it explode, use its abilities and deal its damage (to all around for a splash slug). After
    /// MaxCollisionCount hits it is gone.
    /// </summary>
    public abstract class SlugStrategy : ISlugStrategy
    {
        protected int[] _layers;
        private readonly SlugController _controller;
        /// <summary>
        /// With the default of one, the slug is gone on its first hit. A value of 3 destroys it on
        /// its third counted hit. A value of zero or less destroys it on the first hit as well.
        /// </summary>
        private int _maxCollisionCount = 1;
        private int _collisionCount;

        protected SlugStrategy(SlugController controller, int[] layers)
        {
            _controller = controller;
            _layers = layers;
        }

        public SlugController Controller
        {
            get { return _controller; }
        }

        public int[] Layers
        {
            get { return _layers; }
        }

        public int MaxCollisionCount
        {
            get { return _maxCollisionCount; }
            set { _maxCollisionCount = value; }
        }

        public virtual bool OnTriggerEnter(Transform transform)
        {
            bool hit = false;
            // Target layers are checked first, so a layer listed as a target is never treated as
            // level geometry.
            if (IsTargetLayer(transform.gameObject.layer))
            {
                Controller.OnExplosion();
                OnUseAbility(transform);
                if (Controller.IsSplash)
                {
                    SplashDamage(transform);
                }
                else
                {
                    OnHit(transform);
                }
                hit = true;
            }
            else if (CollisionWithLevelItem(transform))
            {
                Controller.OnExplosion();
                OnUseAbility(transform);
                if (Controller.IsSplash)
                {
                    SplashDamage(transform);
                }
                hit = true;
            }
            // Touches of any other layer return false and do not count toward MaxCollisionCount.
            if (hit)
            {
                _collisionCount++;
                if (_collisionCount >= _maxCollisionCount)
                {
                    Controller.SelfDestruction(0f);
                }
            }
            return hit;
        }

        /// <summary>
        /// Whether the slug touched the level: its cover or its ground.
        /// </summary>
        public bool CollisionWithLevelItem(Transform transform)
        {
            int layer = transform.gameObject.layer;
            // NameToLayer returns -1 for a name missing from the project's layer settings, and no
            // object's layer equals that.
            return layer == LayerMask.NameToLayer("CoverLayer") || layer == LayerMask.NameToLayer("LevelLayer");
        }

        protected bool IsTargetLayer(int layer)
        {
            foreach (int target in _layers)
            {
                if (target == layer)
                {
                    return true;
                }
            }
            return false;
        }

        protected void OnUseAbility(Transform transform)
        {
            // Every SlugAbility component on the slug's object runs before any damage is dealt.
            foreach (SlugAbility ability in Controller.GetComponents<SlugAbility>())
            {
                ability.UseAbility(transform);
            }
        }

        /// <summary>
        /// The slug's damage to every unit of its target layers within its hitting area.
        /// </summary>
        protected void SplashDamage(Transform transform)
        {
            // The sphere is centred on the slug, not on what it touched, and the model's
            // HittingArea is the radius. No unit is spared and no attenuation is passed, so every
            // unit of the target layers inside the sphere takes the full Damage.
            MonoCommand.Execute<AreaDamageCommand>(new object[]
            {
                Controller.Transform.position,
                Controller.Model.HittingArea,
                Controller.Damage,
                _layers,
                new Attacker(Controller.Parent != null ? Controller.Parent.GetType() : null, Controller.Parent != null ? Controller.Parent.Transform : null, Controller.GetType(), Controller.Model.Type, DamageType.Splash)
            });
        }

        public virtual void OnHit(Transform transform)
        {
            // Only an object with an IDestructible on the touched GameObject itself takes damage.
            // The Attacker records the shooter's type and transform when there is a shooter, the
            // slug's type and its model's type, and marks the damage as direct.
            IDestructible destructible = transform.GetComponent<IDestructible>();
            if (destructible != null)
            {
                destructible.OnDamage(Controller.Damage,
                    new Attacker(Controller.Parent != null ? Controller.Parent.GetType() : null, Controller.Parent != null ? Controller.Parent.Transform : null, Controller.GetType(),
                        Controller.Model.Type,
                        DamageType.Direct));
            }
        }
    }
}

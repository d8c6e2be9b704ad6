/*
 * Handles collisions for a slug copy owned by another player. A trigger on one of the given layers
 * explodes the slug, uses its ability and deals splash or direct damage. A level item explodes the
 * slug and uses the ability, with damage only if the slug is splash. It returns true when the
 * collision was handled.
 */
using UnityEngine;
using Mivezo.Game.Units.Slugs;

namespace Mivezo.Game.Units.Slugs.Network
{
    public class NetRemoteDuelSlugStrategy : SlugStrategy
    {
		public NetRemoteDuelSlugStrategy(SlugController controller, int[] layers)
            : base(controller, layers)
        { }

        public override bool OnTriggerEnter(Transform transform)
        {
            // Returns on the first matching layer, so the hit is applied once even if a layer is
            // listed twice.
            foreach (int layer in _layers)
            {
                if (transform.gameObject.layer == layer)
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
                    return true;
                }
            }

            // Level items never get OnHit, so a slug without splash only explodes and uses its
            // ability here.
            if (CollisionWithLevelItem(transform))
            {
                Controller.OnExplosion();
                OnUseAbility(transform);
                if (Controller.IsSplash)
                {
                    SplashDamage(transform);
                }
                return true;
            }

            return false;
        }
        public override void OnHit(Transform transform)
        {
            // Only objects with an IDestructible component take damage; anything else is ignored
            // without error.
            IDestructible destructible = transform.GetComponent<IDestructible>();
            if (destructible != null)
            {
                destructible.OnDamage(Controller.Damage,
                    new Attacker(Controller.Parent.GetType(), Controller.Parent.Transform, Controller.GetType(),
                        Controller.Model.Type,
                        DamageType.Direct));
            }
        }
    }
}

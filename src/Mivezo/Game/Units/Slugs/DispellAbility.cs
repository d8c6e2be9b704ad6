/*
 * Clears negative status effects from a unit when the slug's positive effect reaches it. It takes
 * the UnitController on the given transform, and only when both it and its Model exist, it calls
 * Finish(true) on any damage-over-time, stun, slow, ammo-fear, knock-back or blind effect
 * component on that object.
 */
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    public class DispellAbility : SlugAbility
    {
        protected override void OnUsePositiveEffect(Transform unitTransform)
        {
            base.OnUsePositiveEffect(unitTransform);

            var effectController = unitTransform.GetComponent<UnitController>();
            // Each effect is looked up on its own, so whichever ones are present are finished and
            // missing ones are skipped.
            if (effectController != null && effectController.Model != null)
            {
                var dotEffect = effectController.GetComponent<DamageOverTimeEffect>();
                if (dotEffect != null)
                    dotEffect.Finish(true);

                var stunEffect = effectController.GetComponent<StunEffect>();
                if (stunEffect != null)
                    stunEffect.Finish(true);

                var slowSpeedEffect = effectController.GetComponent<SlowSpeedEffect>();
                if (slowSpeedEffect != null)
                    slowSpeedEffect.Finish(true);

                var ammoFearEffect = effectController.GetComponent<AmmoFearEffect>();
                if (ammoFearEffect != null)
                    ammoFearEffect.Finish(true);

                var knockBackEffect = effectController.GetComponent<KnockBackEffect>();
                if (knockBackEffect != null)
                    knockBackEffect.Finish(true);

                // Only these six effect types are finished; any other components on the unit stay
                // as they are.
                var blindEffect = effectController.GetComponent<BlindEffect>();
                if (blindEffect != null)
                    blindEffect.Finish(true);
            }
        }
    }
}

/*
 * When the negative effect lands on a humanoid, each of its ghoul slugs is turned back into its
 * normal slug type at the same level. The swap is made both in the controller's AvailableSlugs
 * list and in the model's Slugs collection, with one commit and notification per converted slug.
 * Targets without a HumanoidController get only the base effect.
 */
using System.Linq;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    public class GhoulToSlugAbility : SlugAbility
    {
        protected override void OnUseNegativeEffect(Transform unitTransform)
        {
            base.OnUseNegativeEffect(unitTransform);
            UnitController unitController = unitTransform.GetComponent<UnitController>();
            if (unitController != null)
            {
                HumanoidController humanoidController = unitController as HumanoidController;
                if (humanoidController != null)
                {
                    Humanoid humanoid = humanoidController.Model as Humanoid;
                    // ToList takes a snapshot, because the loop below removes and adds entries in
                    // humanoid.Slugs while it iterates.
                    var targetSlugs = humanoid.Slugs.Values.Where(slug => slug.IsGhoul).ToList();
                    for (int i = 0; i < targetSlugs.Count; i++)
                    {
                        // Every matching entry in AvailableSlugs is replaced, so a ghoul type
                        // listed twice is converted in both places.
                        for (int j = 0; j < humanoidController.AvailableSlugs.Count; j++)
                        {
                            if (humanoidController.AvailableSlugs[j] == targetSlugs[i].GhoulType)
                            {
                                humanoidController.AvailableSlugs[j] = targetSlugs[i].SlugType;
                            }
                        }
                        humanoid.Slugs.Remove(targetSlugs[i].GhoulType);
                        humanoid.Slugs.Add(targetSlugs[i].SlugType, new Slug(targetSlugs[i].SlugType, targetSlugs[i].Level));
                        humanoid.CommitAndNotify();
                    }
                }
            }
        }
    }
}

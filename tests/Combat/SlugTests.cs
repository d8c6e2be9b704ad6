/*
 * Fires single slugs from a Pronto follower at Raider enemies and checks what each slug ability
 * does on a hit. The abilities covered are direct damage, a delayed detonation and its radius,
 * area damage that spares allies, a tornado that shields its unit and hurts those in its area, and
 * ghoul slugs turned back into their kind. CombatScene.Slug builds a slug with the given
 * abilities, and CombatScene.Fire sends it from the shooter at a target. After stepping frames,
 * each test reports the contact itself with CombatScene.Touch.
 */
using System.Collections.Generic;
using CytaVan.Core.Command;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Triggers;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally.Assistant;
using Mivezo.Game.Units.Slugs;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SlugTests
{
    /// <summary>
    /// Builds a slug carrying a DetonateAbility whose damage, delay and hitting area pass through
    /// CombatScene.PerLevel, with every entry of _maxTargets set to 1.
    /// </summary>
    private static SlugController DetonateSlug(Vector3 position, float damage, float delay, float area)
    {
        return CombatScene.Slug(position, go =>
        {
            DetonateAbility detonate = go.AddComponent<DetonateAbility>();
            Scene.Set(detonate, "_maxTargets", new List<int> { 1, 1, 1, 1, 1 });
            Scene.Set(detonate, "_damage", CombatScene.PerLevel(damage));
            Scene.Set(detonate, "_delay", CombatScene.PerLevel(delay));
            Scene.Set(detonate, "_hittingArea", CombatScene.PerLevel(area));
        });
    }

    private static void FlyUntilNear(SlugController slug, Transform target)
    {
        // Steps at most 50 frames until the slug is within 0.5 units of the target, then fails the
        // test if it is still farther.
        for (int i = 0; i < 50 && (slug.transform.position - target.position).magnitude > 0.5f; i++)
        {
            Scene.Frames(1);
        }
        Assert.True((slug.transform.position - target.position).magnitude <= 0.5f);
    }

    [Fact]
    public void FiredSlug_ReachesTheEnemy_HurtsIt_AndItsDetonationGoesOffAfterItsDelay_WithinItsRadius()
    {
        Scene.Start();
        FollowerController shooter = CombatScene.Ally<FollowerController>("Pronto", Vector3.zero, AllyType.Pronto);
        Raider enemy = CombatScene.Enemy("Raider", new Vector3(0f, 0f, 10f));
        // Near stands 1.5 units from the hit enemy, inside the 2-unit hitting area; Far stands 6
        // units away, outside it.
        Raider near = CombatScene.Enemy("Near", new Vector3(1.5f, 0f, 10f));
        Raider far = CombatScene.Enemy("Far", new Vector3(6f, 0f, 10f));
        // The slug starts 1 unit up and carries 30 damage after a 1 s delay over a 2-unit area.
        SlugController slug = DetonateSlug(new Vector3(0f, 1f, 0f), 30f, 1f, 2f);
        CombatScene.Fire(slug, shooter, enemy.transform, SlugType.Infurnus);

        FlyUntilNear(slug, enemy.transform);
        CombatScene.Touch(slug, enemy);
        Scene.Frames(1);

        // The Infurnus slug's damage at its first level, and the detonation ticking on the enemy.
        Assert.Equal(90f, enemy.Model.Health);
        Assert.NotNull(enemy.GetComponent<DetonateEffect>());
        // The slug's object is destroyed on the hit, and Unity's equality makes a destroyed object
        // compare equal to null.
        Assert.True(slug == null);
        Assert.Equal(100f, near.Model.Health);

        // Eleven frames pass the 1 s delay. The detonation's 30 takes the enemy from 90 to 60 and
        // Near from 100 to 70, while Far and the shooter are untouched and the effect is then
        // removed.
        Scene.Frames(11);
        Assert.Equal(60f, enemy.Model.Health);
        Assert.Equal(70f, near.Model.Health);
        Assert.Equal(100f, far.Model.Health);
        Assert.Equal(shooter.Model.MaxHealth, shooter.Model.Health);
        Assert.Null(enemy.GetComponent<DetonateEffect>());
    }

    [Fact]
    public void Detonation_IsCalledOff_WhenItsUnitDiesFirst()
    {
        Scene.Start();
        FollowerController shooter = CombatScene.Ally<FollowerController>("Pronto", Vector3.zero, AllyType.Pronto);
        // The enemy is made with 15f. The slug starts 0.2 units short of it, and the contact is
        // reported after one frame instead of being flown.
        Raider enemy = CombatScene.Enemy("Raider", new Vector3(0f, 0f, 3f), 15f);
        Raider near = CombatScene.Enemy("Near", new Vector3(1f, 0f, 3f));
        SlugController slug = DetonateSlug(new Vector3(0f, 0f, 2.8f), 30f, 1f, 2f);
        CombatScene.Fire(slug, shooter, enemy.transform, SlugType.Infurnus);
        Scene.Frames(1);
        CombatScene.Touch(slug, enemy);
        // The slug's hit and these extra 10 kill the enemy well before the 1 s delay ends; Near
        // staying at 100, 1 unit away inside the 2-unit area, shows the detonation never went off.
        enemy.OnDamage(10f);
        Scene.Frames(15);

        Assert.True(enemy.Model.IsDead());
        Assert.Equal(100f, near.Model.Health);
    }

    [Fact]
    public void AreaDamage_HitsTheShootersEnemiesWithinTheSlugsArea_NotItsAlliesNorThoseFarther()
    {
        Scene.Start();
        // The shooter stands behind the enemy, and Kord, its ally, stands 1 unit from the hit, as
        // close as Near, so only the side decides whom the area hurts.
        FollowerController shooter = CombatScene.Ally<FollowerController>("Pronto", new Vector3(0f, 0f, -2f), AllyType.Pronto);
        Raider enemy = CombatScene.Enemy("Raider", Vector3.zero);
        Raider near = CombatScene.Enemy("Near", new Vector3(1f, 0f, 0f));
        Raider far = CombatScene.Enemy("Far", new Vector3(3f, 0f, 0f));
        FollowerController friend = CombatScene.Ally<FollowerController>("Kord", new Vector3(0f, 0f, 1f), AllyType.Kord);
        float friendHealth = friend.Model.Health;
        SlugController slug = CombatScene.Slug(Vector3.zero, go =>
        {
            AreaDamageAbility area = go.AddComponent<AreaDamageAbility>();
            Scene.Set(area, "_damage", CombatScene.PerLevel(20f));
        });
        CombatScene.Fire(slug, shooter, enemy.transform, SlugType.Infurnus);
        Scene.Frames(1);
        CombatScene.Touch(slug, enemy);

        // The direct hit (10) and the area's 20 on the enemy hit; the area's 20 on the one beside it.
        Assert.Equal(70f, enemy.Model.Health);
        Assert.Equal(80f, near.Model.Health);
        Assert.Equal(100f, far.Model.Health);
        Assert.Equal(friendHealth, friend.Model.Health);
    }

    [Fact]
    public void Tornado_ShieldsItsUnitFromNegativeAbilities_HurtsEnemiesInItsArea_AndEndsAfterItsTime()
    {
        Scene.Start();
        FollowerController shooter = CombatScene.Ally<FollowerController>("Pronto", Vector3.zero, AllyType.Pronto);
        Raider enemy = CombatScene.Enemy("Raider", new Vector3(0f, 0f, 3f));
        Raider intruder = CombatScene.Enemy("Intruder", new Vector3(0f, 0f, 6f));
        Scene.Frames(1);
        // The tornado effect is put on the enemy directly and at once marks its model as shielded
        // from negative abilities.
        MonoCommand.ExecuteOn<TornadoEffect>(enemy.gameObject, enemy, 2f, 1.5f, 10f, null);
        Assert.True(enemy.Model.AntiNegativeAbilities);

        SlugController slug = DetonateSlug(new Vector3(0f, 0f, 2.8f), 30f, 0.5f, 2f);
        CombatScene.Fire(slug, shooter, enemy.transform, SlugType.Infurnus);
        Scene.Frames(1);
        CombatScene.Touch(slug, enemy);
        Assert.Equal(90f, enemy.Model.Health);
        // The hit still deals its direct 10, but the shield keeps the DetonateEffect from being
        // added.
        Assert.Null(enemy.GetComponent<DetonateEffect>());

        // The tornado's area hurts the other side while it is inside, and no more once it has left.
        Trigger dotArea = enemy.transform.Find("DotArea").GetComponent<Trigger>();
        // The DotArea child made by the tornado is given the shooter, the tornado unit's foe, as
        // if it had walked in.
        CombatScene.Touch(dotArea, shooter);
        Scene.Frames(6);
        float hurt = shooter.Model.MaxHealth - shooter.Model.Health;
        Assert.True(hurt > 0f);
        // The exit is sent as the engine's trigger message, and the damage taken so far must then
        // stay the same over six more frames.
        dotArea.gameObject.SendMessage("OnTriggerExit", shooter.GetComponent<Collider>());
        Scene.Frames(6);
        Assert.Equal(hurt, shooter.Model.MaxHealth - shooter.Model.Health);

        // After 10 more frames, 23 since the tornado began, the shield, the DotArea child and the
        // effect are all gone. The intruder was never put in the area and is unhurt.
        Scene.Frames(10);
        Assert.False(enemy.Model.AntiNegativeAbilities);
        Assert.Null(enemy.transform.Find("DotArea"));
        Assert.Null(enemy.GetComponent<TornadoEffect>());
        Assert.Equal(100f, intruder.Model.Health);
    }

    [Fact]
    public void GhoulToSlug_TurnsTheHitHumanoidsGhoulSlugsBackIntoTheirKind_KeepingTheirLevel()
    {
        Scene.Start();
        FollowerController shooter = CombatScene.Ally<FollowerController>("Pronto", Vector3.zero, AllyType.Pronto);
        Raider enemy = CombatScene.Enemy("Raider", new Vector3(0f, 0f, 3f));
        Humanoid model = (Humanoid)enemy.Model;
        // The enemy holds a ThresherGhoul at level 2 and an Infurnus at level 1, and both are
        // listed as available, the ghoul first.
        model.AddSlug(new Slug(SlugType.ThresherGhoul, 2));
        model.AddSlug(new Slug(SlugType.Infurnus, 1));
        enemy.AvailableSlugs.Add(SlugType.ThresherGhoul);
        enemy.AvailableSlugs.Add(SlugType.Infurnus);
        SlugController slug = CombatScene.Slug(new Vector3(0f, 0f, 2.8f), go => go.AddComponent<GhoulToSlugAbility>());
        CombatScene.Fire(slug, shooter, enemy.transform, SlugType.Infurnus);
        Scene.Frames(1);
        CombatScene.Touch(slug, enemy);

        // The ghoul entry is removed and a Thresher takes over its level 2; in the available list
        // the Thresher takes the ghoul's place, ahead of the Infurnus.
        Assert.False(model.Slugs.ContainsKey(SlugType.ThresherGhoul));
        Assert.Equal(2, model.GetSlug(SlugType.Thresher).Level);
        Assert.Equal(new[] { SlugType.Thresher, SlugType.Infurnus }, enemy.AvailableSlugs.ToArray());
    }
}

/*
 * Checks exploding and arena objects: what sets them off, which units in range get blinded or
 * burned, and how long those effects last. Each object is built with CombatScene.Unit on the
 * neutral layer, with its fields set before it is switched on.
 */
using Mivezo.Configuration;
using Mivezo.Game;
using Mivezo.Game.Environment;
using Mivezo.Game.Units.Ally.Assistant;
using Mivezo.Game.Units.Slugs;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class EnvironmentTests
{
    [Fact]
    public void ExplodingObject_BlindsAndSilencesTheUnitsInItsRange_UntilTheEffectsTimeEnds()
    {
        Scene.Start();
        ExplosionEnvironmentController barrel = CombatScene.Unit<ExplosionEnvironmentController>("Barrel", Vector3.zero, "NeutralLayer", b =>
        {
            Scene.Set(b, "_health", 2f);
            // Only units on these layers within the range of 3 are reached. The Kord ally at 6 and
            // the enemy at 10 stay outside it.
            Scene.Set(b, "_layers", new[] { "AllyLayer", "EnemyLayer" });
            Scene.Set(b, "_range", 3f);
            BlindInterectiveEnvironment blind = b.gameObject.AddComponent<BlindInterectiveEnvironment>();
            Scene.Set(blind, "_effectTimes", 1f);
            Scene.Set(blind, "_effectDeceys", 0.5f);
        });
        FollowerController near = CombatScene.Ally<FollowerController>("Pronto", new Vector3(2f, 0f, 0f), AllyType.Pronto);
        FollowerController far = CombatScene.Ally<FollowerController>("Kord", new Vector3(6f, 0f, 0f), AllyType.Kord);
        Raider enemy = CombatScene.Enemy("Raider", new Vector3(0f, 0f, 10f));
        near.AttackTarget = enemy.transform;
        float social = near.SocialRadius;
        Scene.Frames(1);

        // This takes one of its 2 health, which is not yet enough to explode.
        barrel.OnDamage(1f);
        Assert.Null(near.GetComponent<BlindEffect>());

        Attacker attacker = new Attacker(typeof(Raider), enemy.transform, typeof(SlugController), SlugType.Infurnus, DamageType.Direct);
        // The second hit empties its health and sets it off. It also rewrites the attacker's
        // weapon type to the exploding object's type.
        barrel.OnDamage(1f, attacker);
        Assert.NotNull(near.GetComponent<BlindEffect>());
        Assert.Null(near.AttackTarget);
        // The blind also drops the unit's target and halves its social radius.
        Assert.Equal(social * 0.5f, near.SocialRadius);
        Assert.Null(far.GetComponent<BlindEffect>());
        Assert.Equal(typeof(ExplosionEnvironmentController), attacker.weaponType);

        // Once exploded it does not explode again.
        barrel.OnDamage(1f, attacker);
        // After eleven more frames the 1-second blind has ended and the radius is back to its old
        // value.
        Scene.Frames(11);
        Assert.Null(near.GetComponent<BlindEffect>());
        Assert.Equal(social, near.SocialRadius);
    }

    [Fact]
    public void ExplodingObject_SetsTheUnitsInItsRangeOnFire_ForTheFiresTime()
    {
        Scene.Start();
        ExplosionEnvironmentController barrel = CombatScene.Unit<ExplosionEnvironmentController>("Barrel", Vector3.zero, "NeutralLayer", b =>
        {
            Scene.Set(b, "_layers", new[] { "AllyLayer" });
            Scene.Set(b, "_range", 3f);
            DamageOverTimeEffectInterectiveEnvironment fire = b.gameObject.AddComponent<DamageOverTimeEffectInterectiveEnvironment>();
            // At 10 damage a second, the ally 2 away loses about 10 within 12 frames and the fire
            // effect is gone by then, so it burns for about one second.
            fire._damagePerSeconds = 10f;
        });
        FollowerController ally = CombatScene.Ally<FollowerController>("Pronto", new Vector3(2f, 0f, 0f), AllyType.Pronto);
        Scene.Frames(1);

        // No health was set on this barrel, and a single hit of 1 is enough here to set it off.
        barrel.OnDamage(1f);
        Scene.Frames(12);
        Assert.InRange(ally.Model.MaxHealth - ally.Model.Health, 9.9f, 10.1f);
        Assert.Null(ally.GetComponent<DamageOverTimeEffect>());
    }

    [Fact]
    public void ArenaObjectOfASlugType_TakesOnlyThatSlugsHits_NoneWithoutAnAttacker()
    {
        Scene.Start();
        ArenaInteractiveEnvironmant crystal = CombatScene.Unit<ArenaInteractiveEnvironmant>("Crystal", Vector3.zero, "NeutralLayer", c =>
        {
            Scene.Set(c, "_health", 3f);
            Scene.Set(c, "_layers", new string[0]);
            c.slugTypeActive = SlugType.Geoshard;
        });
        Scene.Frames(1);

        // A hit with no attacker and one from an Infurnus slug both leave the crystal at 3. Only
        // Geoshard, its slugTypeActive, takes it down to 2.
        crystal.OnDamage(1f, null);
        crystal.OnDamage(1f, new Attacker(typeof(Raider), null, null, SlugType.Infurnus, DamageType.Direct));
        Assert.Equal(3f, crystal.Model.Health);
        crystal.OnDamage(1f, new Attacker(typeof(Raider), null, null, SlugType.Geoshard, DamageType.Direct));
        Assert.Equal(2f, crystal.Model.Health);
    }
}

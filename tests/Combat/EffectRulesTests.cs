/*
 * Checks the rules effects follow when they meet: slowdowns that replace each other, knock-back
 * chance and repeats, regeneration per second, area damage with invulnerability and falloff, and
 * an ability that spreads its damage among nearby units. Effects are applied through MonoCommand,
 * and their timing is checked by how many frames the scene is advanced.
 */
using CytaVan.Core.Command;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Game;
using Mivezo.Game.Units.Ally.Assistant;
using Mivezo.Game.Units.Slugs;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class EffectRulesTests
{
    [Fact]
    public void SlowEffects_DoNotMultiply_TheLastReplacesTheFirst_AndTheFirstToEndLiftsTheSlowdown()
    {
        Scene.Start();
        FollowerController ally = CombatScene.Ally<FollowerController>("Pronto", Vector3.zero, AllyType.Pronto);
        Scene.Frames(1);
        Unit model = ally.Model;
        float speed = model.CurrentSpeed;

        // A slow of 0.5 halves the speed. This one lasts 1, the next one 3.
        MonoCommand.ExecuteOn<SlowSpeedEffect>(ally.gameObject, model, 1f, 0.5f, null);
        Assert.Equal(speed * 0.5f, model.CurrentSpeed, 3);
        MonoCommand.ExecuteOn<SlowSpeedEffect>(ally.gameObject, model, 3f, 0.2f, null);
        // The result is 0.8, not 0.5 × 0.8 = 0.4: the new slow replaces the old one instead of
        // multiplying it.
        Assert.Equal(speed * 0.8f, model.CurrentSpeed, 3);

        Scene.Frames(12);
        Assert.Single(ally.GetComponents<SlowSpeedEffect>());
        // The 1-second slow has ended and taken the whole slowdown with it, although the 3-second
        // one is still attached.
        Assert.Equal(speed, model.CurrentSpeed, 3);
        Scene.Frames(20);
        Assert.Empty(ally.GetComponents<SlowSpeedEffect>());
    }

    [Fact]
    public void KnockBack_DownsTheUnitForItsTime_OnlyWithinItsChance()
    {
        Scene.Start();
        FollowerController ally = CombatScene.Ally<FollowerController>("Pronto", Vector3.zero, AllyType.Pronto);
        Scene.Frames(1);

        // A chance of 0 leaves the unit standing. A chance of 1 downs it and switches off its
        // controller and its path finder.
        MonoCommand.ExecuteOn<KnockBackEffect>(ally.gameObject, ally, 1f, 0f, null);
        Assert.False(ally.IsFallDown);

        MonoCommand.ExecuteOn<KnockBackEffect>(ally.gameObject, ally, 1f, 1f, null);
        Assert.True(ally.IsFallDown);
        Assert.False(ally.enabled);
        Assert.False(ally.PathFinder.enabled);
        // A second knock-back while he is down leaves him down for the first one's time.
        Scene.Frames(2);
        MonoCommand.ExecuteOn<KnockBackEffect>(ally.gameObject, ally, 1f, 1f, null);
        Scene.Frames(2);
        Assert.True(ally.IsFallDown);
        // Eleven frames after the first knock-back he is up again, so the second one did not
        // extend his time.
        Scene.Frames(7);
        Assert.False(ally.IsFallDown);
        Assert.True(ally.enabled);
    }

    [Fact]
    public void Regeneration_HealsItsRateEachSecond()
    {
        Scene.Start();
        FollowerController ally = CombatScene.Ally<FollowerController>("Pronto", Vector3.zero, AllyType.Pronto);
        Scene.Frames(1);
        ally.Model.Health = ally.Model.MaxHealth - 50f;
        float before = ally.Model.Health;

        MonoCommand.ExecuteOn<RegenerationEffect>(ally.gameObject, ally.Model, 5f, 3f, null);
        Scene.Frames(10);
        // The rate is 3 a second. The range of 2.5 to 3.5 expects about one second's healing after
        // ten frames.
        Assert.InRange(ally.Model.Health - before, 2.5f, 3.5f);
    }

    [Fact]
    public void AreaDamage_SparesTheInvulnerable_AndFallsOffWithDistanceWhenAttenuated()
    {
        Scene.Start();
        Raider centre = CombatScene.Enemy("Centre", Vector3.zero);
        Raider edge = CombatScene.Enemy("Edge", new Vector3(3f, 0f, 0f));
        Raider guarded = CombatScene.Enemy("Guarded", new Vector3(0f, 0f, 1f));
        Scene.Frames(1);
        guarded.Model.Invulnerability = true;
        int[] layers = { CombatScene.Layer("EnemyLayer") };

        // With 4 as the radius and 40 as the damage, the centre enemy takes the full 40. The edge
        // one, 3 away, takes 40 × (1 − 3/4) = 10 and ends at 90. The guarded one, 1 away, takes
        // nothing.
        MonoCommand.Execute<AreaDamageCommand>(new object[] { Vector3.zero, 4f, 40f, layers, null, null, true });

        Assert.Equal(60f, centre.Model.Health);
        Assert.Equal(90f, edge.Model.Health);
        Assert.Equal(100f, guarded.Model.Health);
    }

    [Fact]
    public void RandomTargetDamage_HitsOneOfTheUnitsReachedAtEachInterval_ForItsTime()
    {
        Scene.Start();
        FollowerController shooter = CombatScene.Ally<FollowerController>("Pronto", Vector3.zero, AllyType.Pronto);
        Raider enemy = CombatScene.Enemy("Raider", new Vector3(0f, 0f, 3f));
        Raider beside = CombatScene.Enemy("Beside", new Vector3(0.8f, 0f, 3f));
        Raider away = CombatScene.Enemy("Away", new Vector3(5f, 0f, 3f));
        SlugController slug = CombatScene.Slug(new Vector3(0f, 0f, 2.8f), go =>
        {
            RandomTargetDamageAbility random = go.AddComponent<RandomTargetDamageAbility>();
            Scene.Set(random, "_effectTimes", CombatScene.PerLevel(1f));
            Scene.Set(random, "_damages", CombatScene.PerLevel(5f));
            Scene.Set(random, "_damageIntervals", CombatScene.PerLevel(0.25f));
        });
        CombatScene.Fire(slug, shooter, enemy.transform, SlugType.Infurnus);
        Scene.Frames(1);
        CombatScene.Touch(slug, enemy);
        float afterHit = enemy.Model.Health;

        // Hits at the first frame after the touch and at each interval after, within its second.
        Scene.Frames(15);
        // Each hit may land on either of the two enemies near the touch, so their losses are
        // added: three hits of 5 make 15. The enemy 5 to the side is out of reach.
        float dealt = (afterHit - enemy.Model.Health) + (100f - beside.Model.Health);
        Assert.Equal(15f, dealt);
        Assert.Equal(100f, away.Model.Health);
    }
}

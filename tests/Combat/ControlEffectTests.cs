/*
 * Checks stun and dispel effects, put on a unit's object through MonoCommand.ExecuteOn. Walker
 * gives each test a Pronto ally already heading for a point 30 ahead on z, so any stop or resume
 * shows in its z position and current speed.
 */
using CytaVan.Core.Command;
using Mivezo.Configuration;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally.Assistant;
using Mivezo.Game.Units.Slugs;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ControlEffectTests
{
    private static FollowerController Walker()
    {
        FollowerController unit = CombatScene.Ally<FollowerController>("Pronto", Vector3.zero, AllyType.Pronto);
        unit.MoveTarget.position = new Vector3(0f, 0f, 30f);
        return unit;
    }

    [Fact]
    public void Stun_StopsAWalkingUnitUntilItEnds_ThenItGoesOn()
    {
        Scene.Start();
        FollowerController unit = Walker();
        Scene.Frames(3);
        float speed = unit.Model.CurrentSpeed;
        float z = unit.transform.position.z;
        Assert.True(z > 0f);

        // A one-second stun. After 5 frames the unit is frozen; after 6 more the effect has
        // removed itself and the saved speed is back.
        MonoCommand.ExecuteOn<StunEffect>(unit.gameObject, unit, 1f, null);
        Scene.Frames(5);
        // Compared to 3 decimal places, so the unit must not move at all while stunned.
        Assert.Equal(z, unit.transform.position.z, 3);
        Assert.Equal(0f, unit.Model.CurrentSpeed);
        Assert.False(unit.StateMachine.enabled);

        Scene.Frames(6);
        Assert.Null(unit.GetComponent<StunEffect>());
        Assert.Equal(speed, unit.Model.CurrentSpeed);
        Scene.Frames(3);
        Assert.True(unit.transform.position.z > z + 0.5f);
    }

    [Fact]
    public void Stun_PassesByAUnitThatIsDown()
    {
        Scene.Start();
        FollowerController unit = Walker();
        Scene.Frames(1);
        // The unit is knocked down before the stun arrives. The stun then removes itself within a
        // frame and leaves the path finder switched on.
        unit.OnFallDown();
        MonoCommand.ExecuteOn<StunEffect>(unit.gameObject, unit, 1f, null);
        Scene.Frames(1);
        Assert.Null(unit.GetComponent<StunEffect>());
        Assert.True(unit.PathFinder.enabled);
    }

    [Fact]
    public void Dispel_EndsTheHarmfulEffectsOfAnAllyItHits_KeepsItsGoodOnes_AndLeavesAnEnemysAlone()
    {
        Scene.Start();
        FollowerController ally = Walker();
        Raider enemy = CombatScene.Enemy("Raider", new Vector3(5f, 0f, 0f));
        enemy.gameObject.AddComponent<UnitPathFinder>();
        Scene.Frames(1);
        float speed = ally.Model.CurrentSpeed;
        // Two harmful effects (a stun and a 0.5 slow) and one good one (regeneration) go on the
        // ally, and a stun goes on the enemy. All last 5 seconds, so none ends by itself during
        // the test.
        MonoCommand.ExecuteOn<StunEffect>(ally.gameObject, ally, 5f, null);
        MonoCommand.ExecuteOn<SlowSpeedEffect>(ally.gameObject, ally.Model, 5f, 0.5f, null);
        MonoCommand.ExecuteOn<RegenerationEffect>(ally.gameObject, ally.Model, 5f, 1f, null);
        MonoCommand.ExecuteOn<StunEffect>(enemy.gameObject, enemy, 5f, null);
        SlugController slug = CombatScene.Slug(Vector3.zero, go => go.AddComponent<DispellAbility>());
        Scene.Frames(1);

        DispellAbility dispel = slug.GetComponent<DispellAbility>();
        dispel.UseAbility(ally.transform);
        // The same dispel hits both units. Only the ally's harmful effects are to go.
        dispel.UseAbility(enemy.transform);
        Scene.Frames(1);

        Assert.Null(ally.GetComponent<StunEffect>());
        Assert.Null(ally.GetComponent<SlowSpeedEffect>());
        Assert.NotNull(ally.GetComponent<RegenerationEffect>());
        Assert.Equal(speed, ally.Model.CurrentSpeed);
        Assert.True(ally.StateMachine.enabled);
        Assert.NotNull(enemy.GetComponent<StunEffect>());
    }
}

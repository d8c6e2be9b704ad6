/*
 * Drives an assistant ally through following, fighting and returning, and checks how a badly hurt
 * assistant is sent off and restored. Both tests build the scene through CombatScene, advance it
 * with Scene.Frames and then read positions, targets and health dates. The assistant takes its
 * leader and its target from the tagged player unit, never from the test.
 */
using System;
using CytaVan.Core;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally.Assistant;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class AllyTests
{
    /// <summary>
    /// The leader the assistant follows is the unit carrying LEADER_TAG. Its kind is set to Kord
    /// inside the setup, before the object is switched on.
    /// </summary>
    private static FollowerController Player(Vector3 position)
    {
        return CombatScene.Unit<FollowerController>("Eli", position, "AllyLayer", p =>
        {
            p.gameObject.tag = AssistantController.LEADER_TAG;
            Scene.Set(p, "_type", AllyType.Kord);
        });
    }

    [Fact]
    public void Assistant_RunsAfterThePlayer_ThenShootsThePlayersTarget_AndComesBackWhenItIsDead()
    {
        Scene.Start();
        FollowerController player = Player(Vector3.zero);
        AssistantController assistant = CombatScene.Ally<AssistantController>("Pronto", new Vector3(0f, 0f, -8f), AllyType.Pronto);
        Scene.Frames(20);
        float toPlayer = (player.transform.position - assistant.transform.position).magnitude;
        // Starting 8 behind, the assistant must have closed in yet stopped short: no nearer than
        // 2.5 and no farther than its follow distance plus 0.5.
        Assert.InRange(toPlayer, 2.5f, assistant.FollowDistance + 0.5f);

        Raider enemy = CombatScene.Enemy("Raider", new Vector3(0f, 0f, 20f), 20f);
        // Only the player is given the target, so the assistant has to pick it up by itself within
        // the next 25 frames.
        player.AttackTarget = enemy.transform;
        Scene.Frames(25);
        Assert.Equal(enemy.transform, assistant.AttackTarget);
        Assert.True(enemy.Model.Health < 20f);
        Assert.Equal(assistant.transform, enemy.DamageSystem.UnitLastDamage);
        Assert.True((enemy.transform.position - assistant.transform.position).magnitude <= 15f);

        Scene.Frames(30);
        Assert.True(enemy.Model.IsDead());
        Scene.Frames(30);
        Assert.Null(assistant.AttackTarget);
        Assert.InRange((player.transform.position - assistant.transform.position).magnitude, 0f, assistant.FollowDistance + 0.5f);
    }

    [Fact]
    public void AssistantObserver_SendsABadlyHurtAssistantToHospital_AndHealsItWhenTheAppComesBack()
    {
        Scene.Start();
        MonoSingleton<AppController>.Instance.Load();
        Player(Vector3.zero);
        AssistantController assistant = CombatScene.Ally<AssistantController>("Pronto", new Vector3(0f, 0f, -2f), AllyType.Pronto);
        Scene.Frames(1);
        var health = MonoSingleton<GameConfiguration>.Instance.RestoreHealthConfigurationManager.GetHealthConfiguration(AllyType.Pronto);

        // A light wound leaves the assistant fit to fight.
        assistant.OnDamage(assistant.Model.MaxHealth * 0.5f);
        Assert.Equal(new DateTime(), health.TimeWhenObjectIsRestored);

        assistant.OnDamage(assistant.Model.MaxHealth * 0.4f);
        // The second wound of 40% brings the total to 90% of max health. That pushes the restore
        // time more than twenty minutes ahead.
        Assert.True(health.TimeWhenObjectIsRestored > DateTime.UtcNow.AddMinutes(20));

        // The pause message with false means the app has resumed. Sending it to the observer's
        // object clears the restore time back to its default.
        assistant.Observer.gameObject.SendMessage("OnApplicationPause", false);
        Assert.Equal(new DateTime(), health.TimeWhenObjectIsRestored);
    }
}

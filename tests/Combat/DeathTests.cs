/*
 * Checks what the killing hit does to an enemy, an animal and an ally: health stops at zero,
 * MissionStatisticsController counts the kill, the health bar is removed, and the dying unit drops
 * its target and stops. Each test deals damage straight through OnDamage, then reads the models
 * and the events.
 */
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.Configuration;
using Mivezo.Game;
using Mivezo.Game.Mission;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally.Assistant;
using Mivezo.Game.Units.Animals;
using Mivezo.Game.Units.Slugs;
using Mivezo.UI.Game;
using UnityEngine;
using Xunit;

// An animal kind as the animals' scripts declare one.
public class Boar : AnimalController
{
}

[Collection("Engine")]
public class DeathTests
{
    [Fact]
    public void Enemy_DiesOnTheHitThatTakesItsLastHealth_AndItsKillIsCountedOnce()
    {
        Scene.Start();
        // With 30 health, the first 20 leaves 10 and the second takes it to 0 and kills. The third
        // hit, from the enemy itself, lands on a dead unit.
        Raider enemy = CombatScene.Enemy("Raider", Vector3.zero, 30f);
        FollowerController ally = CombatScene.Ally<FollowerController>("Pronto", new Vector3(0f, 0f, -5f), AllyType.Pronto);
        MissionStatisticsController statistics = MonoSingleton<MissionStatisticsController>.Instance;
        int kills = 0;
        Attacker killer = null;
        statistics.OnEnemyKilledEvent += (attacker, unit) => { kills++; killer = attacker; };
        Attacker shot = new Attacker(ally.GetType(), ally.transform, typeof(SlugController), SlugType.Infurnus, DamageType.Direct);

        enemy.OnDamage(20f, shot);
        Assert.Equal(0, kills);
        enemy.OnDamage(20f, shot);
        // That hit must neither count a second kill nor replace the ally as the last unit to deal
        // damage.
        enemy.OnDamage(20f, new Attacker(typeof(Raider), enemy.transform, null, SlugType.None, DamageType.Direct));

        Assert.True(enemy.Model.IsDead());
        Assert.Equal(0f, enemy.Model.Health);
        Assert.Equal(1, kills);
        Assert.Same(shot, killer);
        Assert.Equal(1, statistics.Model.KilledEnemyCount);
        Assert.Equal(ally.transform, enemy.DamageSystem.UnitLastDamage);
    }

    [Fact]
    public void Animal_KilledByAHit_LosesItsBar_AndItsKillIsCounted()
    {
        Scene.Start();
        new GameObject("Game").AddComponent<GameController>();
        Resources.Load<GameObject>("Prefabs/UI/LineProgressBar").AddComponent<ProgressBarController>();
        Boar boar = CombatScene.Unit<Boar>("Boar", Vector3.zero, "EnemyLayer", b =>
        {
            b.gameObject.AddComponent<UnitPathFinder>();
            Scene.Set(b, "_useDefaultConfig", false);
            Scene.Set(b, "_maxHealth", 40f);
            b.Drops.dropsItem = new AnimalController.dropsSetup.items[0];
        });
        Scene.Frames(1);
        ProgressBarController bar = boar.GetComponentInChildren<ProgressBarController>(true);

        boar.OnDamage(10f);
        // Losing 10 of 40 health leaves 30 / 40 = 0.75 on the bar.
        Assert.Equal(0.75f, bar.Progress);
        boar.OnDamage(30f);

        Assert.True(boar.Model.IsDead());
        Assert.Equal(1, MonoSingleton<MissionStatisticsController>.Instance.Model.KilledEnemyCount);
        // One frame after the killing hit, the bar is no longer among the boar's children, even
        // among inactive ones.
        Scene.Frames(1);
        Assert.Null(boar.GetComponentInChildren<ProgressBarController>(true));
    }

    [Fact]
    public void Ally_DiesOnce_LeavingItsTargetAndStoppingWhereItIs()
    {
        Scene.Start();
        FollowerController ally = CombatScene.Ally<FollowerController>("Pronto", Vector3.zero, AllyType.Pronto);
        Raider enemy = CombatScene.Enemy("Raider", new Vector3(0f, 0f, 5f));
        Scene.Frames(1);
        ally.AttackTarget = enemy.transform;
        int told = 0;
        // Counts damage events. Of the two hits below, only the first may raise one.
        ally.OnDamageRecievedEvent += (damage, attacker) => told++;

        // A single hit past max health kills outright. The 5 damage after it lands on a dead ally.
        ally.OnDamage(ally.Model.MaxHealth + 10f);
        ally.OnDamage(5f);

        Assert.True(ally.Model.IsDead());
        Assert.Equal(1, told);
        Assert.Null(ally.AttackTarget);
        Assert.False(ally.PathFinder.canMove);
        Assert.True(ally.Animator.GetBool("Dead"));
    }
}

/*
 * Drives enemy units through whole behaviours in a live scene. Each test builds a fresh scene with
 * EnemyScene.Start, places an enemy and sometimes a hero, and fakes sight with EnemyScene.See and
 * Lose. It then advances time with Scene.Frames and checks the state-machine state, target,
 * position, shots or behaviour-tree data. The re-pick test reaches 10.1 s after 101 frames, so
 * each frame is 0.1 s, and every timing below follows from the frame counts.
 */
using BehaviorDesigner.Runtime;
using CytaVan.Core;
using CytaVan.Core.Command;
using Mivezo.Game.Mission;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Enemy;
using Mivezo.Game.Units.Slugs;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class EnemyJobTests
{
    [Fact]
    public void Lock_PatrolsUntilItSeesThePlayer_ClosesToItsRangeAndShoots_ThenGoesWhereHeWasLastSeen()
    {
        EnemyScene.Start();
        // The setup callback runs on the new enemy, and Scene.Set writes its private fields by
        // name: here a two-point patrol and a zero _moveToWarPointChance.
        LockController enemy = EnemyScene.Enemy<LockController>(Vector3.zero, e =>
        {
            Scene.Set(e, "_patrolPath", EnemyScene.PatrolPath(new Vector3(0f, 0f, 6f), new Vector3(6f, 0f, 6f)));
            Scene.Set(e, "_moveToWarPointChance", 0f);
        });
        // One second in, it is walking the patrol and is between 1.5 and 2.5 units along z toward
        // the first point at z = 6.
        Scene.Frames(10);
        Assert.IsType<PatrolState>(enemy.StateMachine.CurrentState);
        Assert.InRange(enemy.transform.position.z, 1.5f, 2.5f);

        Hero eli = EnemyScene.Hero(new Vector3(0f, 0f, 30f));
        // Seeing a hero 30 units away makes it the target at once, but after one frame nothing has
        // been fired from that distance.
        EnemyScene.See(enemy, eli);
        Scene.Frames(1);
        Assert.Same(eli.transform, enemy.AttackTarget);
        Assert.IsType<ChaseState>(enemy.StateMachine.CurrentState);
        Assert.Empty(EnemyScene.ShotsOf(enemy));

        // Four more seconds: it has closed from 30 to between 13 and 15 units, and every shot so
        // far aims at the hero with an EnemySlugStrategy.
        Scene.Frames(40);
        float distance = EnemyScene.Ground(enemy.transform.position, eli.transform.position);
        Assert.InRange(distance, 13f, 15f);
        Assert.NotEmpty(EnemyScene.ShotsOf(enemy));
        Assert.All(EnemyScene.ShotsOf(enemy), shot =>
        {
            Assert.Same(eli.transform, shot.Target);
            Assert.IsType<EnemySlugStrategy>(shot.Strategy);
        });

        // The hero is moved before Lose so that (10, 0, 35) becomes the spot remembered; the
        // target is dropped at once and the enemy switches to MoveState.
        Vector3 lastSeen = new Vector3(10f, 0f, 35f);
        eli.transform.position = lastSeen;
        EnemyScene.Lose(enemy, eli);
        Assert.Null(enemy.AttackTarget);
        Assert.IsType<MoveState>(enemy.StateMachine.CurrentState);

        // Once there, it goes back to its patrol.
        for (int frame = 0; frame < 80 && enemy.StateMachine.CurrentState is MoveState; frame++)
        {
            // Capped at 80 frames (8 s), so an enemy stuck in MoveState fails the asserts below
            // instead of looping forever.
            Scene.Frames(1);
        }
        Assert.IsType<PatrolState>(enemy.StateMachine.CurrentState);
        Assert.True(EnemyScene.Ground(enemy.transform.position, lastSeen) <= 1f);
    }

    [Fact]
    public void Lock_HoldingATarget_RepicksTheNearestOnlyOnceEvery3Seconds()
    {
        EnemyScene.Start();
        LockController enemy = EnemyScene.Enemy<LockController>(Vector3.zero);
        Scene.Frames(100);
        Hero far = EnemyScene.Hero(new Vector3(0f, 0f, 12f));
        EnemyScene.See(enemy, far);
        Scene.Frames(1);
        Assert.Same(far.transform, enemy.AttackTarget);

        // The re-pick times step on by 3 s from 0: they catch up (3, 6, 9, 12) in the frames after the
        // target is taken at 10.1 s, and the first re-pick after that is at 12 s, not 13.1 s.
        Scene.Frames(5);
        Hero near = EnemyScene.Hero(new Vector3(0f, 0f, 4f));
        EnemyScene.See(enemy, near);
        // Traced: the near hero appears at 10.6 s. Nine frames reach 11.5 s, still before the 12 s
        // re-pick, so the far hero stays. Seven more frames reach 12.2 s, past it, and the nearer
        // hero is taken.
        Scene.Frames(9);
        Assert.Same(far.transform, enemy.AttackTarget);
        Scene.Frames(7);
        Assert.Same(near.transform, enemy.AttackTarget);
        Assert.IsType<ChaseState>(enemy.StateMachine.CurrentState);
    }

    [Fact]
    public void Lock_Killed_DiesWhereItStands_AndIsGoneAfterAFifthOfASecond()
    {
        EnemyScene.Start();
        LockController enemy = EnemyScene.Enemy<LockController>(Vector3.zero);
        Hero eli = EnemyScene.Hero(new Vector3(0f, 0f, 8f));
        Scene.Frames(1);
        EnemyScene.See(enemy, eli);
        Scene.Frames(1);

        // A second lethal hit on a dead enemy must add no second kill and no second
        // DestroyUnitCommand, which the count of 1 and Single check.
        enemy.OnDamage(1000f);
        enemy.OnDamage(1000f);
        Assert.IsType<DeathState>(enemy.StateMachine.CurrentState);
        Assert.Null(enemy.AttackTarget);
        Assert.Equal(1, MonoSingleton<MissionStatisticsController>.Instance.Model.KilledEnemyCount);
        Assert.Single(enemy.GetComponents<DestroyUnitCommand>());

        // UnityEngine.Object overloads == so that a destroyed unit compares equal to null. The
        // unit is still there 0.1 s after death and gone by 0.3 s, which brackets the fifth of a
        // second.
        Scene.Frames(1);
        Assert.True(enemy != null);
        Scene.Frames(2);
        Assert.True(enemy == null);
    }

    [Fact]
    public void Trooper_Killed_IsMarkedDead_AndIsGoneAfterAFifthOfASecond()
    {
        EnemyScene.Start();
        // The trooper is given just an IsAliveState task, and one frame lets its tree run before
        // the lethal hit.
        Trooper trooper = EnemyScene.Trooper(Vector3.zero, new BehaviourTreeTest.IsAliveState());
        Scene.Frames(1);

        trooper.OnDamage(1000f);
        Scene.Frames(1);
        // One frame after the hit, the behaviour data has IsALive false; removal then follows the
        // same 0.1 s / 0.3 s bracket as the Lock.
        Assert.False(EnemyScene.Data(trooper).Me.UnitSettings.IsALive);
        Scene.Frames(1);
        Assert.True(trooper != null);
        Scene.Frames(2);
        Assert.True(trooper == null);
    }

    [Fact]
    public void Trooper_RangedWithThePlayerClose_StepsBackFacingHim()
    {
        EnemyScene.Start();
        Trooper trooper = EnemyScene.Trooper(Vector3.zero, new IsTargetClearlyVisible(), new StepBackPoint(), new StepBack());
        Hero eli = EnemyScene.Hero(new Vector3(0f, 0f, 3f));
        Scene.Frames(1);
        EnemyScene.See(trooper, eli);

        // Two seconds later it has backed past z = -1.5 with yaw 0, so it still faces the hero on
        // +z, moving Backward with EnemyInSight set.
        Scene.Frames(20);
        Assert.True(trooper.transform.position.z < -1.5f);
        Assert.Equal(0f, trooper.transform.eulerAngles.y, 1);
        Assert.Equal(UnitController.UnitMovementType.Backward, trooper.PathFinder.MovementType);
        Assert.True(trooper.Animator.GetBool("EnemyInSight"));
    }

    [Fact]
    public void Trooper_Frightened_RunsAwayFromThePlayer_UntilTheFearEnds()
    {
        EnemyScene.Start();
        Trooper trooper = EnemyScene.Trooper(Vector3.zero, new FearPoint(), new RunAway());
        BehaviorTree tree = trooper.GetComponent<BehaviorTree>();
        // The tree stays off while sight and the fear effect are set up, so its tasks first run
        // with both already in place.
        tree.enabled = false;
        Hero eli = EnemyScene.Hero(new Vector3(0f, 0f, 4f));
        Scene.Frames(1);
        EnemyScene.See(trooper, eli);
        // The 2f matches the checks: the trooper is still fleeing at 1.5 s, and by 2.5 s the fear
        // is over and Speed is back to 0.
        MonoCommand.ExecuteOn<FearEffect>(trooper.gameObject, trooper, 2f);
        tree.enabled = true;

        Scene.Frames(15);
        Assert.True(EnemyScene.Ground(trooper.transform.position, eli.transform.position) > 8f);
        // While in fear, the pathfinder speed is the model's RunSpeed plus 1.5.
        Assert.Equal(trooper.Model.RunSpeed + 1.5f, trooper.PathFinder.speed);
        Assert.True(trooper.Animator.GetFloat("Speed") > 0f);
        Assert.False(trooper.Animator.GetBool("EnemyInSight"));

        Scene.Frames(10);
        Assert.False(EnemyScene.Data(trooper).Me.Effects.InFear);
        Assert.Equal(0f, trooper.Animator.GetFloat("Speed"));
    }

    [Fact]
    public void Trooper_LosesThePlayer_RunsToWhereHeWasLastSeen()
    {
        EnemyScene.Start();
        Trooper trooper = EnemyScene.Trooper(Vector3.zero, new LastKnownPoint(), new MoveToLastKnownPos());
        BehaviorTree tree = trooper.GetComponent<BehaviorTree>();
        tree.enabled = false;
        Hero eli = EnemyScene.Hero(new Vector3(0f, 0f, 6f));
        Scene.Frames(1);
        EnemyScene.See(trooper, eli);
        // The hero is placed at (4, 0, 8) before Lose, so that becomes the last known spot. He is
        // then sent to (40, 0, 40), so arriving at (4, 0, 8) shows the trooper heads for the
        // remembered point, not for the hero.
        eli.transform.position = new Vector3(4f, 0f, 8f);
        EnemyScene.Lose(trooper, eli);
        BehaviorDataHolder data = EnemyScene.Data(trooper);
        Assert.False(data.Enemy.Exist);
        Assert.True(data.Enemy.IsTargetLost);
        eli.transform.position = new Vector3(40f, 0f, 40f);
        tree.enabled = true;

        Scene.Frames(30);
        // After 3 s it stands within 0.51 of that spot, IsTargetLost is cleared and
        // DelayAfterLoseTarget is set.
        Assert.True(EnemyScene.Ground(trooper.transform.position, new Vector3(4f, 0f, 8f)) <= 0.51f);
        Assert.False(data.Enemy.IsTargetLost);
        Assert.True(data.Me.UnitSettings.DelayAfterLoseTarget);
    }
}

/*
 * Checks the enemy AI rules task by task and unit by unit. Tree tasks either run inside the
 * BehaviorTree that EnemyScene.Trooper adds, fed shared variables by name, or are built straight
 * on a unit's BehaviorDataHolder and driven by calling OnStart and OnUpdate by hand. Sight is
 * simulated with trigger messages through EnemyScene.See and Lose, and distances are measured flat
 * with EnemyScene.Ground. The same pattern checks state-machine enemies, cover choice, shot and
 * bite counting, and how the data holder switches targets.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using CytaVan.UI;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Animals;
using Mivezo.Game.Units.Enemy;
using Mivezo.Game.Units.Slugs;
using Mivezo.MetaGame;
using Mivezo.UI.Game;
using UnityEngine;
using Xunit;

// A biting animal on the new AI.
public class Gnasher : AnimalController
{
}

[Collection("Engine")]
public class EnemyRulesTests
{
    [Fact]
    public void MoveToLastKnownPos_FailsOnStunFearDeathOrALockedCutScene_AndSucceedsWhenAnEnemyAppears()
    {
        GameController game = EnemyScene.Start();
        Trooper trooper = EnemyScene.Trooper(Vector3.zero);
        Scene.Frames(1);
        BehaviorDataHolder data = EnemyScene.Data(trooper);
        // The move point is far off at z 20 and the target is marked lost, so the task keeps
        // running until one of the checked conditions ends it.
        data.Me.Movement.MovePoint.position = new Vector3(0f, 0f, 20f);
        data.Enemy.IsTargetLost = true;
        MoveToLastKnownPos task = new MoveToLastKnownPos { dataHolder = data };
        task.OnStart();
        Assert.Equal(TaskStatus.Running, task.OnUpdate());

        // Each blocking condition is set alone and undone before the next, so each Failure traces
        // to one cause: stun, fear, death, then a cut scene.
        data.Stun();
        Assert.Equal(TaskStatus.Failure, task.OnUpdate());
        // A stun also clears the lost-target flag and sets DelayAfterLoseTarget.
        Assert.False(data.Enemy.IsTargetLost);
        Assert.True(data.Me.UnitSettings.DelayAfterLoseTarget);
        data.UnStun();
        data.Me.Effects.InFear = true;
        Assert.Equal(TaskStatus.Failure, task.OnUpdate());
        data.Me.Effects.InFear = false;
        data.Me.UnitSettings.IsALive = false;
        Assert.Equal(TaskStatus.Failure, task.OnUpdate());
        data.Me.UnitSettings.IsALive = true;
        // A playing cut scene makes the task fail, and CutSceneUnlock lets this unit run again
        // while the cut scene is still on.
        game.PlayCutScene(true);
        Assert.Equal(TaskStatus.Failure, task.OnUpdate());
        data.Me.UnitSettings.CutSceneUnlock = true;
        Assert.Equal(TaskStatus.Running, task.OnUpdate());

        // Seeing any enemy ends the search with Success.
        EnemyScene.See(trooper, EnemyScene.Hero(new Vector3(5f, 0f, 5f)));
        Assert.Equal(TaskStatus.Success, task.OnUpdate());
    }

    [Fact]
    public void MoveToPoint_WalksToAPatrolPointAtThePatrolSpeed_AndEndsThere()
    {
        EnemyScene.Start();
        PatrolPathHolder path = new GameObject("Patrol").AddComponent<PatrolPathHolder>();
        // The path has a single patrol point at (3, 0, 0). The three tasks pick it as the target
        // and then walk there.
        path.SetPath(EnemyScene.Points(new Vector3(3f, 0f, 0f)));
        Trooper trooper = EnemyScene.Trooper(Vector3.zero,
            new PatrolPoint(),
            new SelectPointToMove { targetType = SelectPointToMove.SelectMoveTargetType.PatrolPoint },
            new MoveToPoint { moveType = MoveToPoint.MoveType.Walk });
        BehaviorTree tree = trooper.GetComponent<BehaviorTree>();
        // The tasks read these variables by name, and the custom patrol speed 1.25 is what the
        // path finder must end up running at.
        tree.SetVariable("unitController", (UnitControllerVar)trooper);
        tree.SetVariable("canMove", new SharedBool { Value = true });
        tree.SetVariable("isAlive", new SharedBool { Value = true });
        tree.SetVariable("useCustomPatrolSpeed", new SharedBool { Value = true });
        tree.SetVariable("customPatrolSpeed", new SharedFloat { Value = 1.25f });
        tree.SetVariable("targetReachedDistance", new SharedFloat { Value = 0.26f });
        tree.SetVariable("moveTargetType", new MoveTargetTypeSharedVariable());
        tree.SetVariable("movingInProgress", new SharedBool());
        BehaviorDataHolder data = EnemyScene.Data(trooper);
        data.Me.MovementSettings.PatrolPath = path;
        // The tree's point to move is the data holder's own move point, so a point written there
        // by the selecting task is the one MoveToPoint follows.
        tree.SetVariable("pointToMove", new SharedTransform { Value = data.Me.Movement.MovePoint });

        Scene.Frames(5);
        Assert.Equal(1.25f, trooper.PathFinder.speed);
        Assert.Equal(SelectPointToMove.SelectMoveTargetType.PatrolPoint, ((MoveTargetTypeSharedVariable)tree.GetVariable("moveTargetType")).Value);
        Assert.True(((SharedBool)tree.GetVariable("movingInProgress")).Value);

        // After thirty frames in all, the trooper must be within 0.51 of the point, about twice
        // the 0.26 reach distance. The moving flag must be cleared and the animator's Speed must
        // be 0.
        Scene.Frames(25);
        Assert.True(EnemyScene.Ground(trooper.transform.position, new Vector3(3f, 0f, 0f)) <= 0.51f);
        Assert.False(((SharedBool)tree.GetVariable("movingInProgress")).Value);
        Assert.Equal(0f, trooper.Animator.GetFloat("Speed"));
    }

    [Fact]
    public void PointTasks_PlaceTheMovePointByTheirRules_AndTheClearShotTestPassesMeleeUnits()
    {
        EnemyScene.Start();
        PatrolPathHolder path = new GameObject("Patrol").AddComponent<PatrolPathHolder>();
        path.SetPath(EnemyScene.Points(new Vector3(5f, 0f, 0f), new Vector3(-5f, 0f, 0f)));
        Trooper trooper = EnemyScene.Trooper(Vector3.zero);
        Scene.Frames(1);
        BehaviorDataHolder data = EnemyScene.Data(trooper);
        data.Me.MovementSettings.PatrolPath = path;
        Transform point = data.Me.Movement.MovePoint;

        // With no enemy: no clear shot, and both the patrol and the step back take the next patrol point, in turn.
        Assert.Equal(TaskStatus.Failure, new IsTargetClearlyVisible { dataHolder = data }.OnUpdate());
        // The patrol point also sets the move speed to the model's walk speed.
        new PatrolPoint { dataHolder = data }.OnStart();
        Assert.Equal(new Vector3(5f, 0f, 0f), point.position);
        Assert.Equal(trooper.Model.WalkSpeed, data.Me.Movement.Speed);
        new StepBackPoint { dataHolder = data }.OnStart();
        Assert.Equal(new Vector3(-5f, 0f, 0f), point.position);

        Hero eli = EnemyScene.Hero(new Vector3(0f, 0f, 10f));
        EnemyScene.See(trooper, eli);
        // With the hero seen at z 10, the clear-shot check succeeds, and it still succeeds once
        // the unit is made melee.
        Assert.Equal(TaskStatus.Success, new IsTargetClearlyVisible { dataHolder = data }.OnUpdate());
        data.Me.AttackSettings.IsRangeAttacker = false;
        Assert.Equal(TaskStatus.Success, new IsTargetClearlyVisible { dataHolder = data }.OnUpdate());

        // Two units back along its own facing, whatever the enemy's side.
        trooper.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        // Turned 90 degrees about y, the trooper faces +x, so two back puts the point at x -2, z 0
        // although the hero lies along +z. This step back moves at run speed.
        new StepBackPoint { dataHolder = data }.OnStart();
        Assert.Equal(-2f, point.position.x, 2);
        Assert.Equal(0f, point.position.z, 2);
        Assert.Equal(trooper.Model.RunSpeed, data.Me.Movement.Speed);

        // 40 to 60 percent of the blaster's range from the enemy, on the unit's side, fixed in the world
        // unless the movement is advanced.
        new RangeAttackPoint { dataHolder = data }.OnStart();
        // A blaster range of 15 gives 6 to 9 from the hero at z 10, and z below 10 keeps the point
        // on the trooper's side. The attack distance squared becomes 15 squared plus 0.1, or
        // 225.1.
        Assert.InRange(Vector3.Distance(point.position, eli.transform.position), 5.99f, 9.01f);
        Assert.True(point.position.z < 10f);
        Assert.Null(point.parent);
        Assert.Equal(15f * 15f + 0.1f, data.Me.Attack.AttackDistanceSQR, 3);
        // With advanced movement, the point is parented to the hero and so follows him.
        data.Me.MovementSettings.AdvancedMovement = true;
        new RangeAttackPoint { dataHolder = data }.OnStart();
        Assert.Same(eli.transform, point.parent);

        // The hero is moved before he is lost, so the last known point must be the new spot,
        // detached from him again, with the reach distance reset to 0.26.
        eli.transform.position = new Vector3(3f, 0f, 3f);
        EnemyScene.Lose(trooper, eli);
        new LastKnownPoint { dataHolder = data }.OnStart();
        Assert.Equal(new Vector3(3f, 0f, 3f), point.position);
        Assert.Null(point.parent);
        Assert.Equal(0.26f, data.Me.MovementSettings.TargetReachedDistance);
    }

    [Fact]
    public void MoveToPoint_WithATargetFoundButNoEnemyRoot_ReachesItsPointAndStops()
    {
        EnemyScene.Start();
        Transform point = new GameObject("Point").transform;
        point.position = new Vector3(2f, 0f, 0f);
        // The target-found flag is set but no attack target is given. The run must still reach (2,
        // 0, 0) within 0.6 in thirty frames and clear the moving flag.
        Trooper trooper = EnemyScene.Trooper(Vector3.zero, new MoveToPoint { moveType = MoveToPoint.MoveType.Run });
        BehaviorTree tree = trooper.GetComponent<BehaviorTree>();
        tree.SetVariable("unitController", (UnitControllerVar)trooper);
        tree.SetVariable("canMove", new SharedBool { Value = true });
        tree.SetVariable("isAlive", new SharedBool { Value = true });
        tree.SetVariable("isTargetFinded", new SharedBool { Value = true });
        tree.SetVariable("targetReachedDistance", new SharedFloat { Value = 0.26f });
        tree.SetVariable("moveTargetType", new MoveTargetTypeSharedVariable());
        SharedBool moving = new SharedBool();
        tree.SetVariable("movingInProgress", moving);
        tree.SetVariable("pointToMove", new SharedTransform { Value = point });

        Scene.Frames(30);
        Assert.True(EnemyScene.Ground(trooper.transform.position, point.position) <= 0.6f);
        Assert.False(moving.Value);
    }

    [Fact]
    public void StepBack_WithTheEnemyInViewFromItsStart_StepsBack_AndRetreatWithNoEnemyOrPatrolStaysPut()
    {
        EnemyScene.Start();
        Trooper trooper = EnemyScene.Trooper(Vector3.zero);
        Hero eli = EnemyScene.Hero(new Vector3(0f, 0f, 3f));
        Scene.Frames(1);
        BehaviorDataHolder data = EnemyScene.Data(trooper);
        // The hero at z 3 is seen before the step-back point is picked, so StepBack starts with an
        // enemy in view and keeps the path finder free to move.
        EnemyScene.See(trooper, eli);
        new StepBackPoint { dataHolder = data }.OnStart();
        StepBack step = new StepBack { dataHolder = data };
        step.OnStart();
        Assert.Equal(TaskStatus.Running, step.OnUpdate());
        Assert.True(trooper.PathFinder.canMove);

        // Cover near, but no enemy to hide from and no patrol path to fall back on.
        EnemyScene.Lose(trooper, eli);
        // The cover's hide spot at (3, 0, -1) is close by, yet with no enemy and no patrol path
        // RetreatPoint leaves the move point within 0.6 of where the trooper stands.
        EnemyScene.Cover(new Vector3(3f, 0f, 0f), new Vector3(3f, 0f, -1f));
        new RetreatPoint { dataHolder = data }.OnStart();
        Assert.True(EnemyScene.Ground(data.Me.Movement.MovePoint.position, trooper.transform.position) < 0.6f);
    }

    [Fact]
    public void TreeChase_RunsToAPointBesideTheTargetAt35PercentOfTheBlastersRange_AndStopsWhenTheUnitDies()
    {
        EnemyScene.Start();
        Hero eli = EnemyScene.Hero(new Vector3(0f, 0f, 20f));
        Trooper trooper = EnemyScene.Trooper(Vector3.zero, new BehaviourTreeTest.ChaseState());
        BehaviorTree tree = trooper.GetComponent<BehaviorTree>();
        SharedBool isAlive = new SharedBool { Value = true };
        tree.SetVariable("attackTarget", new SharedTransform { Value = eli.transform });
        tree.SetVariable("attackTargetController", (UnitControllerVar)eli);
        tree.SetVariable("unitController", (UnitControllerVar)trooper);
        tree.SetVariable("isAlive", isAlive);
        tree.SetVariable("isTargetFinded", new SharedBool { Value = true });

        // Two frames in, the path finder follows the move point, which is parented to the hero, at
        // run speed.
        Scene.Frames(2);
        Assert.Equal("~movePoint", trooper.PathFinder.target.name);
        Assert.Same(eli.transform, trooper.PathFinder.target.parent);
        Assert.Equal(trooper.Model.RunSpeed, trooper.PathFinder.speed);
        Scene.Frames(50);
        // 35 percent of a 15 range is 5.25, so the trooper must settle between 4.85 and 5.55 from
        // the hero.
        Assert.InRange(EnemyScene.Ground(trooper.transform.position, eli.transform.position), 0.35f * 15f - 0.4f, 0.35f * 15f + 0.3f);

        // The tree holds this same shared variable, so switching it off reaches the chase on the
        // next frame and stops the path finder.
        isAlive.Value = false;
        Scene.Frames(1);
        Assert.False(trooper.PathFinder.canMove);
    }

    [Fact]
    public void RangeAttack_FiresAFlopperFirst_AndASpecialSlugOnlyAfterMoreFloppersThanItsIntensity()
    {
        EnemyScene.Start();
        // Only Thresher is prepared here, because EnemyScene.Start already readied Flopper.
        GameObject thresher = Resources.Load<GameObject>("Prefabs/Game/Slugs/Thresher");
        thresher.AddComponent<SphereCollider>();
        thresher.AddComponent<SlugController>();
        thresher.SetActive(true);
        Trooper trooper = EnemyScene.Trooper(Vector3.zero, t =>
        {
            Scene.Set(t, "_availableSlugs", new List<SlugType> { SlugType.Thresher });
            Scene.Set(t, "_intensitySpecialSlug", 1);
        });
        Hero eli = EnemyScene.Hero(new Vector3(0f, 0f, 6f));
        Scene.Frames(1);
        EnemyScene.See(trooper, eli);
        BehaviorDataHolder data = EnemyScene.Data(trooper);
        // An attack distance squared of 100 means a reach of 10, so the hero at z 6 is inside it.
        // The trooper is put on EnemyLayer so that each shot's layer can be checked against
        // EnemySlugLayer.
        data.Me.Attack.AttackDistanceSQR = 100f;
        trooper.gameObject.layer = LayerMask.NameToLayer("EnemyLayer");

        RangeAttack task = new RangeAttack { dataHolder = data };
        task.OnAwake();
        List<SlugType> fired = new List<SlugType>();
        // Each pass fires once and reads the newest of the trooper's live slugs. With intensity 1,
        // Thresher comes only after two Floppers, and the count then starts over with a Flopper.
        for (int shot = 0; shot < 4; shot++)
        {
            task.OnStart();
            Assert.Equal(TaskStatus.Success, task.OnUpdate());
            List<SlugController> shots = EnemyScene.ShotsOf(trooper);
            fired.Add(shots[shots.Count - 1].Model.Type);
            Assert.Equal(LayerMask.NameToLayer("EnemySlugLayer"), shots[shots.Count - 1].gameObject.layer);
        }
        Assert.Equal(new[] { SlugType.Flopper, SlugType.Flopper, SlugType.Thresher, SlugType.Flopper }, fired);

        // With CanShoot off, the next attempt fails.
        data.Me.AttackSettings.CanShoot = false;
        task.OnStart();
        Assert.Equal(TaskStatus.Failure, task.OnUpdate());
    }

    [Fact]
    public void MeleeAttack_HurtsOnlyWhenTheBiteLands_AndOnlyWithinReach()
    {
        EnemyScene.Start();
        Resources.Load<GameObject>("Prefabs/UI/LineProgressBar").AddComponent<ProgressBarController>();
        Gnasher gnasher = CombatScene.Unit<Gnasher>("Gnasher", Vector3.zero, "EnemyLayer", g =>
        {
            g.gameObject.AddComponent<UnitPathFinder>();
            g.gameObject.AddComponent<Animator>();
            g.gameObject.AddComponent<MecanimDelegate>();
            // The gnasher skips its default config and gets a reach of 2, an empty drops list, a
            // view of the allies' layer and its own behaviour data.
            Scene.Set(g, "_useDefaultConfig", false);
            Scene.Set(g, "_attackDistance", 2f);
            g.Drops.dropsItem = new AnimalController.dropsSetup.items[0];
            ViewAreaTriggerOf(g);
            g.gameObject.AddComponent<BehaviorDataHolder>();
        });
        Hero eli = EnemyScene.Hero(new Vector3(0f, 0f, 1.5f));
        int bites = 0;
        // Each damage the hero receives counts as one bite.
        eli.OnDamageRecievedEvent += (damage, attacker) => bites++;
        Scene.Frames(1);
        EnemyScene.See(gnasher, eli);
        BehaviorDataHolder data = EnemyScene.Data(gnasher);
        // An attack distance squared of 4 matches the reach of 2, and the hero at 1.5 is inside
        // it.
        data.Me.Attack.AttackDistanceSQR = 4f;

        MeleeAttack task = new MeleeAttack { dataHolder = data };
        task.OnAwake();
        task.OnStart();
        // Starting the attack deals no damage. The task keeps running until the animation's
        // OnAttack lands the bite, and only then succeeds.
        Assert.Equal(TaskStatus.Running, task.OnUpdate());
        Assert.Equal(0, bites);

        gnasher.GetComponent<MecanimDelegate>().OnAttack();
        Assert.Equal(1, bites);
        Assert.Equal(TaskStatus.Success, task.OnUpdate());

        // Out of reach when the bite lands: 2.1 is past 2 squared plus 0.1.
        eli.transform.position = new Vector3(0f, 0f, 2.1f);
        // This time OnAttack fires as before, but no bite is counted and the task reports Failure.
        task.OnStart();
        task.OnUpdate();
        gnasher.GetComponent<MecanimDelegate>().OnAttack();
        Assert.Equal(1, bites);
        Assert.Equal(TaskStatus.Failure, task.OnUpdate());
    }

    [Fact]
    public void Lock_WithCoverNear_RunsBehindIt_HidesForItsTime_ThenLeansOutToShoot()
    {
        EnemyScene.Start();
        // The cover at (3, 0, 0) has one hide spot at (3, 0, -1), and the lock's hide time is 1.
        EnemyScene.Cover(new Vector3(3f, 0f, 0f), new Vector3(3f, 0f, -1f));
        LockController enemy = EnemyScene.Enemy<LockController>(Vector3.zero, e => Scene.Set(e, "_hideTime", 1f));
        Hero eli = EnemyScene.Hero(new Vector3(0f, 0f, 10f));
        Scene.Frames(1);
        EnemyScene.See(enemy, eli);
        // After ten frames the lock must be at the hide spot with Hide on and no shot fired. Ten
        // more frames bring exactly one shot while it stays in HideState with Hide still on.
        Scene.Frames(10);
        Assert.IsType<HideState>(enemy.StateMachine.CurrentState);
        Assert.True(EnemyScene.Ground(enemy.transform.position, new Vector3(3f, 0f, -1f)) <= 0.5f);
        Assert.True(enemy.Animator.GetBool("Hide"));
        Assert.Empty(EnemyScene.ShotsOf(enemy));

        Scene.Frames(10);
        Assert.Single(EnemyScene.ShotsOf(enemy));
        Assert.IsType<HideState>(enemy.StateMachine.CurrentState);
        Assert.True(enemy.Animator.GetBool("Hide"));
    }

    [Fact]
    public void ScrapHeap_WalksItsMovePathFirst_ThenPatrols()
    {
        EnemyScene.Start();
        MovePath movePath = new GameObject("MovePath").AddComponent<MovePath>();
        // The move path runs to (0, 0, 4) then (4, 0, 4), and the patrol path lies at (-5, 0, 0).
        Scene.Set(movePath, "_points", EnemyScene.Points(new Vector3(0f, 0f, 4f), new Vector3(4f, 0f, 4f)));
        ScrapHeapController enemy = EnemyScene.Enemy<ScrapHeapController>(Vector3.zero, e =>
        {
            Scene.Set(e, "_movePath", movePath);
            Scene.Set(e, "_patrolPath", EnemyScene.PatrolPath(new Vector3(-5f, 0f, 0f)));
        });
        Scene.Frames(1);
        Assert.IsType<MovePathState>(enemy.StateMachine.CurrentState);
        Assert.Equal(0, enemy.MovePathIndex);

        // Up to forty frames are allowed to finish the move path. The index then ends at 2, one
        // past the last point, with the unit within 1.5 of (4, 0, 4).
        for (int frame = 0; frame < 40 && enemy.StateMachine.CurrentState is MovePathState; frame++)
        {
            Scene.Frames(1);
        }
        Assert.IsType<PatrolState>(enemy.StateMachine.CurrentState);
        Assert.Equal(2, enemy.MovePathIndex);
        Assert.True(EnemyScene.Ground(enemy.transform.position, new Vector3(4f, 0f, 4f)) <= 1.5f);
        // Forty more frames of patrol must carry it toward (-5, 0, 0), past x 0.
        Scene.Frames(40);
        Assert.True(enemy.transform.position.x < 0f);
    }

    [Fact]
    public void CoverSystem_ChoosesTheNearestCoverThatIsNearerToTheUnitThanToTheEnemy_AndNotWithin3OfIt()
    {
        EnemyScene.Start();
        Transform unit = new GameObject("Unit").transform;
        Transform enemy = new GameObject("Enemy").transform;
        enemy.position = new Vector3(0f, 0f, 4f);
        CoverNode besideEnemy = EnemyScene.Cover(new Vector3(1.2f, 0f, 1.8f));
        CoverNode aside = EnemyScene.Cover(new Vector3(-2.5f, 0f, 1.5f));
        EnemyScene.Cover(new Vector3(0f, 0f, 3f));
        CoverSystem system = new GameObject("Covers").AddComponent<CoverSystem>();

        // With the enemy at (0, 0, 4), the cover at (1.2, 0, 1.8) is 2.16 from the unit but only
        // 2.51 from the enemy, which is within 3. The cover at (0, 0, 3) is 3 from the unit and 1
        // from the enemy. The cover at (-2.5, 0, 1.5) is 2.92 from the unit and 3.54 from the
        // enemy, so it alone qualifies.
        Assert.Same(aside, system.GetOptimalNode(unit, enemy, 20f));
        // With no enemy, the nearest cover wins: (1.2, 0, 1.8) at 2.16.
        Assert.Same(besideEnemy, system.GetOptimalNode(unit, null, 20f));
        // A limit of 2.5 rules out the one qualifying cover at 2.92, leaving none.
        Assert.Null(system.GetOptimalNode(unit, enemy, 2.5f));
        // An inactive cover is not chosen, so none qualifies.
        aside.gameObject.SetActive(false);
        Assert.Null(system.GetOptimalNode(unit, enemy, 20f));
    }

    [Fact]
    public void DataHolder_WhenItsEnemyLeavesTheView_KeepsWhereItWasSeen_AndTakesTheNearestOtherInView()
    {
        EnemyScene.Start();
        Trooper trooper = EnemyScene.Trooper(Vector3.zero);
        Hero first = EnemyScene.Hero(new Vector3(0f, 0f, 3f));
        Hero far = EnemyScene.Hero(new Vector3(0f, 0f, 9f));
        Hero near = EnemyScene.Hero(new Vector3(0f, 0f, 5f));
        Scene.Frames(1);
        BehaviorDataHolder data = EnemyScene.Data(trooper);
        // Seen in the order first, far, near, the holder keeps the first hero as its target.
        EnemyScene.See(trooper, first);
        EnemyScene.See(trooper, far);
        EnemyScene.See(trooper, near);
        Assert.Same(first, data.Enemy.Controller);
        Assert.Same(first.transform, data.Enemy.AttackTargetPoint);

        // Losing a hero that is not the current target changes nothing.
        EnemyScene.Lose(trooper, far);
        Assert.Same(first, data.Enemy.Controller);
        // The hero is moved before being lost, so (2, 0, 2) is recorded. With far already gone,
        // near is the only hero in view and becomes the target, so the target is not marked lost.
        first.transform.position = new Vector3(2f, 0f, 2f);
        EnemyScene.Lose(trooper, first);
        Assert.Same(near, data.Enemy.Controller);
        Assert.False(data.Enemy.IsTargetLost);
        Assert.Equal(new Vector3(2f, 0f, 2f), data.Enemy.LastKnownPos);

        // With nobody left in view, no enemy exists, the target is marked lost, and its last spot
        // (-1, 0, 7) is kept.
        near.transform.position = new Vector3(-1f, 0f, 7f);
        EnemyScene.Lose(trooper, near);
        Assert.False(data.Enemy.Exist);
        Assert.True(data.Enemy.IsTargetLost);
        Assert.Equal(new Vector3(-1f, 0f, 7f), data.Enemy.LastKnownPos);
    }

    /// <summary>
    /// Gives a unit not built through EnemyScene.Enemy the same kind of view trigger, aimed at the
    /// allies' layer.
    /// </summary>
    private static void ViewAreaTriggerOf(UnitController unit)
    {
        Mivezo.Game.Units.AreaTrigger.ViewAreaTrigger view = unit.gameObject.AddComponent<Mivezo.Game.Units.AreaTrigger.ViewAreaTrigger>();
        Scene.Set(view, "_targetLayers", new[] { "AllyLayer" });
    }
}

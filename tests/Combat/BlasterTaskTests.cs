using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally.Assistant;
using UnityEngine;
using Xunit;

// The step of a unit's tree that follows the one under test: it counts how often it is reached.
public class Reached : Action
{
    public int Count;

    public override TaskStatus OnUpdate()
    {
        Count++;
        return TaskStatus.Success;
    }
}

[Collection("Engine")]
public class BlasterTaskTests
{
    // A unit's tree as its prefab holds it: its data holder and its tasks, the one counting last.
    private static Reached Tree(GameObject unit, params Task[] tasks)
    {
        unit.AddComponent<BehaviorDataHolder>();
        BehaviorTree tree = unit.AddComponent<BehaviorTree>();
        foreach (Task task in tasks)
        {
            tree.AddTask(task);
        }
        Reached reached = new Reached();
        tree.AddTask(reached);
        return reached;
    }

    [Fact]
    public void BlasterReload_LetsTheShotThroughEachTimeTheBlasterIsReloaded_AndNotWhileTheUnitIsAfraid()
    {
        Scene.Start();
        Reached shots = null;
        Raider enemy = CombatScene.Unit<Raider>("Raider", Vector3.zero, "EnemyLayer", e =>
        {
            CombatScene.Raider(e);
            shots = Tree(e.gameObject, new BlasterReload());
        });

        // The default blaster's 0.5 s between shots and 0.02 s more: a shot every seventh frame.
        Scene.Frames(21);
        Assert.Equal(3, shots.Count);

        enemy.MyBehavior.Me.Effects.InFear = true;
        Scene.Frames(30);
        Assert.Equal(3, shots.Count);
    }

    [Fact]
    public void JamCheck_FindsAUnitStuckOnItsWay_AndAntiJamPointSendsItToAFreePointBeside()
    {
        Scene.Start();
        Reached unjammed = null;
        FollowerController ally = CombatScene.Unit<FollowerController>("Pronto", new Vector3(2f, 0f, 2f), "AllyLayer", a =>
        {
            Scene.Set(a, "_type", AllyType.Pronto);
            a.gameObject.AddComponent<UnitPathFinder>();
            unjammed = Tree(a.gameObject, new JamCheck(), new AntiJamPoint());
        });
        ally.MoveTarget.position = new Vector3(2f, 0f, 30f);
        ally.PathFinder.speed = 3f;
        Scene.Frames(20);
        Assert.Equal(0, unjammed.Count);

        // Blocked where it stands.
        ally.PathFinder.speed = 0f;
        Scene.Frames(8);
        Assert.Equal(1, unjammed.Count);
        BehaviorUnitData me = ally.MyBehavior.Me;
        Vector3 free = ally.transform.position + ally.transform.forward;
        Assert.True((me.Movement.MovePoint.position - free).magnitude < 0.01f);
        Assert.Equal(0.26f, me.MovementSettings.TargetReachedDistance);
        Assert.Equal(ally.Model.RunSpeed, me.Movement.Speed);
    }
}

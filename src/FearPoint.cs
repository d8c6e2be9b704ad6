/*
 * Sends the unit running to a point away from its enemy, or to a random point when there is no
 * enemy. OnAwake queues an asynchronous A* path search, and its callback stores the search's end
 * point in fearPoint. OnStart reads that point, snaps it to the nearest walkable node and writes
 * the shared movement state. The search may still be running when OnStart executes, so
 * GetFearPoint treats a zero fearPoint as "no result yet" and substitutes a point 30 units away
 * that it computes directly. OnUpdate succeeds at once.
 */
using CytaVan.Core;
using BehaviorDesigner.Runtime.Tasks;
using Pathfinding;
using Mivezo.Game.Units.Enemy;
using UnityEngine;

[TaskCategory("Mivezo/MovePoint")]
public class FearPoint : Conditional
{
    public BehaviorDataHolderSharedVariable dataHolder;
    /// <summary>
    /// Vector3.zero means no path result has arrived yet. A real end point exactly at the world
    /// origin is treated the same way.
    /// </summary>
    private Vector3 fearPoint = Vector3.zero;
    
    public override void OnAwake()
    {
        if (fearPoint == Vector3.zero)
        {
            CalculateFearPoint();
        }
    }

    public override void OnStart()
    {
        AstarPath astar = AstarData.active;
        Vector3 p = GetFearPoint();
        NNInfo node;
        // Only walkability is constrained and the distance limit is turned off, so even a distant
        // fallback point still resolves to some walkable node.
        NNConstraint nnc = new NNConstraint();
        nnc.constrainWalkability = true;
        nnc.walkable = true;
        nnc.constrainDistance = false;
        node = astar.GetNearest(p, nnc);
        dataHolder.Value.Me.Movement.MovePoint.position = (Vector3) node.node.position;
        dataHolder.Value.Me.Movement.MovePoint.parent = null;
        dataHolder.Value.Me.MovementSettings.TargetReachedDistance = GetDefaultTargetReachedDistance();
        dataHolder.Value.Me.Movement.Speed = dataHolder.Value.Me.Controller.Model.RunSpeed;
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }

    private void CalculateFearPoint()
    {
        // Without a controller transform there is no start position, so no search is queued and
        // fearPoint stays zero.
        if(dataHolder.Value.Me.Controller == null || dataHolder.Value.Me.Controller.Transform == null)
        {
            return;
        }
        if (dataHolder.Value.Enemy.Root != null)
        {
            // FleePath looks for an end point away from the enemy's position, and 10000 is passed
            // as its search length. spread and aimStrength get the same values in both branches.
            FleePath path = FleePath.Construct(dataHolder.Value.Me.Controller.Transform.position, dataHolder.Value.Enemy.Root.position, 10000, FearPointCalculated);
            path.spread = 2000;
            path.aimStrength = 0.5f;
            // Passing false means the path is not pushed to the front of the queue, and the result
            // arrives later through FearPointCalculated.
            AstarPath.StartPath(path, false);
            return;
        }
        else
        {
            RandomPath path = RandomPath.Construct(dataHolder.Value.Me.Controller.Transform.position, 10000, FearPointCalculated);
            path.spread = 2000;
            path.aimStrength = 0.5f;
            path.aim = Vector3.zero;
            AstarPath.StartPath(path, false);
        }        
    }
    
    private void FearPointCalculated(Path p)
    {
        // The cast covers both branches because FleePath derives from RandomPath in the A*
        // library.
        fearPoint = ((RandomPath)p).endPoint;
        Debug.Log(fearPoint);
    }

    private Vector3 GetFearPoint()
    {
        Vector3 target = fearPoint;
        // With an enemy, the fallback uses the direction from the enemy to the unit, placed 30
        // units from the unit. For example, an enemy at (0,0,0) and the unit at (5,0,0) give
        // (35,0,0).
        if (target == Vector3.zero && dataHolder.Value.Enemy.Exist)
        {
            Quaternion dirFromEnemy = Quaternion.LookRotation(dataHolder.Value.Me.Controller.transform.position - dataHolder.Value.Enemy.Root.position, Vector3.up);
            target = dataHolder.Value.Me.Controller.transform.position + (dirFromEnemy * Vector3.forward).normalized * 30;
        }
        else if (target == Vector3.zero)
        {
            // Without an enemy, the fallback turns the unit's rotation 180 degrees about up, so
            // the target lies 30 units straight behind the way it faces.
            Quaternion myRotationInverse = dataHolder.Value.Me.Controller.transform.rotation * Quaternion.AngleAxis(180, Vector3.up);
            target = dataHolder.Value.Me.Controller.transform.position + (myRotationInverse * Vector3.forward).normalized * 30;
        }        
        return target;
    }

    private Transform GetNullParent()
    {
        return null;
    }

    private float GetDefaultTargetReachedDistance()
    {
        return 0.26f;
    }
}

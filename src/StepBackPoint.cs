/*
 * Makes the unit back off two units opposite its facing when an enemy exists, or head to the next
 * patrol point otherwise. The point is snapped to the nearest node and the unit moves at run
 * speed. OnUpdate succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Pathfinding;
using UnityEngine;

[TaskCategory("Mivezo/MovePoint")]
public class StepBackPoint : Conditional 
{
	public BehaviorDataHolderSharedVariable dataHolder;

    public override void OnStart()
    {
        NNInfo node = AstarData.active.GetNearest(GetStepBackPoint(), NNConstraint.Default);
        dataHolder.Value.Me.Movement.MovePoint.position = (Vector3) node.node.position;
        dataHolder.Value.Me.Movement.MovePoint.parent = null;
        dataHolder.Value.Me.MovementSettings.TargetReachedDistance = GetDefaultTargetReachedDistance();
        dataHolder.Value.Me.Movement.Speed = dataHolder.Value.Me.Controller.Model.RunSpeed;
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }

    private Vector3 GetStepBackPoint()
    {
        if (!dataHolder.Value.Enemy.Exist)
        {
            // Without an enemy, a PatrolPath must be assigned.
            return GetPointFromPatrolPoint();
        }

        float stepBackDistance = 2;
        // The target is straight behind the root, so a unit at (0,0,0) facing +Z targets (0,0,-2).
        // Obstacles are not checked, and the nearest-node snap decides the final spot.
        return dataHolder.Value.Me.Root.position - dataHolder.Value.Me.Root.forward * stepBackDistance;
    }

    private Vector3 GetPointFromPatrolPoint()
    {
        return dataHolder.Value.Me.MovementSettings.PatrolPath.GetNextPathPoint().position;
    }

    private float GetDefaultTargetReachedDistance()
    {
        return 0.26f;
    }
}

/*
 * Moves the unit toward the next point of its patrol path, snapped to the nearest graph node. The
 * parent is cleared and the reach distance is set to 0.26. OnUpdate succeeds immediately.
 */
using BehaviorDesigner.Runtime.Tasks;
using Pathfinding;
using UnityEngine;

[TaskCategory("Mivezo/MovePoint")]
public class PatrolPoint : Conditional 
{
	public BehaviorDataHolderSharedVariable dataHolder;

    public override void OnStart()
    {
        NNInfo node = AstarData.active.GetNearest(GetPointFromPatrolPoint(), NNConstraint.Default);
        dataHolder.Value.Me.Movement.MovePoint.position = (Vector3) node.node.position;
        dataHolder.Value.Me.Movement.MovePoint.parent = null;
        dataHolder.Value.Me.MovementSettings.TargetReachedDistance = GetDefaultTargetReachedDistance();
        // Walk speed is the default. The custom patrol speed replaces it only when
        // UseCustomPatrolSpeed is set.
        dataHolder.Value.Me.Movement.Speed = dataHolder.Value.Me.MovementSettings.UseCustomPatrolSpeed ? 
	                                         dataHolder.Value.Me.MovementSettings.CustomPatrolSpeed : dataHolder.Value.Me.Controller.Model.WalkSpeed;
    }

    public override TaskStatus OnUpdate()
    {
	    return TaskStatus.Success;
    }

    private Vector3 GetPointFromPatrolPoint()
    {
        // PatrolPath has to be assigned here, and the path object decides which point counts as
        // the next one.
        return dataHolder.Value.Me.MovementSettings.PatrolPath.GetNextPathPoint().position;
    }

    private float GetDefaultTargetReachedDistance()
    {
        return 0.26f;
    }
}

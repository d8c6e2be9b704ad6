/*
 * Sends the unit at run speed to the node nearest the enemy's last known position, which OnStart
 * reads from the shared data holder. OnUpdate succeeds at once, leaving the actual move to
 * whatever consumes the movement state.
 */
using BehaviorDesigner.Runtime.Tasks;
using Pathfinding;
using UnityEngine;

[TaskCategory("Mivezo/MovePoint")]
public class LastKnownPoint : Conditional 
{
	public BehaviorDataHolderSharedVariable dataHolder;

    public override void OnStart()
    {
        NNInfo node = AstarData.active.GetNearest(LastKnownPos(), NNConstraint.Default);
        dataHolder.Value.Me.Movement.MovePoint.position = (Vector3) node.node.position;
        // The parent is cleared so the move point stays at the recorded position rather than
        // following a transform.
        dataHolder.Value.Me.Movement.MovePoint.parent = null;
        dataHolder.Value.Me.MovementSettings.TargetReachedDistance = GetDefaultTargetReachedDistance();        
        dataHolder.Value.Me.Movement.Speed = dataHolder.Value.Me.Controller.Model.RunSpeed;
    }

    public override TaskStatus OnUpdate()
    {
	    return TaskStatus.Success;
    }

    public Vector3 LastKnownPos()
    {
        return dataHolder.Value.Enemy.LastKnownPos;
    }

    private float GetDefaultTargetReachedDistance()
    {
        return 0.26f;
    }
}

/*
 * Chooses where a unit retreats to. It first asks the CoverSystem singleton for a cover node,
 * passing 20, then falls back to the patrol path, and as a last resort to the unit's own position.
 * OnStart snaps the result to a graph node and sets the run speed. OnUpdate succeeds immediately.
 */
using CytaVan.Core;
using BehaviorDesigner.Runtime.Tasks;
using Pathfinding;
using Mivezo.Game;
using Mivezo.Game.Units.Enemy;
using UnityEngine;

[TaskCategory("Mivezo/MovePoint")]
public class RetreatPoint : Conditional
{
    public BehaviorDataHolderSharedVariable dataHolder;

	public override void OnStart()
    {
        NNInfo node = AstarData.active.GetNearest(GetRetreatPoint(), NNConstraint.Default);
        dataHolder.Value.Me.Movement.MovePoint.position = (Vector3) node.node.position;
        dataHolder.Value.Me.Movement.MovePoint.parent = null;
        dataHolder.Value.Me.MovementSettings.TargetReachedDistance = GetDefaultTargetReachedDistance();
        dataHolder.Value.Me.Movement.Speed = dataHolder.Value.Me.Controller.Model.RunSpeed;
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }

    private Vector3 GetRetreatPoint()
    {
        Transform me = dataHolder.Value.Me.Controller.Transform;
        Transform enemy = dataHolder.Value.Enemy.Root;
        // The enemy transform may be null here. It is passed on unchanged, and it decides which
        // branch below is taken.
        CoverNode nodeTarget = MonoSingleton<CoverSystem>.Instance.GetOptimalNode(me, enemy, 20f);
        if (nodeTarget != null)
        {
            if (enemy != null)
            {
                // With an enemy, the target is the next path point that the cover node gives for
                // the unit's position, queried with 20, rather than the node's own position.
                return nodeTarget.GetNextPathPoint(me.position, 20f).position;
            }
            else if (dataHolder.Value.Me.MovementSettings.PatrolPath != null)
            {
                // Without an enemy, this branch ignores CanPatrol and only needs a PatrolPath.
                return GetPointFromPatrolPoint();
            }
        }

        // This is reached when no cover node was found, or when one was found with no enemy and no
        // patrol path.
        if (dataHolder.Value.Me.MovementSettings.CanPatrol && dataHolder.Value.Me.MovementSettings.PatrolPath != null)
        {
            return GetPointFromPatrolPoint();
        }
        else
        {
            Debug.LogWarning("Retreat failed");
            // Here the unit stays in place: the move point becomes the node nearest the unit.
            return dataHolder.Value.Me.Root.position;
        }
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

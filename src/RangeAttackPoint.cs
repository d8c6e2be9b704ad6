/*
 * Places a ranged attacker at a randomized standoff point around its enemy, or sends it along the
 * patrol path when there is no enemy. OnStart snaps that point to a graph node and, with
 * AdvancedMovement, parents the move point to the enemy. It also stores the squared blaster range
 * as the attack distance. The model must be a Humanoid, since both the standoff distance and the
 * attack distance come from its Blaster range.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using Pathfinding;
using Mivezo.Domain.Game.Units;
using UnityEngine;
using Random = UnityEngine.Random;

[TaskCategory("Mivezo/MovePoint")]
public class RangeAttackPoint : Conditional
{
    public BehaviorDataHolderSharedVariable dataHolder;

    public override void OnStart()
    {
        NNInfo node = AstarData.active.GetNearest(RangeChasePoint(), NNConstraint.Default);
        // If no node is found, the raw chase point is used instead. That branch calls
        // RangeChasePoint a second time, so a new random distance and angle are drawn.
        if (node.node != null)
        {
            dataHolder.Value.Me.Movement.MovePoint.position = (Vector3) node.node.position;
        }
        else
        {
            Debug.Log("<color=red>Get nearest node failed, nearest node is null</color>");
            dataHolder.Value.Me.Movement.MovePoint.position = RangeChasePoint();
        }

        // The move point follows the enemy only when AdvancedMovement is set; otherwise it stays
        // where it was placed.
        dataHolder.Value.Me.Movement.MovePoint.parent = dataHolder.Value.Me.MovementSettings.AdvancedMovement ? GetAttackTargetParent() : null;
        dataHolder.Value.Me.MovementSettings.TargetReachedDistance = GetDefaultTargetReachedDistance();
        dataHolder.Value.Me.Movement.Speed = dataHolder.Value.Me.Controller.Model.RunSpeed;
        dataHolder.Value.Me.Attack.AttackDistanceSQR = GetRangeAttackDistance();
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }

    private float GetRangeAttackDistance()
    {
        // This is the squared range plus 0.1; for example, Range 10 gives 100.1.
        return Mathf.Pow((dataHolder.Value.Me.Controller.Model as Humanoid).Blaster.Range, 2) + 0.1f;
    }

	private Vector3 GetPointFromPatrolPoint()
	{
		return dataHolder.Value.Me.MovementSettings.PatrolPath.GetNextPathPoint().position;
	}

    private Vector3 RangeChasePoint()
    {
        if (!dataHolder.Value.Enemy.Exist)
        {
            return GetPointFromPatrolPoint();
        }

        // The standoff distance is 40–60% of the range. The enemy-to-unit direction is then turned
        // by up to 15 degrees either way about up. With Range 20 the point lands 8 to 12 units
        // from the enemy, on roughly the unit's side.
        float attackDistanceFactor = Random.Range(0.4f, 0.6f) * (dataHolder.Value.Me.Controller.Model as Humanoid).Blaster.Range;
        Quaternion dirFromEnemy = Quaternion.LookRotation(dataHolder.Value.Me.Root.position - dataHolder.Value.Enemy.Root.position);
        dirFromEnemy *= Quaternion.AngleAxis(Random.Range(-15f, 15f), Vector3.up);
        return dataHolder.Value.Enemy.Root.position + dirFromEnemy * Vector3.forward * attackDistanceFactor; 
    }    

    private Transform GetAttackTargetParent()
    {
        return dataHolder.Value.Enemy.Exist ? dataHolder.Value.Enemy.Root : null;
    }

    private float GetDefaultTargetReachedDistance()
    {
        return 0.26f;
    }
}

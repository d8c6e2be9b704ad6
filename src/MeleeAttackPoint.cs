/*
 * Sets up a melee chase. The move point goes to the node nearest a spot just short of the enemy on
 * the line from the unit, and it is parented to the enemy so it follows it. The squared attack
 * distance is also stored. The controller must be an AnimalController, since the attack distance
 * is read through that cast.
 */
using BehaviorDesigner.Runtime.Tasks;
using Mivezo.Game.Units.Animals;
using Pathfinding;
using UnityEngine;

[TaskCategory("Mivezo/MovePoint")]
public class MeleeAttackPoint : Conditional
{
    public BehaviorDataHolderSharedVariable dataHolder;

    public override void OnStart()
    {
        NNInfo node = AstarData.active.GetNearest(MeleeChasePoint(), NNConstraint.Default);
        dataHolder.Value.Me.Movement.MovePoint.position = (Vector3) node.node.position;
        // The position is written first and then the parent is assigned. Assigning
        // Transform.parent keeps the world position, so the point starts at the snapped node and
        // then moves with the enemy.
        dataHolder.Value.Me.Movement.MovePoint.parent = GetAttackTargetParent();
        dataHolder.Value.Me.MovementSettings.TargetReachedDistance = GetDefaultTargetReachedDistance();        
        dataHolder.Value.Me.Movement.Speed = dataHolder.Value.Me.Controller.Model.RunSpeed;
        dataHolder.Value.Me.Attack.AttackDistanceSQR = GetMeleeAttackDistance();
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }

    private Vector3 MeleeChasePoint()
    {
        // This is the direction from the unit to the enemy. The point is pulled back from the
        // enemy toward the unit by 40% of AttackDistance, so AttackDistance 5 places it 2 units on
        // the unit's side of the enemy.
        Quaternion dirFromEnemy = Quaternion.LookRotation(dataHolder.Value.Enemy.Root.position - dataHolder.Value.Me.Root.position);
        float attackDistanceFactor = (dataHolder.Value.Me.Controller as AnimalController).AttackDistance * 0.4f;
        return dataHolder.Value.Enemy.Root.position - (dirFromEnemy * Vector3.forward) * attackDistanceFactor;
    }

    private Transform GetAttackTargetParent()
    {
        return dataHolder.Value.Enemy.Exist ? dataHolder.Value.Enemy.Root : null;
    }

    private float GetMeleeAttackDistance()
    {
        // Stored squared so it can be compared against squared distances; AttackDistance 5 gives
        // 25.
        return Mathf.Pow((dataHolder.Value.Me.Controller as AnimalController).AttackDistance, 2);
    }

    private float GetDefaultTargetReachedDistance()
    {
        return 0.26f;
    }
}

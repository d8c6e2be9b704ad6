/*
 * Succeeds when nothing on PropLayer stands between a ranged unit's shot point and the enemy's
 * attack target point. It fails when such an object is in the way, or when there is no enemy root
 * or controller. Units that are not range attackers pass without a line check.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Mivezo.Game.Units.Enemy;
using UnityEngine;

public class IsTargetClearlyVisible : Conditional 
{
	public BehaviorDataHolderSharedVariable dataHolder;

    public override TaskStatus OnUpdate()
    {
        if (dataHolder.Value.Enemy.Root == null || dataHolder.Value.Me.Controller == null)
        {
            return TaskStatus.Failure;
        }
        if (!dataHolder.Value.Me.AttackSettings.IsRangeAttacker)
        {
            return TaskStatus.Success;
        }
        RaycastHit hit;
        // For ranged units the controller has to be an EnemyController, since ShotPoint is read
        // through that cast.
        Transform raycastOrigin = (dataHolder.Value.Me.Controller as EnemyController).ShotPoint;
        // The sphere has radius 0.2 and starts 0.2 behind the shot point. Its length is the
        // distance from the shot point to the target plus 0.2, so it reaches the target point, and
        // only layers 12 and 15 are tested.
        Physics.SphereCast(new Ray(raycastOrigin.position - raycastOrigin.forward * 0.2f, dataHolder.Value.Enemy.AttackTargetPoint.position - raycastOrigin.position),
                           0.2f, out hit,
                           (dataHolder.Value.Enemy.AttackTargetPoint.position - raycastOrigin.position).magnitude + 0.2f,
                           (1 << 15) + (1 << 12));        
        // Only the first hit counts. The view is blocked only when that hit is on PropLayer, so
        // hitting anything else first counts as clear.
        if (hit.collider == null || hit.collider.gameObject.layer != LayerMask.NameToLayer("PropLayer"))
        {
            //Conditional Failure, not Failure, because we want to make sure don't block pendings.
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}

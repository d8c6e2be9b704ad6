/*
 * Waits out the pause between attacks. OnStart picks a delay from the unit's attack kind, and
 * OnUpdate adds frame time until that delay is reached. It fails early on fear or when the enemy's
 * IsReloadSlug is set.
 */
using Mivezo.Domain.Game.Units;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class BlasterReload : BehaviorDesigner.Runtime.Tasks.Action
{
    public BehaviorDataHolderSharedVariable dataHolder;

    private float unitReloadTime;
    private float reloadTime;

    public override void OnStart()
    {
        reloadTime = 0f;

        if (dataHolder.Value.Me.AttackSettings.IsRangeAttacker)
        {
            // The ranged delay is the blaster FireRate plus 0.02, scaled by the attack speed
            // coefficient: FireRate 0.5 with coefficient 1.2 gives 0.624 seconds.
            unitReloadTime = (((Humanoid)dataHolder.Value.Me.Controller.Model).Blaster.FireRate + 0.02f) * ((Humanoid)dataHolder.Value.Me.Controller.Model).CurrentAttackSpeedCoeficient();

        }
        else if (!dataHolder.Value.Me.Movement.StepBackAfterAttack)
        {
            // Melee units that will not step back wait between 1.5 and 1.9 seconds. MeleeAttack
            // rolls the StepBackAfterAttack flag tested here.
            unitReloadTime = 1.7f + Random.Range(-0.2f, 0.2f);
        }
        else
        {
            // A unit that steps back after its strike waits only 0.1 seconds.
            unitReloadTime = 0.1f;
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (dataHolder.Value.Me.Effects.InFear || dataHolder.Value.Enemy.IsReloadSlug)
        {
            return TaskStatus.Failure;
        }

        reloadTime += Time.deltaTime;

        // When a ranged attacker's speed coefficient changes mid-wait, the delay is recomputed with the
        // blaster formula, but time already waited is kept.
        if (dataHolder.Value.Me.Attack.ReloadCoefChanged && dataHolder.Value.Me.AttackSettings.IsRangeAttacker)
        {
            unitReloadTime = (((Humanoid)dataHolder.Value.Me.Controller.Model).Blaster.FireRate + 0.02f) * ((Humanoid)dataHolder.Value.Me.Controller.Model).CurrentAttackSpeedCoeficient();
        }

        if (reloadTime >= unitReloadTime)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Running;
    }
}

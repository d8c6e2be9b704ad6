/*
 * Runs one melee strike. The first update fires the Attack animator trigger, and the animation's
 * attack event later calls DealDelayedDamage, which decides Success or Failure. Until then
 * OnUpdate returns Running, but it fails as soon as the enemy is gone or out of range, the unit is
 * in fear, the enemy's IsReloadSlug is set, or a cut scene plays without CutSceneUnlock.
 */
using System;
using Mivezo.Configuration;
using Mivezo.MetaGame;
using Mivezo.UI.Game;
using CytaVan.Core;
using Mivezo.Domain;
using Mivezo.Domain.Game.Units;
using Mivezo.Game;
using Mivezo.Game.Mission;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Animals;
using Mivezo.UI;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Units.Slugs;

[TaskCategory("Mivezo/Units")]
public class MeleeAttack : BehaviorDesigner.Runtime.Tasks.Action
{
    public BehaviorDataHolderSharedVariable dataHolder;

    [NonSerialized]
    Slug _slug;

    private TaskStatus attackStatus;

    bool isAttackInProgress;

    GameController gameController;

    bool useFlopper = true;

    public override void OnAwake()
    {
        if (gameController == null)
        {
            gameController = UnityEngine.Object.FindObjectOfType<GameController>();
        }
    }

    public override void OnStart()
    {
        // The IsMecanimSubscribed flag lives on the shared unit data, so each unit's animator
        // event gets this handler once rather than once per task start.
        if (
          dataHolder.Value.Me.Attack.IsMecanimSubscribed == false
        )
        {
            dataHolder.Value.Me.Attack.IsMecanimSubscribed = true;
            dataHolder.Value.Me.Controller.Animator.GetComponent<MecanimDelegate>().OnAttackEvent += new System.Action(DealDelayedDamage);
        }
        // Clearing isAttackInProgress lets the next OnUpdate start a new strike; attackStatus
        // stays Running until the animation event sets it.
        attackStatus = TaskStatus.Running;
        isAttackInProgress = false;
    }


    void BiteShinyMetalAss()
    {
        dataHolder.Value.Me.Controller.Animator.SetTrigger("Attack");
        if (dataHolder.Value.Me.MovementSettings.StepBackAfterAttack)
        {
            // Rolls whether this strike is followed by a step back; BlasterReload reads the result
            // to choose its short wait.
            dataHolder.Value.Me.Movement.StepBackAfterAttack = UnityEngine.Random.Range(0f, 1f) < dataHolder.Value.Me.MovementSettings.StepBackChance;
        }
    }

    void DealDelayedDamage()
    {
        if (!dataHolder.Value.Me.UnitSettings.IsALive)
        {
            return;
        }
        // If the enemy no longer exists, attackStatus is left as it is, and OnUpdate's own
        // existence check fails the task.
        if (dataHolder.Value.Enemy.Exist == true)
        {
            float distance = (dataHolder.Value.Me.Root.position - dataHolder.Value.Enemy.Root.position).sqrMagnitude;

            // Compares squared distances with a 0.1 margin: AttackDistance 2 gives 4.1, so hits
            // land up to about 2.02 units away.
            if (distance < Mathf.Pow(((AnimalController)dataHolder.Value.Me.Controller).AttackDistance, 2) + 0.1f)
            {
                attackStatus = TaskStatus.Success;
                dataHolder.Value.Enemy.Controller.OnDamage(((Animal)dataHolder.Value.Me.Controller.Model).Damage, new Attacker(dataHolder.Value.Me.Controller.GetType(), dataHolder.Value.Me.Root, null, SlugType.None, DamageType.Direct));
            }
            else
            {
                attackStatus = TaskStatus.Failure;
            }
        }

    }

    public override TaskStatus OnUpdate()
    {
        if (isAttackInProgress == false)
        {

            if (dataHolder.Value.Enemy.Exist == true)
            {
                BiteShinyMetalAss();
            }
            else
            {
                return TaskStatus.Failure;
            }

            isAttackInProgress = true;
        }

        if (dataHolder.Value.Me.Effects.InFear || dataHolder.Value.Enemy.IsReloadSlug)
        {
            return TaskStatus.Failure;
        }
        if (dataHolder.Value.Enemy.Exist != true)
        {
            return TaskStatus.Failure;
        }
        if (gameController.IsPlayCutScene && !dataHolder.Value.Me.UnitSettings.CutSceneUnlock)
        {
            return TaskStatus.Failure;
        }
        var distance = (dataHolder.Value.Enemy.Root.position - dataHolder.Value.Me.Root.position).sqrMagnitude;
        if (distance > dataHolder.Value.Me.Attack.AttackDistanceSQR)
        {
            return TaskStatus.Failure;
        }

        return attackStatus;
    }
}

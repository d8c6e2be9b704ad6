/*
 * Fires one projectile at the enemy. The first update calls Shoot, which chooses a slug type,
 * spawns and configures the slug, and sets attackStatus to Success. Later updates fail if the
 * enemy is gone, shooting is disabled, a cut scene plays without CutSceneUnlock, or the enemy is
 * out of range. useFlopper and flopperShotCount persist across runs and alternate plain Flopper
 * shots with chances at special slugs.
 */
using System;
using System.Linq;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game;
using Mivezo.Game.Mission;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Enemy;
using Mivezo.Game.Units.Slugs;
using Mivezo.UI.Game;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using CytaVan.Core;

[TaskCategory("Mivezo/Units")]
public class RangeAttack : BehaviorDesigner.Runtime.Tasks.Action
{
    public BehaviorDataHolderSharedVariable dataHolder;

    [NonSerialized]
    Slug _slug;
    /// <summary>
    /// Counts Flopper shots since the last special slug; a special is tried only once this count
    /// exceeds the controller's IntensitySpecialSlug.
    /// </summary>
    int flopperShotCount;

    private TaskStatus attackStatus;

    bool isAttackInProgress;

    bool useFlopper = true;

    GameController gameController;
    public override void OnAwake()
    {
        if (gameController == null)
        {
            gameController = UnityEngine.Object.FindObjectOfType<GameController>();
        }
        // The first shot after OnAwake is always a Flopper.
        useFlopper = true;
    }

    public override void OnStart()
    {
        attackStatus = TaskStatus.Running;
        isAttackInProgress = false;
    }


    void Shoot()
    {
        var shotPoint = ((EnemyController)dataHolder.Value.Me.Controller).ShotPoint;

        if (!useFlopper)
        {
            float isSpecial = 1f;

            // With AdvancedSlugShooting, the special chance is the ratio of non-Flopper to Flopper
            // shots in the mission's EliFiresAll list, plus 0.5 if a non-Flopper shot is among its
            // last four entries. Without the option the chance stays 1, so only the count gate
            // matters.
            if (dataHolder.Value.Me.AttackSettings.AdvancedSlugShooting)
            {
                var elifires = MonoSingleton<MissionStatisticsController>.Instance.EliFiresAll;

                var flopperShots = elifires.FindAll((SlugType obj) => obj == SlugType.Flopper).Count;
                var shinyMetalShots = elifires.FindAll((SlugType obj) => obj != SlugType.Flopper).Count;
                var lastShiningShotIndex = elifires.FindLastIndex((obj) => obj != SlugType.Flopper);

                if (flopperShots == 0)
                {
                    flopperShots = 1;
                }

                // For example, 4 special and 2 Flopper shots with the last entry special give 4 /
                // 2 + 0.5 = 2.5, above any roll. Zero Flopper shots count as one, so the division
                // stays defined.
                isSpecial = (float)shinyMetalShots / flopperShots;

                if (lastShiningShotIndex >= 0 && elifires.Count - lastShiningShotIndex < 5)
                {
                    isSpecial += 0.5f;
                }
            }

            _slug = null;

            if (UnityEngine.Random.Range(0f, 1f) < isSpecial && flopperShotCount > ((HumanoidController)dataHolder.Value.Me.Controller).IntensitySpecialSlug)
            {
                // The candidates are the controller's available slug types whose slug is Available
                // and whose NextFire time has passed. One is picked at random, the counter resets,
                // and useFlopper makes the next shot a Flopper.
                var allSp = ((EnemyController)dataHolder.Value.Me.Controller).AvailableSlugs.Select((obj) => ((Humanoid)dataHolder.Value.Me.Controller.Model).GetSlug(obj)).Where(obj2 => obj2.Available && obj2.NextFire < Time.time).ToList();
                if (allSp.Count == 0)
                {
                    _slug = ((Humanoid)dataHolder.Value.Me.Controller.Model).GetSlug(SlugType.Flopper);
                    flopperShotCount++;
                }
                else
                {
                    _slug = allSp[UnityEngine.Random.Range(0, allSp.Count)];
                    flopperShotCount = 0;
                    useFlopper = true;
                }
            }
            else
            {
                _slug = ((Humanoid)dataHolder.Value.Me.Controller.Model).GetSlug(SlugType.Flopper);
                flopperShotCount++;
            }
        }
        else
        {
            _slug = ((Humanoid)dataHolder.Value.Me.Controller.Model).GetSlug(SlugType.Flopper);
            flopperShotCount++;
            useFlopper = false;
        }

        // The unit direction from the shot point to the enemy's attack target point sets both the
        // spawn rotation and the slug's velocity.
        var velocity = (dataHolder.Value.Enemy.AttackTargetPoint.position - shotPoint.position).normalized;
        Quaternion direction = Quaternion.LookRotation(velocity);
        GameObject slugPrefab = GameFactory.GetSlugPrefab(_slug.Type);
        var slug = (UnityEngine.Object.Instantiate(slugPrefab, shotPoint.position, direction) as GameObject).GetComponent<SlugController>();
        SlugStrategy slugStrategy = null;
        slug.SetVelocity(velocity);
        slug.SetSlug(_slug);
        // The fired slug is marked unavailable; only Flopper slugs are passed to ReloadSlug below.
        _slug.Available = false;
        // Slugs from the enemy layer go on EnemySlugLayer and target the ally, neutral and passive
        // layers; ally slugs mirror this against the enemy layer. For any other layer no strategy
        // is built, and SetStrategy receives null.
        if (LayerMask.LayerToName(dataHolder.Value.Me.Controller.GameObject.layer) == "EnemyLayer")
        {
            slug.gameObject.layer = LayerMask.NameToLayer("EnemySlugLayer");

            int allyLayer = LayerMask.NameToLayer("AllyLayer");
            int neutralLayer = LayerMask.NameToLayer("NeutralLayer");
            int passiveLayer = LayerMask.NameToLayer("PassiveLayer");

            slugStrategy = new EnemySlugStrategy(slug, new int[] { allyLayer, neutralLayer, passiveLayer });
        }
        else if (LayerMask.LayerToName(dataHolder.Value.Me.Controller.GameObject.layer) == "AllyLayer")
        {
            slug.gameObject.layer = LayerMask.NameToLayer("AllySlugLayer");

            int enemyLayer = LayerMask.NameToLayer("EnemyLayer");
            int neutralLayer = LayerMask.NameToLayer("NeutralLayer");
            int passiveLayer = LayerMask.NameToLayer("PassiveLayer");
            slugStrategy = new AllySlugStrategy(slug, new int[] { enemyLayer, neutralLayer, passiveLayer });

        }
        slug.SetStrategy(slugStrategy);
        slug.Parent = dataHolder.Value.Me.Controller as HumanoidController;
        slug.Target = dataHolder.Value.Enemy.AttackTargetPoint;

        // Flopper slugs pass 5 to SelfDestruction, and all other types pass 15.
        if (_slug.Type == SlugType.Flopper)
        {
            slug.SelfDestruction(5f);
        }
        else
        {
            slug.SelfDestruction(15f);
        }
        dataHolder.Value.Me.Controller.Animator.SetTrigger("OnFire");
        ((EnemyController)dataHolder.Value.Me.Controller).PlaySlugShotSound(_slug.Type);

        if (_slug.Type == SlugType.Flopper)
        {
            ((EnemyController)dataHolder.Value.Me.Controller).ReloadSlug(_slug);
        }
        attackStatus = TaskStatus.Success;
    }

    public override TaskStatus OnUpdate()
    {
        // Shoot runs once per task start, on the first update, and sets attackStatus to Success at
        // once. A shot that passes the checks below therefore ends the task on that same tick.
        if (isAttackInProgress == false)
        {
            if (dataHolder.Value.Enemy.Exist == true)
            {
                Shoot();
            }
            else
            {
                return TaskStatus.Failure;
            }
            isAttackInProgress = true;
        }

        // These checks run after the shot, so a failure here does not undo the fired slug.
        if (dataHolder.Value.Enemy.Exist != true || dataHolder.Value.Me.AttackSettings.CanShoot != true)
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

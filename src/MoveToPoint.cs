/*
 * Moves a unit along its path finder toward pointToMove. OnStart sets the path finder's speed,
 * facing mode and animation from moveType and the shared custom speed and direction flags, then
 * starts a path search. Each OnUpdate marks the unit as moving and fails on a missing path finder,
 * no-move, stun, cut scene, reload-slug stop, death or a fear change. It also feeds the path
 * finder's velocity to the animator, and it succeeds when the target-found state flips or the
 * point or enemy is reached. Every non-Running exit goes through DisablePathfinder.
 */
using System.Linq;
using Mivezo.Domain.Units;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Animals;
using Mivezo.UI.Game;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class MoveToPoint : BehaviorDesigner.Runtime.Tasks.Action
{
    public enum MoveType
    {
        None,
        Run,
        Walk,
        Backward,
    }

    const string ANIMATOR_VELOCITY_X = "VelocityX";
    const string ANIMATOR_VELOCITY_Y = "VelocityY";
    const string ANIMATOR_SPEED = "Speed";


    public MoveType moveType;
    public UnitControllerVar unitController;
    public SharedTransform enemyRoot;
    public SharedTransform attackTarget;
    public SharedObject enemyController;
    public SharedBool canMove;
    public SharedBool stun;
    public SharedBool fear;
    public SharedBool movingInProgress;
    public MoveTargetTypeSharedVariable moveTargetType;
    public SharedBool isRangeAttacker;
    public SharedBool isTargetFinded;
    public SharedBool isAlive;
    public SharedBool isMoveOrderRecieved;
    public SharedBool useCustomDirection;
    public SharedBool isEnemyReloadSlug;
    public SharedBool stopMoveIfEmenyReloadSlug;
    public SharedBool useCustomWalkSpeed;
    public SharedFloat customWalkSpeed;
    public SharedBool useCustomPatrolSpeed;
    public SharedFloat customPatrolSpeed;
    public SharedFloat targetReachedDistance;

    /// <summary>
    /// Holds the last target-found value acted on; OnStart does not reset it, so it carries over
    /// between runs of the task.
    /// </summary>
    bool _isTargetFinded;
    bool _fear;

    public SharedTransform pointToMove;
    public SharedBool stepBackAfterAttack;
    public SharedBool cutSceneUnlock;

    GameController gameController;

    public override void OnStart()
    {
        if (gameController == null)
        {
            gameController = UnityEngine.Object.FindObjectOfType<GameController>();
        }
        // Without a path finder nothing is set up here, and OnUpdate then fails on its first tick.
        if (unitController.Value.PathFinder == null)
        {
            return;
        }

        unitController.Value.PathFinder.pickNextWaypointDist = 2f;
        unitController.Value.PathFinder.target = pointToMove.Value;

        if (moveType == MoveType.Walk)
        {
            unitController.Value.PathFinder.MovementType = Mivezo.Game.Units.UnitController.UnitMovementType.Forward;
            // For walking, patrol points use customPatrolSpeed when that is enabled and other
            // targets use customWalkSpeed when that is enabled; both fall back to the model's
            // WalkSpeed.
            if (moveTargetType.Value == SelectPointToMove.SelectMoveTargetType.PatrolPoint)
            {
                if (useCustomPatrolSpeed.Value)
                {
                    unitController.Value.PathFinder.speed = customPatrolSpeed.Value;
                }
                else
                {
                    unitController.Value.PathFinder.speed = unitController.Value.Model.WalkSpeed;
                }
            }
            else if (useCustomWalkSpeed.Value)
            {
                unitController.Value.PathFinder.speed = customWalkSpeed.Value;
            }
            else
            {
                unitController.Value.PathFinder.speed = unitController.Value.Model.WalkSpeed;
            }
            unitController.Value.Model.Walk();

        }
        else
            if (moveType == MoveType.Run && isEnemyReloadSlug.Value)
        {
            // While isEnemyReloadSlug is set, running adds 4 to RunSpeed, so a RunSpeed of 6
            // becomes 10.
            unitController.Value.PathFinder.MovementType = Mivezo.Game.Units.UnitController.UnitMovementType.Forward;
            unitController.Value.PathFinder.speed = unitController.Value.Model.RunSpeed + 4;
            unitController.Value.Model.Run();
        }
        else
                if (moveType == MoveType.Run)
        {
            unitController.Value.PathFinder.MovementType = Mivezo.Game.Units.UnitController.UnitMovementType.Forward;
            unitController.Value.PathFinder.speed = unitController.Value.Model.RunSpeed;
            unitController.Value.Model.Run();
        }
        else if (moveType == MoveType.Backward)
        {
            unitController.Value.PathFinder.MovementType = Mivezo.Game.Units.UnitController.UnitMovementType.Backward;
            unitController.Value.PathFinder.speed = unitController.Value.Model.BackwardSpeed;
            unitController.Value.Model.Walk();
        }

        // Custom direction overrides the moveType setup. With no enemy root the unit walks forward
        // at walking speed, even when moveType was Run; otherwise it keeps moving while facing the
        // enemy root.
        if (useCustomDirection.Value)
        {
            if (enemyRoot.Value == null || enemyRoot.Value.transform == null)
            {
                unitController.Value.PathFinder.MovementType = Mivezo.Game.Units.UnitController.UnitMovementType.Forward;
                if (useCustomWalkSpeed.Value)
                {
                    unitController.Value.PathFinder.speed = customWalkSpeed.Value;
                }
                else
                {
                    unitController.Value.PathFinder.speed = unitController.Value.Model.WalkSpeed;
                }
                unitController.Value.Model.Walk();
            }
            else
            {
                unitController.Value.PathFinder.MovementType = Mivezo.Game.Units.UnitController.UnitMovementType.CustomLookPoint;
                unitController.Value.PathFinder.CustomLookPoint = enemyRoot.Value.transform;

            }
        }
        else if (!stepBackAfterAttack.Value)
        {
            // When stepBackAfterAttack is set and no custom direction is used, the movement type
            // from the moveType branch is kept, such as Backward.
            unitController.Value.PathFinder.MovementType = Mivezo.Game.Units.UnitController.UnitMovementType.Forward;
        }

        unitController.Value.PathFinder.canMove = true;
        unitController.Value.PathFinder.canSearch = true;
        unitController.Value.PathFinder.SearchPath();

        // A speed still at zero after setup, for example from a model WalkSpeed of 0, is replaced
        // by 2.
        if (unitController.Value.PathFinder.speed == 0)
        {
            unitController.Value.PathFinder.speed = 2f;
        }
    }

    public override TaskStatus OnUpdate()
    {
        // Set on every tick and cleared by DisablePathfinder on each non-Running exit, so it stays
        // true only while the move goes on.
        movingInProgress.Value = true;
        if (unitController.Value.PathFinder == null)
        {
            DisablePathfinder();
            return TaskStatus.Failure;
        }

        if (pointToMove.Value == null)
        {
            // A missing point is replaced by a new empty GameObject stored back into the shared
            // variable, so later ticks reuse it.
            pointToMove.Value = new GameObject("~pointToMove").transform;
        }

        if (!canMove.Value || stun.Value)
        {
            DisablePathfinder();
            return TaskStatus.Failure;
        }
        if (gameController.IsPlayCutScene && !cutSceneUnlock.Value)
        {
            DisablePathfinder();
            return TaskStatus.Failure;
        }

        if (isEnemyReloadSlug.Value && stopMoveIfEmenyReloadSlug.Value)
        {
            DisablePathfinder();
            return TaskStatus.Failure;
        }

        // EnemyInSight is left unchanged when no target is found; a found target while
        // isEnemyReloadSlug is set counts as not in sight.
        if (isTargetFinded.Value && isEnemyReloadSlug.Value)
        {
            unitController.Value.Animator.SetBool("EnemyInSight", false);
        }
        else if (isTargetFinded.Value)
        {
            unitController.Value.Animator.SetBool("EnemyInSight", true);
        }

        // While custom direction is in use, the unit faces the current attack target. The look
        // point switches when that target changes, and facing falls back to forward when there is
        // no attack target.
        if (useCustomDirection.Value || unitController.Value.PathFinder.MovementType == Mivezo.Game.Units.UnitController.UnitMovementType.CustomLookPoint)
        {
            if (attackTarget.Value != null && unitController.Value.PathFinder.CustomLookPoint != attackTarget.Value)
            {
                unitController.Value.PathFinder.MovementType = Mivezo.Game.Units.UnitController.UnitMovementType.CustomLookPoint;
                unitController.Value.PathFinder.CustomLookPoint = attackTarget.Value;

            }
            if (attackTarget.Value == null)
            {
                unitController.Value.PathFinder.MovementType = Mivezo.Game.Units.UnitController.UnitMovementType.Forward;
                unitController.Value.PathFinder.CustomLookPoint = null;

            }
        }

        // VelocityX takes the path finder's x velocity, VelocityY its z velocity, and Speed the
        // full length of the vector.
        unitController.Value.Animator.SetFloat(ANIMATOR_VELOCITY_X, unitController.Value.PathFinder.MoveVelocity.x);
        unitController.Value.Animator.SetFloat(ANIMATOR_VELOCITY_Y, unitController.Value.PathFinder.MoveVelocity.z);
        unitController.Value.Animator.SetFloat(ANIMATOR_SPEED, unitController.Value.PathFinder.MoveVelocity.magnitude);


        if (!isAlive.Value)
        {
            DisablePathfinder();
            return TaskStatus.Failure;
        }

        // Walk speed is reapplied each tick, so changes to the custom speed variables take effect
        // mid-move. Because this follows the custom-direction block, a Walk move always ends the
        // tick facing Forward.
        if (moveType == MoveType.Walk)
        {
            unitController.Value.PathFinder.MovementType = Mivezo.Game.Units.UnitController.UnitMovementType.Forward;
            if (moveTargetType.Value == SelectPointToMove.SelectMoveTargetType.PatrolPoint)
            {
                if (useCustomPatrolSpeed.Value)
                {
                    unitController.Value.PathFinder.speed = customPatrolSpeed.Value;
                }
                else
                {
                    unitController.Value.PathFinder.speed = unitController.Value.Model.WalkSpeed;
                }
            }
            else if (useCustomWalkSpeed.Value)
            {
                unitController.Value.PathFinder.speed = customWalkSpeed.Value;
            }
            else
            {
                unitController.Value.PathFinder.speed = unitController.Value.Model.WalkSpeed;
            }
        }

        // A flip of the target-found state, outside fear and step-back, stops the unit: the path
        // target moves 0.01 units in front of it, movement is disabled, and the task ends with
        // Success. Since the stored value starts false, the first tick that sees a found target
        // takes this branch.
        if (!fear.Value && isTargetFinded.Value != _isTargetFinded && !stepBackAfterAttack.Value)
        {
            _isTargetFinded = isTargetFinded.Value;
            unitController.Value.PathFinder.target.position = unitController.Value.Transform.position + unitController.Value.Transform.forward * 0.01f;
            float temp = unitController.Value.PathFinder.repathRate;
            unitController.Value.PathFinder.repathRate = 0f;
            unitController.Value.PathFinder.canMove = false;
            unitController.Value.PathFinder.repathRate = temp;

            DisablePathfinder();
            return TaskStatus.Success;
        }

        // Any change of fear, into it or out of it, fails the move. The new value is stored, so
        // the next run does not fail again for the same state.
        if (fear.Value != _fear)
        {
            _fear = fear.Value;
            DisablePathfinder();
            return TaskStatus.Failure;
        }

        // This is a squared distance, so targetReachedDistance holds a squared value as well: 4
        // means 2 units.
        var distance = (pointToMove.Value.position - unitController.Value.transform.position).sqrMagnitude;

        // Melee units chasing an enemy that has a TeamController measure range with a ray along
        // their own facing, cast from one unit above the root, instead of using straight-line
        // distance.
        if (isTargetFinded.Value && !isRangeAttacker.Value && enemyRoot.Value != null && enemyRoot.Value.GetComponent<Mivezo.Game.Units.Mechanisms.Spline.TeamController>() != null)
        {
            AnimalController animalUnit = (AnimalController)unitController.Value;
            // This is the same squared range as MeleeAttack's damage check: AttackDistance 2 gives
            // 4.1, and the ray length is about 2.02 times 100, roughly 202 units.
            var unitAttackDstnce = Mathf.Pow(animalUnit.AttackDistance, 2) + 0.1f;
            var hits = Physics.RaycastAll(new Ray(unitController.Value.transform.position + Vector3.up, unitController.Value.transform.forward * Mathf.Sqrt(unitAttackDstnce) * 100f), Mathf.Sqrt(unitAttackDstnce) * 100f, unitController.Value.ViewArea.GetLayerMask());

            // Takes the first hit in the returned array that belongs to the enemy root; if the ray
            // misses the enemy, distance keeps its straight-line value.
            var targetUnitHitIndtex = hits.ToList().FindIndex((obj) => obj.transform == enemyRoot.Value);
            if (targetUnitHitIndtex >= 0)
            {
                // The ray's squared hit distance replaces the straight-line one, and the
                // targetReachedDistance check below uses it too.
                distance = Mathf.Pow(hits[targetUnitHitIndtex].distance, 2);

                if (distance < unitAttackDstnce
                )
                {
                    // Succeeds in range when the enemy's path finder is nearly still, or when the
                    // enemy lacks either a UnitPathFinder or a MoveState.
                    if ((
                        enemyRoot.Value.GetComponent<UnitPathFinder>() != null && enemyRoot.Value.GetComponent<UnitPathFinder>().MoveVelocity.magnitude < 0.01f)
                         || (
                         enemyRoot.Value.GetComponent<UnitPathFinder>() == null || enemyRoot.Value.GetComponent<Mivezo.Game.Units.Mechanisms.Spline.MoveState>() == null
                         ))
                    {

                        DisablePathfinder();
                        return TaskStatus.Success;
                    }
                }
            }
        }
        if (distance <= targetReachedDistance.Value)
        {
            if (isTargetFinded.Value)
            {
                // At the point with a target found, an enemy that is still moving keeps this task
                // Running until its speed drops under 0.01. Enemies without a UnitPathFinder count
                // as stopped.
                if (enemyRoot.Value != null && enemyRoot.Value.GetComponent<UnitPathFinder>() != null)
                {
                    if(enemyRoot.Value.GetComponent<UnitPathFinder>().MoveVelocity.magnitude < 0.01f)
                    {
                        // Clearing stepBackAfterAttack on arrival lets the next OnStart reset
                        // facing to Forward when no custom direction is used.
                        stepBackAfterAttack.Value = false;
                        DisablePathfinder();
                        return TaskStatus.Success;
                    }
                    else
                    {
                        return TaskStatus.Running;
                    }
                    
                }
                else
                {
                    stepBackAfterAttack.Value = false;
                    DisablePathfinder();
                    return TaskStatus.Success;
                }
            }
            else
            {
                stepBackAfterAttack.Value = false;
                DisablePathfinder();
                return TaskStatus.Success;
            }
        }

        return TaskStatus.Running;
    }

    void DisablePathfinder()
    {
        // The shared flags are cleared before the null check, so they reset even when the
        // controller or its animator is gone.
        movingInProgress.Value = false;
        isMoveOrderRecieved.Value = false;

        if (unitController.Value == null || unitController.Value.Animator == null)
        {
            return;
        }

        unitController.Value.Animator.SetFloat(ANIMATOR_VELOCITY_X, 0);
        unitController.Value.Animator.SetFloat(ANIMATOR_VELOCITY_Y, 0);
        unitController.Value.Animator.SetFloat(ANIMATOR_SPEED, 0);
    }
}

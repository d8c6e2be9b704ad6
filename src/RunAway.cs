/*
 * Moves a unit toward Movement.MovePoint at boosted speed as a Behavior Designer action, and only
 * while the unit is feared or the enemy's IsReloadSlug is set. OnStart aims the path finder at
 * that point and starts the run animation. OnUpdate keeps the animator in sync until the point is
 * reached or neither condition holds any longer. Both Success and Failure exits go through
 * DisablePathfinder.
 */
using BehaviorDesigner.Runtime.Tasks;
using Mivezo.Game.Units;
using Mivezo.Network;
using Mivezo.UI.Game;
using UnityEngine;

[TaskCategory("Mivezo/Movement")]
public class RunAway : Action
{
    public BehaviorDataHolderSharedVariable dataHolder;

    private const string ANIMATOR_VELOCITY_X = "VelocityX";
    private const string ANIMATOR_VELOCITY_Y = "VelocityY";
    private const string ANIMATOR_SPEED = "Speed";

    private GameController gameController;

    public override void OnStart()
    {
        if (gameController == null)
        {
            gameController = GameObject.FindObjectOfType<GameController>();
        }

        if (dataHolder.Value.Me.Controller.PathFinder == null)
            return;

        dataHolder.Value.Me.Controller.PathFinder.pickNextWaypointDist = 2f;
        dataHolder.Value.Me.Controller.PathFinder.target = dataHolder.Value.Me.Movement.MovePoint;

        dataHolder.Value.Me.Controller.PathFinder.MovementType = UnitController.UnitMovementType.Forward;

        // Speed is the model's RunSpeed plus 1.5, so a RunSpeed of 4 gives 5.5; Movement.Speed is
        // not used here.
        dataHolder.Value.Me.Controller.PathFinder.speed = dataHolder.Value.Me.Controller.Model.RunSpeed + 1.5f;
        dataHolder.Value.Me.Controller.Model.Run();

        dataHolder.Value.Me.Controller.PathFinder.canMove = true;
        dataHolder.Value.Me.Controller.PathFinder.canSearch = true;
        dataHolder.Value.Me.Controller.PathFinder.SearchPath();

        // The sum is zero only when RunSpeed is -1.5; in that case the speed becomes 2.
        if (dataHolder.Value.Me.Controller.PathFinder.speed == 0)
        {
            dataHolder.Value.Me.Controller.PathFinder.speed = 2;
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (dataHolder.Value.Me.Controller.PathFinder == null)
        {
            DisablePathfinder();
            return TaskStatus.Failure;
        }

        // Fear keeps this task going instead of stopping it. The task fails once the unit is
        // neither feared nor has an enemy with IsReloadSlug set, and it also fails on stun, death,
        // disabled movement or a cutscene without CutSceneUnlock.
        if (!dataHolder.Value.Me.MovementSettings.CanMove || dataHolder.Value.Me.Effects.InStun || (gameController.IsPlayCutScene && !dataHolder.Value.Me.UnitSettings.CutSceneUnlock)
            || !dataHolder.Value.Me.UnitSettings.IsALive || (!dataHolder.Value.Me.Effects.InFear && !dataHolder.Value.Enemy.IsReloadSlug))
        {
            DisablePathfinder();
            return TaskStatus.Failure;
        }

        // EnemyInSight is cleared on every tick while this task moves.
        dataHolder.Value.Me.Controller.Animator.SetBool("EnemyInSight", false);

        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_X, dataHolder.Value.Me.Controller.PathFinder.MoveVelocity.x);
        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_Y, dataHolder.Value.Me.Controller.PathFinder.MoveVelocity.z);
        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_SPEED, dataHolder.Value.Me.Controller.PathFinder.MoveVelocity.magnitude);

        // Squared distance: an offset of (3, 0, 4) gives 25, compared directly with
        // TargetReachedDistance.
        float distance = (dataHolder.Value.Me.Movement.MovePoint.position - dataHolder.Value.Me.Root.position).sqrMagnitude;
        if (distance <= dataHolder.Value.Me.MovementSettings.TargetReachedDistance)
        {
            if (dataHolder.Value.Enemy.Exist)
            {
                // Enemy.Root is null-checked before GetComponent. If the enemy is still moving,
                // with a velocity magnitude of 0.01 or more, the task stays Running at the point.
                if (dataHolder.Value.Enemy.Root != null && dataHolder.Value.Enemy.Root.GetComponent<UnitPathFinder>() != null)
                {
                    if (dataHolder.Value.Enemy.Root.GetComponent<UnitPathFinder>().MoveVelocity.magnitude < 0.01f)
                    {
                        dataHolder.Value.Me.Movement.StepBackAfterAttack = false;

                        DisablePathfinder();
                        return TaskStatus.Success;
                    }

                    return TaskStatus.Running;
                }

                dataHolder.Value.Me.Movement.StepBackAfterAttack = false;

                DisablePathfinder();
                return TaskStatus.Success;
            }
            else
            {
                dataHolder.Value.Me.Movement.StepBackAfterAttack = false;

                DisablePathfinder();
                return TaskStatus.Success;
            }
        }

        return TaskStatus.Running;
    }

    private void DisablePathfinder()
    {
        // Only the move order flag and the animator floats are reset; the path finder settings
        // from OnStart remain.
        dataHolder.Value.Me.MovementSettings.IsMoveOrderRecieved = false;

        if (dataHolder.Value.Me.Controller == null || dataHolder.Value.Me.Controller.Animator == null)
            return;

        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_X, 0);
        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_Y, 0);
        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_SPEED, 0);
    }
}

/*
 * Backs a unit toward Movement.MovePoint at walking pace as a Behavior Designer action, and ends
 * early when enemy presence changes. OnStart snapshots enemy presence into _isTargetFinded and
 * sets the path finder to Backward movement. OnUpdate compares enemy presence against that
 * snapshot on every tick. On a change it pulls the path target to the unit's own position and
 * returns Success; otherwise it drives the animator and handles arrival like the running tasks.
 */
using BehaviorDesigner.Runtime.Tasks;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Enemies;
using Mivezo.Network;
using Mivezo.UI.Game;
using UnityEngine;

[TaskCategory("Mivezo/Movement")]
public class StepBack : Action
{
    public BehaviorDataHolderSharedVariable dataHolder;

    private const string ANIMATOR_VELOCITY_X = "VelocityX";
    private const string ANIMATOR_VELOCITY_Y = "VelocityY";
    private const string ANIMATOR_SPEED = "Speed";

    /// <summary>
    /// Snapshot of Enemy.Exist, refreshed in OnStart, so only a change during this run ends the
    /// task early.
    /// </summary>
    private bool _isTargetFinded = false;

    private GameController gameController;

    public override void OnStart()
    {
        if (gameController == null)
        {
            gameController = GameObject.FindObjectOfType<GameController>();
        }

        _isTargetFinded = dataHolder.Value.Enemy.Exist;

        if (dataHolder.Value.Me.Controller.PathFinder == null)
            return;

        dataHolder.Value.Me.Controller.PathFinder.pickNextWaypointDist = 2f;
        dataHolder.Value.Me.Controller.PathFinder.target = dataHolder.Value.Me.Movement.MovePoint;

        // The unit moves backward, with the Walk animation rather than Run.
        dataHolder.Value.Me.Controller.PathFinder.MovementType = UnitController.UnitMovementType.Backward;

        dataHolder.Value.Me.Controller.PathFinder.speed = dataHolder.Value.Me.Movement.Speed;
        dataHolder.Value.Me.Controller.Model.Walk();

        dataHolder.Value.Me.Controller.PathFinder.canMove = true;
        dataHolder.Value.Me.Controller.PathFinder.canSearch = true;
        dataHolder.Value.Me.Controller.PathFinder.SearchPath();

        // The fallback runs after SearchPath, so a zero Movement.Speed becomes 2.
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

        // Enemy.IsReloadSlug and fear both abort the step back with Failure, along with stun,
        // death, disabled movement and a cutscene without CutSceneUnlock.
        if (!dataHolder.Value.Me.MovementSettings.CanMove || dataHolder.Value.Me.Effects.InStun || (gameController.IsPlayCutScene && !dataHolder.Value.Me.UnitSettings.CutSceneUnlock)
            || dataHolder.Value.Enemy.IsReloadSlug || !dataHolder.Value.Me.UnitSettings.IsALive || dataHolder.Value.Me.Effects.InFear)
        {
            DisablePathfinder();
            return TaskStatus.Failure;
        }

        if (dataHolder.Value.Enemy.Exist != _isTargetFinded)
        {
            _isTargetFinded = dataHolder.Value.Enemy.Exist;

            // Places the target 0.01 units ahead along the unit's facing, so the remaining path
            // has almost no length.
            dataHolder.Value.Me.Controller.PathFinder.target.position = (dataHolder.Value.Me.Controller.Transform.position + dataHolder.Value.Me.Controller.Transform.forward * 0.01f);
            // The repathRate is saved, set to 0 while canMove is switched off, and then restored.
            // Later users of this path finder therefore keep the configured rate.
            var repathRate = dataHolder.Value.Me.Controller.PathFinder.repathRate;
            dataHolder.Value.Me.Controller.PathFinder.repathRate = 0;
            dataHolder.Value.Me.Controller.PathFinder.canMove = false;
            dataHolder.Value.Me.Controller.PathFinder.repathRate = repathRate;

            DisablePathfinder();
            return TaskStatus.Success;
        }

        // EnemyInSight mirrors enemy presence while the unit steps back.
        dataHolder.Value.Me.Controller.Animator.SetBool("EnemyInSight", dataHolder.Value.Enemy.Exist);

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
                // If the enemy is still moving, with a velocity magnitude of 0.01 or more, the
                // task stays Running at the point. An enemy without a UnitPathFinder, or no enemy
                // at all, finishes at once.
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
        // The move order flag is cleared even when the controller or animator is missing.
        dataHolder.Value.Me.MovementSettings.IsMoveOrderRecieved = false;

        if (dataHolder.Value.Me.Controller == null || dataHolder.Value.Me.Controller.Animator == null)
            return;

        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_X, 0);
        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_Y, 0);
        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_SPEED, 0);
    }
}

/*
 * Runs a unit toward Movement.MovePoint as a Behavior Designer action while tracking whether an
 * enemy exists. OnStart configures the path finder, and ranged attackers with an enemy face the
 * enemy's root while they move. OnUpdate returns Failure on blocking states and Success when enemy
 * presence differs from the value held in _isTargetFinded. On arrival it may keep running until a
 * moving enemy stops. DisablePathfinder runs on every Success or Failure exit.
 */
using BehaviorDesigner.Runtime.Tasks;
using Mivezo.Game.Units;
using Mivezo.Network;
using Mivezo.UI.Game;
using UnityEngine;
using BehaviorDesigner.Runtime;

[TaskCategory("Mivezo/Movement")]
public class Run : Action
{
    public BehaviorDataHolderSharedVariable dataHolder;

    private const string ANIMATOR_VELOCITY_X = "VelocityX";
    private const string ANIMATOR_VELOCITY_Y = "VelocityY";
    private const string ANIMATOR_SPEED = "Speed";
    /// <summary>
    /// Holds the enemy presence seen at the last change. OnStart does not reset it, so the value
    /// carries over between runs of this task. Because it starts false, a first run with an enemy
    /// already present returns Success on its first unblocked tick, after storing true.
    /// </summary>
    private bool _isTargetFinded = false;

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
        dataHolder.Value.Me.Controller.PathFinder.speed = dataHolder.Value.Me.Movement.Speed;
        dataHolder.Value.Me.Controller.Model.Run();

        // This branch sets the final movement type. A ranged attacker with an enemy moves while
        // looking at the enemy root; all other units face their direction of travel.
        if (dataHolder.Value.Enemy.Exist && dataHolder.Value.Me.AttackSettings.IsRangeAttacker)
        {
            dataHolder.Value.Me.Controller.PathFinder.MovementType = UnitController.UnitMovementType.CustomLookPoint;
            dataHolder.Value.Me.Controller.PathFinder.CustomLookPoint = dataHolder.Value.Enemy.Root;
        }
        else
        {
            dataHolder.Value.Me.Controller.PathFinder.MovementType = UnitController.UnitMovementType.Forward;
        }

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

        // Besides stun, fear, death, disabled movement and a cutscene without CutSceneUnlock,
        // Enemy.IsReloadSlug also aborts the run with Failure.
        if (!dataHolder.Value.Me.MovementSettings.CanMove || dataHolder.Value.Me.Effects.InStun || (gameController.IsPlayCutScene && !dataHolder.Value.Me.UnitSettings.CutSceneUnlock)
            || dataHolder.Value.Enemy.IsReloadSlug || !dataHolder.Value.Me.UnitSettings.IsALive || dataHolder.Value.Me.Effects.InFear)
        {
            DisablePathfinder();
            return TaskStatus.Failure;
        }

        // Any change in enemy presence, gained or lost, records the new value and ends the run
        // with Success.
        if (dataHolder.Value.Enemy.Exist != _isTargetFinded)
        {
            _isTargetFinded = dataHolder.Value.Enemy.Exist;
            DisablePathfinder();
            return TaskStatus.Success;
        }

        if (dataHolder.Value.Enemy.Exist && dataHolder.Value.Me.AttackSettings.IsRangeAttacker)
        {
            // The look point is rewritten only when the enemy root differs, while the non-ranged
            // branch sets Forward again on every tick.
            if (dataHolder.Value.Me.Controller.PathFinder.CustomLookPoint != dataHolder.Value.Enemy.Root)
            {
                dataHolder.Value.Me.Controller.PathFinder.MovementType = UnitController.UnitMovementType.CustomLookPoint;
                dataHolder.Value.Me.Controller.PathFinder.CustomLookPoint = dataHolder.Value.Enemy.Root;
            }
        }
        else
        {
            dataHolder.Value.Me.Controller.PathFinder.MovementType = UnitController.UnitMovementType.Forward;
        }

        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_X, dataHolder.Value.Me.Controller.PathFinder.MoveVelocity.x);
        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_Y, dataHolder.Value.Me.Controller.PathFinder.MoveVelocity.z);
        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_SPEED, dataHolder.Value.Me.Controller.PathFinder.MoveVelocity.magnitude);

        // This is a squared distance: an offset of (3, 0, 4) gives 25, compared directly with
        // TargetReachedDistance.
        float distance = (dataHolder.Value.Me.Movement.MovePoint.position - dataHolder.Value.Me.Root.position).sqrMagnitude;
        if (distance <= dataHolder.Value.Me.MovementSettings.TargetReachedDistance)
        {
            // On arrival with an enemy that has a UnitPathFinder, the task stays Running while
            // that enemy's velocity magnitude is 0.01 or more. For example, 0.5 keeps it running
            // and 0.005 finishes it. An enemy without a UnitPathFinder, or no enemy at all,
            // finishes at once.
            if (dataHolder.Value.Enemy.Exist)
            {
                if (dataHolder.Value.Enemy.Root.GetComponent<UnitPathFinder>() != null)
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
        // Only the move order flag and the animator floats are reset here; the path finder's
        // canMove stays as OnStart set it.
        dataHolder.Value.Me.MovementSettings.IsMoveOrderRecieved = false;

        if (dataHolder.Value.Me.Controller == null || dataHolder.Value.Me.Controller.Animator == null)
            return;

        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_X, 0);
        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_Y, 0);
        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_SPEED, 0);
    }
}

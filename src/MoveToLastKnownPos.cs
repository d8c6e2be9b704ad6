/*
 * Moves a unit toward Movement.MovePoint as a Behavior Designer action. OnStart aims the shared
 * path finder at that point and starts the run animation. OnUpdate then returns Failure on any
 * blocking state and Success as soon as an enemy exists or the point is reached; otherwise it
 * stays Running. Every exit goes through DisablePathfinder, which clears the move order and
 * lost-target flags and zeroes the animator blend values.
 */
using BehaviorDesigner.Runtime.Tasks;
using Mivezo.Game.Units;
using Mivezo.Network;
using Mivezo.UI.Game;
using UnityEngine;
using BehaviorDesigner.Runtime;

[TaskCategory("Mivezo/Movement")]
public class MoveToLastKnownPos : Action
{
    /// <summary>
    /// Shared blackboard entry giving access to this unit (Me) and its current enemy; every method
    /// reads through its Value.
    /// </summary>
    public BehaviorDataHolderSharedVariable dataHolder;

    private const string ANIMATOR_VELOCITY_X = "VelocityX";
    private const string ANIMATOR_VELOCITY_Y = "VelocityY";
    private const string ANIMATOR_SPEED = "Speed";

    private bool _isTargetFinded = false;

    private GameController gameController;

    public override void OnStart()
    {
        if (gameController == null)
        {
            gameController = GameObject.FindObjectOfType<GameController>();
        }

        // Without a path finder the setup is skipped, and OnUpdate then returns Failure on its
        // first tick.
        if (dataHolder.Value.Me.Controller.PathFinder == null)
            return;

        dataHolder.Value.Me.Controller.PathFinder.pickNextWaypointDist = 2f;
        dataHolder.Value.Me.Controller.PathFinder.target = dataHolder.Value.Me.Movement.MovePoint;

        dataHolder.Value.Me.Controller.PathFinder.MovementType = UnitController.UnitMovementType.Forward;

        dataHolder.Value.Me.Controller.PathFinder.speed = dataHolder.Value.Me.Movement.Speed;
        dataHolder.Value.Me.Controller.Model.Run();

        dataHolder.Value.Me.Controller.PathFinder.canMove = true;
        dataHolder.Value.Me.Controller.PathFinder.canSearch = true;
        dataHolder.Value.Me.Controller.PathFinder.SearchPath();

        // The fallback runs after SearchPath, so a zero Movement.Speed ends up as a path finder
        // speed of 2.
        if (dataHolder.Value.Me.Controller.PathFinder.speed == 0)
        {
            dataHolder.Value.Me.Controller.PathFinder.speed = 2;
        }
    }

    public override TaskStatus OnUpdate()
    {
        // The move is aborted with Failure on any of these: no path finder, movement disallowed,
        // stun, fear, death, or a cutscene playing while this unit lacks CutSceneUnlock.
        if (dataHolder.Value.Me.Controller.PathFinder == null || !dataHolder.Value.Me.MovementSettings.CanMove 
            || dataHolder.Value.Me.Effects.InStun || (gameController.IsPlayCutScene && !dataHolder.Value.Me.UnitSettings.CutSceneUnlock)
            || !dataHolder.Value.Me.UnitSettings.IsALive || dataHolder.Value.Me.Effects.InFear)
        {
            DisablePathfinder();
            return TaskStatus.Failure;
        }

        else if(dataHolder.Value.Enemy.Exist)
        {
            // An enemy appearing ends the move with Success, even before the point is reached.
            DisablePathfinder();
            return TaskStatus.Success;
        }

        // Blend values follow the path finder velocity: world x and z feed VelocityX and
        // VelocityY, and the full vector length feeds Speed.
        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_X, dataHolder.Value.Me.Controller.PathFinder.MoveVelocity.x);
        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_Y, dataHolder.Value.Me.Controller.PathFinder.MoveVelocity.z);
        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_SPEED, dataHolder.Value.Me.Controller.PathFinder.MoveVelocity.magnitude);

        // This is a squared distance, so TargetReachedDistance is compared in squared units. An
        // offset of (3, 0, 4) gives 25, which counts as reached only if the setting is at least
        // 25.
        float distance = (dataHolder.Value.Me.Movement.MovePoint.position - dataHolder.Value.Me.Root.position).sqrMagnitude;
        if (distance <= dataHolder.Value.Me.MovementSettings.TargetReachedDistance)
        {
            dataHolder.Value.Me.Movement.StepBackAfterAttack = false;

            DisablePathfinder();
            return TaskStatus.Success;
        }

        return TaskStatus.Running;
    }

    private void DisablePathfinder()
    {
        // These flags are reset before the controller check, so they are cleared even when the
        // animator cannot be reached.
        dataHolder.Value.Me.MovementSettings.IsMoveOrderRecieved = false;
        dataHolder.Value.Enemy.IsTargetLost = false;
        dataHolder.Value.Me.UnitSettings.DelayAfterLoseTarget = true;

        if (dataHolder.Value.Me.Controller == null || dataHolder.Value.Me.Controller.Animator == null)
            return;

        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_X, 0);
        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_Y, 0);
        dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_SPEED, 0);
    }
}

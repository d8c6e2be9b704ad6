using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// Tells the tree what kind of point the unit goes to next (the point tasks then place it), so the
/// move can take the speed of that kind: a patrol point is walked at the patrol speed.
/// </summary>
[TaskCategory("Mivezo/MovePoint")]
public class SelectPointToMove : Action
{
    public enum SelectMoveTargetType
    {
        None,
        PatrolPoint,
        FearPoint,
        RetreatPoint,
        StepBackPoint,
        MeleeAttackPoint,
        RangeAttackPoint,
        LastKnownPoint,
        AntiJamPoint
    }

    public SelectMoveTargetType targetType;
    public MoveTargetTypeSharedVariable moveTargetType;

    public override TaskStatus OnUpdate()
    {
        moveTargetType.Value = targetType;
        return TaskStatus.Success;
    }
}

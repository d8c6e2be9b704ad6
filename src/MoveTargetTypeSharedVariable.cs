using BehaviorDesigner.Runtime;

/// <summary>
/// The behaviour tree's variable that tells what kind of point the unit was last sent to.
/// </summary>
[System.Serializable]
public class MoveTargetTypeSharedVariable : SharedVariable<SelectPointToMove.SelectMoveTargetType>
{
}

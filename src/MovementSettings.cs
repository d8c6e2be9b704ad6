/// <summary>
/// How a unit may move: whether it may, its patrol path, its own walk and patrol speeds, when it has
/// reached a point (squared distance), and its chances to step back or run.
/// </summary>
[System.Serializable]
public class MovementSettings
{
    public bool CanMove = true;
    public bool CanPatrol = true;
    public PatrolPathHolder PatrolPath;
    public bool IsMoveOrderRecieved;
    public bool UseCustomWalkSpeed;
    public float CustomWalkSpeed;
    public bool UseCustomPatrolSpeed;
    public float CustomPatrolSpeed;
    public float TargetReachedDistance = 0.26f;
    public bool StepBackAfterAttack;
    public int StepBackChance;
    public int ReloadRunChance;
    public bool AdvancedMovement;
}

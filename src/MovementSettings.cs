/// <summary>
/// How a unit may move: whether it may, its patrol path, its own walk and patrol speeds, when it has
/// reached a point (squared distance), its chance (0 to 1) to step back after a bite and its chance (in
/// percent) to run while its enemy loads a slug.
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
    public float StepBackChance;
    public int ReloadRunChance;
    public bool AdvancedMovement;
}

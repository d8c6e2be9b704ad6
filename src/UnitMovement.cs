using UnityEngine;

/// <summary>
/// A unit's move under way: the point it goes to and at what speed. A move order is its settings' own
/// flag, so the order that tasks read here is the one they clear there.
/// </summary>
[System.Serializable]
public class UnitMovement
{
    public Transform MovePoint;
    public float Speed;
    public bool StepBackAfterAttack;

    private readonly MovementSettings _settings;

    public UnitMovement(MovementSettings settings)
    {
        _settings = settings;
    }

    public bool IsMoveOrderRecieved
    {
        get { return _settings.IsMoveOrderRecieved; }
        set { _settings.IsMoveOrderRecieved = value; }
    }
}

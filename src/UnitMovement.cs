using UnityEngine;

/// <summary>
/// A unit's move under way: the point it goes to and at what speed.
/// </summary>
[System.Serializable]
public class UnitMovement
{
    public Transform MovePoint;
    public float Speed;
    public bool StepBackAfterAttack;
    public bool IsMoveOrderRecieved;
}

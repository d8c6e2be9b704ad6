using Mivezo.Game.Units;
using UnityEngine;

/// <summary>
/// The enemy's side of a unit's behaviour data: who it is, where to hit it, and what the tree has
/// learnt of it (knocked down, loading a slug, lost from view).
/// </summary>
[System.Serializable]
public class BehaviorEnemyData
{
    public UnitController Controller;
    public Transform AttackTargetPoint;
    public bool IsFallDown;
    public bool IsReloadSlug;
    public bool IsTargetLost;
    public Vector3 LastKnownPos;

    public Transform Root
    {
        get { return Controller != null ? Controller.Transform : null; }
    }

    public bool Exist
    {
        get { return Controller != null && Controller.Model != null && !Controller.Model.IsDead(); }
    }
}

using Mivezo.Game.Units;
using Mivezo.Game.Units.AreaTrigger;
using UnityEngine;

/// <summary>
/// A unit's own side of its behaviour data: the unit, its settings and its state of attack, effects
/// and movement.
/// </summary>
[System.Serializable]
public class BehaviorUnitData
{
    public UnitController Controller;
    public Transform Root;
    public UnitSettings UnitSettings = new UnitSettings();
    public AttackSettings AttackSettings = new AttackSettings();
    public UnitAttack Attack = new UnitAttack();
    public UnitEffects Effects = new UnitEffects();
    public MovementSettings MovementSettings = new MovementSettings();
    public UnitMovement Movement;

    public BehaviorUnitData()
    {
        Movement = new UnitMovement(MovementSettings);
    }

    public ViewAreaTrigger ViewAreaTrigger
    {
        get { return Controller != null ? Controller.ViewArea : null; }
    }

    /// <summary>
    /// Whether the unit is on its way somewhere: its path finder moves it and has not reached its
    /// target.
    /// </summary>
    public bool IsMovingInProrgess
    {
        get
        {
            if (Controller == null || Controller.PathFinder == null)
            {
                return false;
            }
            UnitPathFinder pathFinder = Controller.PathFinder;
            return pathFinder.enabled && pathFinder.canMove && pathFinder.target != null && !pathFinder.TargetReached;
        }
    }
}

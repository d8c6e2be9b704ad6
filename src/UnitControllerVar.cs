using BehaviorDesigner.Runtime;
using Mivezo.Game.Units;

/// <summary>
/// The behaviour tree's variable that holds a unit's controller.
/// </summary>
[System.Serializable]
public class UnitControllerVar : SharedVariable<UnitController>
{
    public static implicit operator UnitControllerVar(UnitController value)
    {
        UnitControllerVar variable = new UnitControllerVar();
        variable.Value = value;
        return variable;
    }
}

using BehaviorDesigner.Runtime;

/// <summary>
/// The behaviour tree's variable through which its tasks reach the unit's BehaviorDataHolder.
/// </summary>
[System.Serializable]
public class BehaviorDataHolderSharedVariable : SharedVariable<BehaviorDataHolder>
{
    public static implicit operator BehaviorDataHolderSharedVariable(BehaviorDataHolder value)
    {
        BehaviorDataHolderSharedVariable variable = new BehaviorDataHolderSharedVariable();
        variable.Value = value;
        return variable;
    }
}

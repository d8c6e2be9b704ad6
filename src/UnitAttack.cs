/// <summary>
/// A unit's attack under way: the squared distance it attacks from, and whether its blaster's timing
/// changed since the reload began.
/// </summary>
[System.Serializable]
public class UnitAttack
{
    public float AttackDistanceSQR;
    public bool ReloadCoefChanged;
    public bool IsMecanimSubscribed;
}

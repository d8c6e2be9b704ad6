/// <summary>
/// The effects a unit is under that its behaviour tree heeds.
/// </summary>
[System.Serializable]
public class UnitEffects
{
    public bool InFear;
    public bool InStun;
}

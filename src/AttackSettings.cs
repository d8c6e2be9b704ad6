/// <summary>
/// How a unit attacks: from range with its blaster, or up close; whether it may shoot, and slugs too.
/// </summary>
[System.Serializable]
public class AttackSettings
{
    public bool IsRangeAttacker = true;
    public bool CanShoot = true;
    public bool AdvancedSlugShooting;
}

/// <summary>
/// A unit's life as its behaviour tree sees it: alive or not, free to act in a cut scene, waiting after
/// losing its target.
/// </summary>
[System.Serializable]
public class UnitSettings
{
    public bool IsALive = true;
    public bool CutSceneUnlock;
    public bool DelayAfterLoseTarget;
}

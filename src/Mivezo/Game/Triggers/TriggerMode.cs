namespace Mivezo.Game.Triggers
{
    /// <summary>
    /// When a trigger acts: once when something of its layers enters, or each frame while something
    /// is inside.
    /// </summary>
    public enum TriggerMode
    {
        OnEnter = 0,
        OnStay = 1
    }
}

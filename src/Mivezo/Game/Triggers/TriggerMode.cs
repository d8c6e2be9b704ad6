namespace Mivezo.Game.Triggers
{
    /// <summary>
    /// Which trigger message sets a trigger off: a collider entering, leaving, or staying inside.
    /// </summary>
    public enum TriggerMode
    {
        OnEnter = 0,
        OnExit = 1,
        OnStay = 2
    }
}

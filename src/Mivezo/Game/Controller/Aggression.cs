namespace Mivezo.Game.Controller
{
    /// <summary>
    /// How an animal meets the player: it leaves him be, it answers an attack, or it attacks first.
    /// </summary>
    public enum Aggression
    {
        Passive = 0,
        Neutral = 1,
        Aggressive = 2
    }
}

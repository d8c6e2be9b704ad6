namespace Mivezo.Multiplayer
{
    public enum MatchmakingType
    {
        // Any quick match that waits for a player, or a new one.
        Random,
        // The room of the foe picked in the lobby.
        OneVsOne,
        // The room of a private game's code.
        Private
    }
}

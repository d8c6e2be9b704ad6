namespace Mivezo.Multiplayer
{
    public static class GamemodeManager
    {
        private static Gamemode _currentGamemode;

        /// <summary>
        /// The game mode of the map being played, or null; one destroyed with its map reads as none.
        /// </summary>
        public static Gamemode CurrentGamemode
        {
            get { return _currentGamemode != null ? _currentGamemode : null; }
            set { _currentGamemode = value; }
        }
    }
}

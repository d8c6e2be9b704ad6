using TinyTeam.Debuger;

namespace Mivezo.Domain.App.Statistics
{
    /// <summary>
    /// The developer console as the game's services reach it: commands typed there call back into
    /// the service that registered them.
    /// </summary>
    public static class Debuger
    {
        public static class Console
        {
            public static void RegisterCommand(string command, CommandCallback callback, string description)
            {
                TinyTeam.Debuger.Console.RegisterCommand(command, callback, description);
            }
        }
    }
}

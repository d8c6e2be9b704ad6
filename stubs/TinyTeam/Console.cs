// Stand-in for TinyTeam's developer console (TinyTeam.Debuger): the commands the game registers, kept by name
// with their callbacks (called with the typed words, the command's name first); no one types them here.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace TinyTeam.Debuger
{
    public delegate object CommandCallback(string[] args);

    public static class Console
    {
        private static readonly Dictionary<string, CommandCallback> _commands = new Dictionary<string, CommandCallback>();

        [ModuleInitializer]
        internal static void ForgetOnRestart()
        {
            Engine.LibraryReset += _commands.Clear;
        }

        public static void RegisterCommand(string command, CommandCallback callback, string description)
        {
            _commands[command] = callback;
        }

        public static void UnRegisterCommand(string command)
        {
            _commands.Remove(command);
        }
    }
}

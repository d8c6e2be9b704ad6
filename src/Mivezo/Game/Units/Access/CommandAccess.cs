using CytaVan.Core.Command;
using UnityEngine;

namespace Mivezo.Game.Units.Access
{
    /// <summary>
    /// Runs commands straight from a unit's object.
    /// </summary>
    public static class CommandAccess
    {
        public static T ExecuteOn<T>(this GameObject target, params object[] args) where T : MonoCommand
        {
            return MonoCommand.ExecuteOn<T>(target, args);
        }
    }
}

using System;

namespace CytaVan.Core.Command
{
    /// <summary>
    /// A command so marked runs at most once on an object: executing it again there starts the running
    /// one over with the new arguments instead of adding another.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class SingletonCommandAttribute : Attribute
    {
    }
}

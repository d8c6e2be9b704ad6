using System;

namespace CytaVan.Core.Command
{
    /// <summary>
    /// An object holds at most one command of the marked type; executing it again restarts the
    /// one that runs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class SingletonCommandAttribute : Attribute
    {
    }
}

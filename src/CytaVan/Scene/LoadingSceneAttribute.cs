using System;

namespace CytaVan.Scene
{
    /// <summary>
    /// Marks the scene controller of the scene shown between two scenes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class LoadingSceneAttribute : Attribute
    {
    }
}

using System;

namespace CytaVan.Scene
{
    /// <summary>
    /// Names the asset bundle that a scene's content comes from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class BundleSceneAttribute : Attribute
    {
        public BundleSceneAttribute(string bundle, bool isRequired)
        {
        }
    }
}

using System;

namespace CytaVan.Scene
{
    /// <summary>
    /// Names the asset bundle that a scene's content comes from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class BundleSceneAttribute : Attribute
    {
        private readonly string _bundle;
        private readonly bool _isRequired;

        public BundleSceneAttribute(string bundle, bool isRequired)
        {
            _bundle = bundle;
            _isRequired = isRequired;
        }
    }
}

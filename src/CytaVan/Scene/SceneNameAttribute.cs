/*
 * Attaches a scene name and a multiplayer flag to a scene controller class; readers get them back
 * through Name and IsMultiplayer.
 */
using System;

namespace CytaVan.Scene
{
    /// <summary>
    /// Names the scene that a scene controller runs in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SceneNameAttribute : Attribute
    {
        private readonly string _name;
        private readonly bool _isMultiplayer;

        /// <summary>
        /// With the defaults, [SceneName("Menu")] gives Name "Menu" and IsMultiplayer false.
        /// </summary>
        public SceneNameAttribute(string name, string bundle = "", bool isAdditive = false, bool isMultiplayer = false)
        {
            _name = name;
            _isMultiplayer = isMultiplayer;
        }

        public string Name
        {
            get { return _name; }
        }

        public bool IsMultiplayer
        {
            get { return _isMultiplayer; }
        }
    }
}

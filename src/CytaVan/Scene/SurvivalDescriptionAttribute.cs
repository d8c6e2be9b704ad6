using System;

namespace CytaVan.Scene
{
    /// <summary>
    /// Describes a survival map: the localization key of its title and the sprite of its preview.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SurvivalDescriptionAttribute : Attribute
    {
        private readonly string _titleKey;
        private readonly string _previewKey;

        public SurvivalDescriptionAttribute(string titleKey, string objectiveKey, string previewKey)
        {
            _titleKey = titleKey;
            _previewKey = previewKey;
        }

        public string TitleKey
        {
            get { return _titleKey; }
        }

        public string PreviewKey
        {
            get { return _previewKey; }
        }
    }
}

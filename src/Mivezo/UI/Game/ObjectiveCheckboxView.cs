using CytaVan.Core;
using CytaVan.UI;
using UnityEngine;

namespace Mivezo.UI.Game
{
    /// <summary>
    /// An objective's line on the objectives panel: its text and a box that is empty, ticked or
    /// crossed.
    /// </summary>
    public class ObjectiveCheckboxView : UIView
    {
        private const string SPRITE_UNSET = "checkbox_empty";
        private const string SPRITE_CHECKED = "checkbox_checked";
        private const string SPRITE_FAILED = "checkbox_failed";

        [SerializeField]
        private TextMesh _message;

        [SerializeField]
        private tk2dSprite _checkbox;

        public string Message
        {
            get { return _message.text; }
        }

        /// <summary>
        /// Shows the text of the key.
        /// </summary>
        public void SetMessage(string key)
        {
            _message.text = MonoSingleton<Localization>.Instance.GetValueByKey(key);
        }

        public void SetState(ObjectiveCheckboxState state)
        {
            switch (state)
            {
                case ObjectiveCheckboxState.Checked:
                    _checkbox.SetSprite(SPRITE_CHECKED);
                    break;
                case ObjectiveCheckboxState.Failed:
                    _checkbox.SetSprite(SPRITE_FAILED);
                    break;
                default:
                    _checkbox.SetSprite(SPRITE_UNSET);
                    break;
            }
        }
    }
}

/*
 * Starts hidden, shows itself with optional localized text, and raises OnOkClickEvent on OK. Close
 * does nothing, so a subscriber must hide it.
 */
namespace Mivezo.UI.Popup
{
    using CytaVan.Core;
    using CytaVan.UI;
    using System;
    using UnityEngine;

    public class PopupItemsWarningView : PopupView
    {
        [SerializeField]
        private TextMesh _localizedMesh;

        public event Action OnOkClickEvent;

        protected override void OnStart()
        {
            gameObject.SetActive(false);
        }



        public void OnBtnOkClick()
        {
            if (OnOkClickEvent != null)
            {
                OnOkClickEvent();
            }
        }

        public void Show(string localizationKey)
        {
            gameObject.SetActive(true);
            // A null or empty key keeps the text the mesh already has.
            _localizedMesh.text = string.IsNullOrEmpty(localizationKey) ? _localizedMesh.text :
                MonoSingleton<Localization>.Instance.GetValueByKey(localizationKey);
        }

        /// <summary>
        /// Empty, so the base close does not run; hiding is left to event handlers.
        /// </summary>
        public override void Close() { }
    }
}

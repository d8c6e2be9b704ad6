using System;
using CytaVan.Core;
using CytaVan.UI;
using UnityEngine;

namespace Mivezo.UI.Popup
{
    /// <summary>
    /// Asks the player whether to pass up an offer: a localized title and message, an accept button
    /// that runs the given action and a decline button that goes back to the offer. It starts hidden.
    /// </summary>
    public class PopupConfirmOfferIgnoringView : PopupView
    {
        [SerializeField]
        private TextMesh _lblTitle;

        [SerializeField]
        private TextMesh _lblMessage;

        private Action _onAccept;

        protected override void OnCreate()
        {
            gameObject.SetActive(false);
        }

        public void Show(string titleKey, string messageKey, Action onAccept)
        {
            _onAccept = onAccept;
            if (_lblTitle != null)
            {
                _lblTitle.text = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey(titleKey);
            }
            if (_lblMessage != null)
            {
                _lblMessage.text = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey(messageKey);
            }
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Called by name from the accept button.
        /// </summary>
        private void OnBtnAcceptClick()
        {
            Close();
            if (_onAccept != null)
            {
                _onAccept();
            }
        }

        /// <summary>
        /// Called by name from the decline button: the offer stays open.
        /// </summary>
        private void OnBtnDeclineClick()
        {
            Close();
        }
    }
}

using System;
using CytaVan.Core;
using CytaVan.UI;
using UnityEngine;

namespace Mivezo.UI.Popup
{
    /// <summary>
    /// Asks the player to confirm: shows a localized message with an accept and a decline button.
    /// It starts hidden; Show opens it.
    /// </summary>
    public class PopupConfirmView : PopupView
    {
        [SerializeField]
        private TextMesh _lblMessage;

        private Action _onAccept;
        private Action _onDecline;
        private bool _closeOnAccept;
        private bool _closeOnDecline;

        public event Action<Action> OnDeclineEvent;

        protected override void OnCreate()
        {
            gameObject.SetActive(false);
        }

        public void Show(string messageKey, Action onAccept, Action onDecline = null, bool closeOnAccept = true, bool closeOnDecline = true)
        {
            _onAccept = onAccept;
            _onDecline = onDecline;
            _closeOnAccept = closeOnAccept;
            _closeOnDecline = closeOnDecline;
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
            if (_closeOnAccept)
            {
                Close();
            }
            if (_onAccept != null)
            {
                _onAccept();
            }
        }

        /// <summary>
        /// Called by name from the decline button.
        /// </summary>
        private void OnBtnDeclineClick()
        {
            if (_closeOnDecline)
            {
                Close();
            }
            if (_onDecline != null)
            {
                _onDecline();
            }
            if (OnDeclineEvent != null)
            {
                OnDeclineEvent(_onDecline);
            }
        }
    }
}

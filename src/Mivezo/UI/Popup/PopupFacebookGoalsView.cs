/*
 * Drives a popup listing four social actions (login, like, share, invite), each with a state
 * widget that shows an enabled button, a disabled button or a completion checkbox. Button handlers
 * raise events for the caller to handle. The caller sets each action's look through the state-view
 * properties. OnStart hides the popup so it stays hidden until something activates it. Close runs
 * the close handlers once, drops them and hides the object, so close subscribers must be attached
 * again before each opening.
 */
namespace Mivezo.UI.Popup
{
    using CytaVan.UI;
    using CytaVan.UI.Windows;
    using System;
    using UnityEngine;

    public class PopupFacebookGoalsView : PopupView
    {
        [SerializeField]
        private GameObject _walletView;

        [SerializeField]
        private FacebookActionStateView _loginStateView;
        [SerializeField]
        private FacebookActionStateView _likeStateView;
        [SerializeField]
        private FacebookActionStateView _shareStateView;
        [SerializeField]
        private FacebookActionStateView _inviteStateView;

        /// <summary>
        /// Cleared in Close right after it is raised, so a handler fires for at most one close.
        /// </summary>
        public event Action OnCloseEvent;

        public event Action OnLoginEvent;

        public event Action OnLikeEvent;

        public event Action OnShareEvent;

        public event Action OnInviteEvent;

        public GameObject WalletView
        {
            get
            {
                return _walletView;
            }
        }

        public FacebookActionStateView LoginStateView
        {
            get
            {
                return _loginStateView;
            }
        }

        public FacebookActionStateView LikeStateView
        {
            get
            {
                return _likeStateView;
            }
        }

        public FacebookActionStateView ShareStateView
        {
            get
            {
                return _shareStateView;
            }
        }

        public FacebookActionStateView InviteStateView
        {
            get
            {
                return _inviteStateView;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        public void OnBtnCloseClick()
        {
            Close();
        }

        /// <summary>
        /// Deactivates the popup at start; it stays hidden until another caller sets it active.
        /// </summary>
        protected override void OnStart()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Handlers run before the object is hidden. Setting the event to null makes a second Close
        /// call fire nothing until new handlers subscribe.
        /// </summary>
        public override void Close()
        {
            if (OnCloseEvent != null)
            {
                OnCloseEvent();
            }

            OnCloseEvent = null;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The null check lets the button be pressed with no subscriber without throwing; the like,
        /// share and invite handlers below follow the same pattern.
        /// </summary>
        private void OnBtnLoginClick()
        {
            if (OnLoginEvent != null)
            {
                OnLoginEvent();
            }
        }

        private void OnBtnLikeClick()
        {
            if (OnLikeEvent != null)
            {
                OnLikeEvent();
            }
        }

        private void OnBtnShareClick()
        {
            if (OnShareEvent != null)
            {
                OnShareEvent();
            }
        }

        private void OnBtnInviteClick()
        {
            if (OnInviteEvent != null)
            {
                OnInviteEvent();
            }
        }

        /// <summary>
        /// Serializable so its three objects can be assigned in the Inspector. Each Set method
        /// leaves exactly one of the three active. The properties return copies of the struct, but
        /// the methods only call SetActive on the shared GameObject references, so calling them on
        /// a copy still changes the scene.
        /// </summary>
        [Serializable]
        public struct FacebookActionStateView
        {
            public GameObject ButtonEnabled;
            public GameObject ButtonDisabled;
            public GameObject CompleteCheckbox;

            public void SetEnabledState()
            {
                ButtonEnabled.SetActive(true);
                ButtonDisabled.SetActive(false);
                CompleteCheckbox.SetActive(false);
            }

            public void SetDisabledState()
            {
                ButtonEnabled.SetActive(false);
                ButtonDisabled.SetActive(true);
                CompleteCheckbox.SetActive(false);
            }

            /// <summary>
            /// Hides both buttons and shows only the checkbox.
            /// </summary>
            public void SetRewardedState()
            {
                ButtonEnabled.SetActive(false);
                ButtonDisabled.SetActive(false);
                CompleteCheckbox.SetActive(true);
            }
        }
    }
}

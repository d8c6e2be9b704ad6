using System;
using CytaVan.UI;
using Mivezo.Configuration;

namespace Mivezo.UI.Popup
{
    /// <summary>
    /// A popup that shows one in-app announcement. Open fills it with the announcement and the
    /// action that learns how the player answered it; the player's answer closes it.
    /// </summary>
    public class PopupAnnouncementView : PopupView
    {
        protected AnnouncementContents _content;

        protected Action<AnnounceStatus> _onClose;

        /// <summary>
        /// True when the announcement is an offer behind a badge rather than a popup of its own.
        /// </summary>
        protected bool _isBadgeOffer;

        public event Action OnCloseEvent;

        public virtual void Open(AnnouncementContents content, Action<AnnounceStatus> onClose, bool isBadge = false)
        {
            _content = content;
            _onClose = onClose;
            _isBadgeOffer = isBadge;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Closing, by Back or otherwise, is the player turning the announcement down.
        /// </summary>
        public override void Close()
        {
            OnBtnCloseClick();
        }

        /// <summary>
        /// Called by name from the close button.
        /// </summary>
        protected virtual void OnBtnCloseClick()
        {
            if (_onClose != null)
            {
                _onClose(AnnounceStatus.Ignored);
            }
            OnClose();
        }

        /// <summary>
        /// Hides the popup once the player's answer is told.
        /// </summary>
        protected void OnClose()
        {
            if (OnCloseEvent != null)
            {
                OnCloseEvent();
            }
            gameObject.SetActive(false);
        }
    }
}

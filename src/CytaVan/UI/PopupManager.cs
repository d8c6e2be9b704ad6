using System;
using System.Collections.Generic;
using CytaVan.Core;

namespace CytaVan.UI
{
    /// <summary>
    /// Knows the popups of the loaded scenes and which are showing, the last shown on top.
    /// </summary>
    public class PopupManager : DonDestroyMonoSingleton<PopupManager>
    {
        private readonly List<PopupView> _registered = new List<PopupView>();
        private readonly List<PopupView> _showing = new List<PopupView>();

        public event Action<PopupView> OnPopupClose;

        public bool IsShowing
        {
            get
            {
                _showing.RemoveAll(p => p == null);
                return _showing.Count > 0;
            }
        }

        public void Register(PopupView popup)
        {
            _registered.RemoveAll(p => p == null);
            if (!_registered.Contains(popup))
            {
                _registered.Add(popup);
            }
        }

        /// <summary>
        /// The registered popup of type T that is still alive, or null.
        /// </summary>
        public T GetRegisteredPopup<T>() where T : PopupView
        {
            _registered.RemoveAll(p => p == null);
            foreach (PopupView popup in _registered)
            {
                if (popup is T)
                {
                    return (T)popup;
                }
            }
            return null;
        }

        public PopupView GetCurrentPopup()
        {
            return IsShowing ? _showing[_showing.Count - 1] : null;
        }

        /// <summary>
        /// Closes the popup on top; the one below, if any, is then the current one.
        /// </summary>
        public void CloseCurrentPopup()
        {
            PopupView popup = GetCurrentPopup();
            if (popup != null)
            {
                popup.Close();
            }
        }

        public void OnShow(PopupView popup)
        {
            _showing.Remove(popup);
            _showing.Add(popup);
        }

        public void OnHide(PopupView popup)
        {
            if (_showing.Remove(popup) && OnPopupClose != null)
            {
                OnPopupClose(popup);
            }
        }
    }
}

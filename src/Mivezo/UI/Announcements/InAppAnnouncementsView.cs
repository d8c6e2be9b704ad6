/*
 * Builds announcement popups from prefabs picked by announcement type, and runs a badge that opens
 * a discount offer panel. CreateAnnounce picks a prefab, turns on the background shadow, places a
 * new instance under the container and opens it with the caller's close callback. SetBadgeOffer
 * fills one cached badge popup, creating it on first use, and then shows the badge; a null
 * announcement hides the badge. Clicking the badge shows the shadow, blocks shop scrolling and
 * slides the badge in, and HideBadgeOffer slides it out and undoes those steps once the tween
 * ends.
 */
using System;
using System.Linq;
using UnityEngine;
using CytaVan.UI;
using Mivezo.UI.Popup;
using Mivezo.Configuration;
using Mivezo.Domain.App.Settings;
using DG.Tweening;


namespace Mivezo.UI.Announcements
{
    public class InAppAnnouncementsView : UIView
    {
        /// <summary>
        /// Each popup prefab must carry a PopupAnnouncementView, because the GetComponent result is
        /// opened directly.
        /// </summary>
        [SerializeField] private GameObject _prefOneItemPopup;
        [SerializeField] private GameObject _prefMoreItemsPopup;
        [SerializeField] private GameObject _prefDiscountPopup;
        [SerializeField] private GameObject _prefAssistantUnlockPopup;
        [SerializeField] private GameObject _prefLowBalancePopup;
        [SerializeField] private GameObject _prefRewardMultiplierPopup;
        [SerializeField] private Transform _parentContainer;
        [SerializeField] private Transform _parentBadge;
        [SerializeField] private Transform _parentBadgeOffer;
        [SerializeField] private GameObject _bgShadow;
        [SerializeField] private ScrollController _shopScroll;

        /// <summary>
        /// Holds only the popup from the latest CreateAnnounce call; each call replaces the
        /// reference.
        /// </summary>
        PopupAnnouncementView _popupView;
        /// <summary>
        /// Created on the first non-null SetBadgeOffer and reused by later calls.
        /// </summary>
        PopupAnnouncementView _badgeAnnouncementView;

        //= FUNCTIONS =================================================================

        /** CreateAnnounce
         * method, that create an announce according to input param
         */
        public void CreateAnnounce(AnnouncementContents contents, Action<AnnounceStatus> onClose)
        {
            // Used for any announcement type the switch does not list.
            var prefAnnounce = _prefMoreItemsPopup;

            switch (contents.AnnouncementType)
            {
                case AnnouncementType.Unlock:
                    // Only a count of exactly one picks the single-item layout, so 3 entries or 0
                    // entries both give the multi-item popup.
                    prefAnnounce = contents.ListContents.Count() == 1 ? _prefOneItemPopup : _prefMoreItemsPopup;
                    break;
                case AnnouncementType.UnlockAssistant:
                    prefAnnounce = _prefAssistantUnlockPopup;
                    break;
                case AnnouncementType.LimitedOffer:
                // All three offer types share the discount prefab.
                case AnnouncementType.SpecialOffer:
                case AnnouncementType.VipOffer:
                    prefAnnounce = _prefDiscountPopup;
                    break;
                case AnnouncementType.LowBalance:
                    prefAnnounce = _prefLowBalancePopup;
                    break;
                case AnnouncementType.RewardMultiplier:
                    prefAnnounce = _prefRewardMultiplierPopup;
                    break;
            }

            SetBGShadow();
            var announceView = Instantiate(prefAnnounce);
            // Assigning parent keeps world position, so localPosition is reset afterwards to put
            // the popup at the container's origin.
            announceView.transform.parent = _parentContainer;
            announceView.transform.localPosition = Vector3.zero;
            _popupView = announceView.GetComponent<PopupAnnouncementView>();
            _popupView.Open(contents, onClose, false);
        }

        /** SetBadgeOffer
         * method, that set the badge holder on the screen
         */
        public void SetBadgeOffer(AnnouncementContents announce, Action<AnnounceStatus> onClose)
        {
            if (announce != null)
            {
                // A later offer refills the existing badge popup instead of creating a second one.
                if(_badgeAnnouncementView != null){
                    _badgeAnnouncementView.Open(announce, onClose, true);
                }
                else
                {
                    var announceView = Instantiate(_prefDiscountPopup);
                    announceView.transform.parent = _parentBadgeOffer;
                    announceView.transform.localPosition = Vector3.zero;
                    _badgeAnnouncementView = announceView.GetComponent<PopupAnnouncementView>();
                    _badgeAnnouncementView.Open(announce, onClose, true);
                }
                // The badge is shown in both branches; a null announcement only hides it and keeps
                // the cached popup.
                SetBadge();
            }
            else { SetBadge(false); }
        }

        /** SetBadge
         * method, that shows or hides the badge holder on the screen
         */
        public void SetBadge(bool enable = true)
        {
            _parentBadge.gameObject.SetActive(enable);
        }

        //## EVENTS =================================================================

        /** OnBadgeClick
         * method, catch the event when player click on the badge holder
         */
        private void OnBadgeClick()
        {
            SetBGShadow(true);
            if (_shopScroll != null)
            {
                // Scrolling stays blocked until HideBadgeOffer's tween completes.
                _shopScroll.allowInput = false;
            }

            _parentBadgeOffer.gameObject.SetActive(true);
            // SetUpdate(true) makes the 0.33 second slide run even when Time.timeScale is zero.
            _parentBadge.DOLocalMoveY(3.84f, 0.33f, false).SetUpdate(true)
            .SetEase(Ease.OutBack).OnComplete(() =>
            {
                return;
            });
        }

        public void HideBadgeOffer()
        {
            // The panel, scroll input and shadow are reset only in OnComplete, so they stay active
            // for the whole slide.
            _parentBadge.DOLocalMoveY(10.85f, 0.33f, false).SetUpdate(true)
            .SetEase(Ease.InBack).OnComplete(() =>
            {
                _parentBadgeOffer.gameObject.SetActive(false);
                if (_shopScroll != null)
                {
                    _shopScroll.allowInput = true;
                }

                SetBGShadow(false);
            });
        }

        //## SET =================================================================

        public void SetBGShadow(bool isEnable = true)
        {
            // Shared by the popup and badge paths, so hiding it here also removes the shadow
            // behind an open CreateAnnounce popup.
            _bgShadow.SetActive(isEnable);
        }
    }
}

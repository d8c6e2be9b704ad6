/*
 * Fills an announcement popup from AnnouncementContents: localized texts, discount label, header
 * badges, character icon, store price and a scrollable list with one row per slug, blaster, armor
 * and ally. Rows are instantiated from a prefab, stacked downward at a fixed spacing, and the
 * scroll length grows with each one. Every close path reports to the _onClose callback: Done after
 * a purchase or item-details click, Ignored otherwise. When a confirmation popup was fetched,
 * closing asks first. Badge offers are closed at once and their slide-in animation snapped to its
 * end.
 */
namespace Mivezo.UI.Popup
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Mivezo.InAppPurchases;
    using Domain.App.Settings;
    using Configuration;

    public class PopupGuideAnnouncementView : PopupAnnouncementView
    {
        /// <summary>
        /// Vertical spacing between rows in local units. Row n sits at y = -n * 1.82; after three
        /// rows the third is at y = -3.64 and the content length is 5.46.
        /// </summary>
        protected const float ItemOffset = 1.82f;

        [SerializeField]
        protected GameObject _listItemPrefab;

        [SerializeField]
        protected tk2dButton _buyButton;

        [SerializeField]
        protected TextMesh _buyPrice;

        [SerializeField]
        protected TextMesh _discountAmount;

        [SerializeField]
        protected TextMesh _discountAmountShade;

        [SerializeField]
        protected tk2dButton _closeButton;

        [SerializeField]
        protected TextMesh _titleText;

        [SerializeField]
        protected TextMesh _offerText;

        [SerializeField]
        protected TextMesh _specTitleText;

        [SerializeField]
        protected TextMesh _specOfferText;

        [SerializeField]
        protected Transform _listContainer;

        [SerializeField]
        protected tk2dUIScrollableArea _scrollableArea;

        [SerializeField]
        protected GameObject _prontoIcon;

        [SerializeField]
        protected GameObject _trixieIcon;

        [SerializeField]
        protected GameObject _kordIcon;

        [SerializeField]
        protected GameObject _specialOfferBadge;

        [SerializeField]
        protected GameObject _orangeBadge;

        [SerializeField]
        protected GameObject _discountBadge;

        [SerializeField]
        protected GameObject _hitBadge;

        [SerializeField]
        protected GameObject _newBadge;

        [SerializeField]
        protected GameObject _vipBadge;

        [SerializeField]
        protected MoveAnimUI _appearingAnimation;

        /// <summary>
        /// Fetched only for SpecialOffer, None and VipOffer announcements; when non-null, closing
        /// shows it before reporting Ignored.
        /// </summary>
        private PopupConfirmOfferIgnoringView _popupConfirm;

        /// <summary>
        /// Rows in creation order; the count at creation time sets each row's position.
        /// </summary>
        protected List<GameObject> _listItems = new List<GameObject>();


        public override void Open(AnnouncementContents content, Action<AnnounceStatus> onClose, bool isBadge = false)
        {
            // Runs first: this class never assigns _content, _onClose or _isBadgeOffer, so
            // ShowList and the close handlers depend on the base setting them here.
            base.Open(content, onClose, isBadge);

            // Removes the rows from the previous opening so the list does not grow with each Open.
            ClearScrollList();

            // Layouts with the special title text use it for these three types and blank the plain
            // title and offer texts so only one set shows. _specOfferText must then be assigned
            // too.
            if (_specTitleText != null &&
                (content.AnnouncementType == AnnouncementType.SpecialOffer || 
                    content.AnnouncementType == AnnouncementType.None ||
                    content.AnnouncementType == AnnouncementType.VipOffer))
            {
                _specTitleText.text = CytaVan.Core.Localization.GetValue(content.TitleTextKey);
                _specOfferText.text = CytaVan.Core.Localization.GetValue(content.ContentTextKey);                    
                _titleText.text = string.Empty;
                _offerText.text = string.Empty;

                _popupConfirm = CytaVan.Core.DonDestroyMonoSingleton<CytaVan.UI.PopupManager>.Instance.GetRegisteredPopup<PopupConfirmOfferIgnoringView>();
            }
            else
            {
                _titleText.text = CytaVan.Core.Localization.GetValue(content.TitleTextKey);
                _offerText.text = CytaVan.Core.Localization.GetValue(content.ContentTextKey);
            }

            if (_discountAmount != null)
            {
                // Both labels get the same text; a DiscountAmount of 30 gives "-30%".
                // _discountAmountShade must be assigned whenever _discountAmount is.
                _discountAmountShade.text = _discountAmount.text = string.Format("-{0}%", content.DiscountAmount);
            }

            // Badges are only switched on here, so several can be shown at once.
            foreach(var badge in content.HeaderBadges)
            {
                SetupHeaderBadge(badge);
            }

            // Icons are only activated here; any value other than Pronto or Trixie, including
            // unknown ones, shows Kord.
            switch (content.HeaderCharacter)
            {
                case AnnounceHeaderCharacter.Pronto:
                    _prontoIcon.SetActive(true);
                    break;
                case AnnounceHeaderCharacter.Trixie:
                    _trixieIcon.SetActive(true);
                    break;
                case AnnounceHeaderCharacter.Kord:
                    _kordIcon.SetActive(true);
                    break;
                default:
                    _kordIcon.SetActive(true);
                    break;
            }

            if (_buyButton != null)
            {
                string price = string.Empty;
                // The price is looked up by the Android product id; a null result keeps the text
                // _buyPrice already has.
                price = CytaVan.Core.DonDestroyMonoSingleton<InAppPurchases.MivezoPurchaseContext>.Instance.GetFormattedPrice(content.InAppPurchaseIdAndroid);
                if (price != null)
                {
                    _buyPrice.text = price;
                }
            }

            ShowList();

            // For badge offers, Close goes to OnBtnCloseClick, which reports Ignored and returns
            // without hiding. The animation is then disabled and the panel placed at its target
            // position, so it appears already in place.
            if (_isBadgeOffer)
            { 
                Close();

                _appearingAnimation.enabled = false;
                _appearingAnimation.transform.localPosition = _appearingAnimation.TargetPosition;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        /// <summary>
        /// Routes every close through the close-button handler so status reporting and confirmation
        /// stay in one place.
        /// </summary>
        public override void Close()
        {
            OnBtnCloseClick();
        }

        /// <summary>
        /// Unlock and UnlockAssistant rows use the Buy layout; every other type uses Price. Rows
        /// are added as slugs, then blasters, armors and allies, so that order sets their vertical
        /// positions. Each row receives this view.
        /// </summary>
        private void ShowList()
        {
            var itemType = AnnounceItemViewType.Price;

            switch (_content.AnnouncementType)
            {
                case AnnouncementType.Unlock:
                case AnnouncementType.UnlockAssistant:
                    itemType = AnnounceItemViewType.Buy;
                    break;
                default:
                    itemType = AnnounceItemViewType.Price;
                    break;
            }

            foreach (var slug in _content.ListContents.Slugs)
            {
                var item = CreateNewListItem();
                item.ShowSlug(slug, itemType, this);
            }

            foreach (var blat in _content.ListContents.Blasters)
            {
                var item = CreateNewListItem();
                item.ShowBlaster(blat, itemType, this);
            }

            foreach (var armor in _content.ListContents.Armors)
            {
                var item = CreateNewListItem();
                item.ShowArmor(armor, itemType, this);
            }

            foreach (var ally in _content.ListContents.Allies)
            {
                var item = CreateNewListItem();
                item.ShowAlly(ally, itemType, this);
            }
        }

        /// <summary>
        /// Hit, New and Vip share the orange background badge and add their own label on top;
        /// unlisted values show nothing.
        /// </summary>
        private void SetupHeaderBadge(AnnounceHeaderBadge badge)
        {
            switch (badge)
            {
                case AnnounceHeaderBadge.Discount:
                    _discountBadge.SetActive(true);
                    break;
                case AnnounceHeaderBadge.Hit:
                    _orangeBadge.SetActive(true);
                    _hitBadge.SetActive(true);
                    break;
                case AnnounceHeaderBadge.New:
                    _orangeBadge.SetActive(true);
                    _newBadge.SetActive(true);
                    break;
                case AnnounceHeaderBadge.SpecialOffer:
                    _specialOfferBadge.SetActive(true);
                    break;
                case AnnounceHeaderBadge.Vip:
                    _orangeBadge.SetActive(true);
                    _vipBadge.SetActive(true);
                    break;
                default:
                    break;
            }
        }

        protected AnnouncementListItemController CreateNewListItem()
        {
            // Setting transform.parent keeps the world position, so the local position is assigned
            // afterwards. It uses the count before Add, so the first row sits at 0.
            GameObject newListItem = Instantiate(_listItemPrefab);
            newListItem.transform.parent = _listContainer;
            newListItem.transform.localPosition = -Vector3.up * _listItems.Count * ItemOffset;
            _listItems.Add(newListItem);

            if (_scrollableArea != null)
            {
                // Sized to every row so far, so scrolling reaches the last one.
                _scrollableArea.ContentLength = _listItems.Count * ItemOffset;
            }

            // Returns null if the prefab lacks an AnnouncementListItemController, and the Show
            // call on the row would then throw.
            return newListItem.GetComponent<AnnouncementListItemController>();
        }

        protected void ClearScrollList()
        {
            // Destroys every row, back to front, then starts a new list rather than removing
            // entries in place.
            for (int i = _listItems.Count - 1; i >= 0; i--)
            {
                Destroy(_listItems[i].gameObject);
            }

            _listItems = new List<GameObject>();
        }

        protected virtual void OnBtnBuyClick()
        {
            // OnSuccessBuy is passed only as the success callback, so Done is reported only after
            // a completed purchase.
            CytaVan.Core.DonDestroyMonoSingleton<InAppPurchases.MivezoPurchaseContext>.Instance.PurchaseProduct(_content.InAppPurchaseIdAndroid, OnSuccessBuy);
        }

        private void OnSuccessBuy()
        {
            // Reports Done before OnClose so the callback runs while the view is still in its open
            // state.
            _onClose(AnnounceStatus.Done);
            OnClose();            
        }

        /// <summary>
        /// Three paths: a badge offer reports Ignored and stays as it is; with a confirmation
        /// popup, Ignored waits for OnConfirmClosing; otherwise it reports Ignored and closes at
        /// once.
        /// </summary>
        protected override void OnBtnCloseClick()
        {
            if (_isBadgeOffer)
            {
                _onClose(AnnounceStatus.Ignored);
                return;
            }

            if (_popupConfirm != null)
            {
                _popupConfirm.Show("popup_wait_title", "popup_are_you_sure", OnConfirmClosing);
            }
            else
            {
                _onClose(AnnounceStatus.Ignored);
                OnClose();
            }
            return;
        }

        /// <summary>
        /// Treated like a purchase: reports Done and closes.
        /// </summary>
        public void ItemDetailsClick()
        {
            _onClose(AnnounceStatus.Done);
            OnClose();
        }

        /// <summary>
        /// Runs only after the confirmation popup calls back, completing the close that
        /// OnBtnCloseClick deferred.
        /// </summary>
        private void OnConfirmClosing()
        {
            _onClose(AnnounceStatus.Ignored);
            OnClose();
        }
    }
}

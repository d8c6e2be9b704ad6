/*
 * Records which kind of gear a special-pack element shows (armor, blaster, slug or ally) and the
 * chosen enum value, then has its view draw that item. Slug and ally calls pass an upgrade level
 * through to the view. Armor and blaster calls do not, so those tiles show stats at the player's
 * owned level.
 */
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Player;
using Mivezo.Domain.Shops;
using Mivezo.UI.Events;
using Mivezo.UI.Popup;
using Mivezo.UI.Utils;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    public class SpecialPackItemElementController : UIController<SpecialPackItemElementView>
    {
        ItemType _modelType;
        PopupGuideAnnouncementView _popupContainer;
        object _modelValue;

        public SpecialPackItemElementController()
        {
        }

        void OnEnable()
        {
        }

        void OnDisable()
        {
        }

        public void ShowArmor(ArmorType type, AnnounceItemViewType viewType)
        {
            // The kind and value are stored before drawing, so they match the item the view is
            // showing.
            _modelType = ItemType.Armor;
            _modelValue = type;
            View.ShowArmor(type);
        }

        public void ShowBlaster(BlasterType type, AnnounceItemViewType viewType, PopupGuideAnnouncementView popup)
        {
            _modelType = ItemType.Blaster;
            _modelValue = type;
            View.ShowBlaster(type);
        }

        public void ShowSlug(SlugType type, AnnounceItemViewType viewType, PopupGuideAnnouncementView popup, int upgradeLevel)
        {
            _modelType = ItemType.Slug;
            _modelValue = type;
            View.ShowSlug(type, upgradeLevel);
        }

        public void ShowAlly(AllyType type, AnnounceItemViewType viewType, PopupGuideAnnouncementView popup, int upgradeLevel)
        {
            _modelType = ItemType.Ally;
            _modelValue = type;
            View.ShowAlly(type, upgradeLevel);
        }

        void Update()
        {

        }

    }
}

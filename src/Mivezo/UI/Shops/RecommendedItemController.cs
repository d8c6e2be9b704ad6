/*
 * Drives one recommended-item entry inside a guide announcement popup. A Show method records the
 * kind of item, its enum value and the popup, then has the view draw it, and later handlers read
 * those values back. While the view is in its Buy state, Update polls the shop model every frame
 * and switches the view to Acquired once the item is owned. Button events route to the shop
 * model's buy and recover calls, and health-restore updates redraw the view.
 */
using System;
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.UI.Popup;
using UnityEngine;
using Mivezo.Domain.Shops;
using Mivezo.Domain.Game.HealthRestoration;

namespace Mivezo.UI.Shops
{
public class RecommendedItemController : UIController<RecommendedItemView>
{

    /// <summary>
    /// Selects the branch in Update, OnBtnBuy and OnRecoverHandler, so it must match the enum boxed
    /// in _modelValue.
    /// </summary>
    private ItemType _modelType;
    private PopupGuideAnnouncementView _popupContainer;

    /// <summary>
    /// Holds a boxed ArmorType, BlasterType, SlugType, AllyType or ConsumableType set by the Show
    /// methods; casting it to the wrong enum throws InvalidCastException.
    /// </summary>
    private object _modelValue;

    private RestoreHealthConfiguration healthRestoreManager;
    private ShopModel _shopModel;

    /// <summary>
    /// Lot size for the next consumable purchase, computed in ShowConsumable and passed to
    /// OnBuyConsumable.
    /// </summary>
    private int _сonsumableCount;

    protected override void OnCreate()
    {
        base.OnCreate();
        // OnEnable subscribes to this manager's event, so it relies on this assignment having been
        // made.
        healthRestoreManager = MonoSingleton<GameConfiguration>.Instance.RestoreHealthConfigurationManager;
        _shopModel = MonoSingleton<AppController>.Instance.Model.ShopModel;
    }

    private void OnEnable()
    {
        // Each subscription is undone in OnDisable, so handlers are not added twice across enable
        // cycles.
        View.OnBtnBuyItem += OnBtnBuy;
        View.OnBtnDetails += OnBtnDetails;
        View.PaymentButton.OnRecoverEvent += OnRecoverHandler;
        healthRestoreManager.OnUpdateValues += OnRecoverValuesUpdate;
    }

    private void OnDisable()
    {
        View.OnBtnBuyItem -= OnBtnBuy;
        View.OnBtnDetails -= OnBtnDetails;
        View.PaymentButton.OnRecoverEvent -= OnRecoverHandler;
        healthRestoreManager.OnUpdateValues -= OnRecoverValuesUpdate;
    }

    public void ShowArmor(ArmorType type, AnnounceItemViewType viewType, PopupGuideAnnouncementView popup, bool isRequired)
    {
        _modelType = ItemType.Armor;
        _modelValue = type;
        _popupContainer = popup;
        View.IsRequired = isRequired;
        View.ShowArmor(type, viewType);
    }

    public void ShowBlaster(BlasterType type, AnnounceItemViewType viewType, PopupGuideAnnouncementView popup, bool isRequired)
    {
        _modelType = ItemType.Blaster;
        _modelValue = type;
        _popupContainer = popup;
        View.IsRequired = isRequired;
        View.ShowBlaster(type, viewType);
    }
    public void ShowSlug(SlugType type, AnnounceItemViewType viewType, PopupGuideAnnouncementView popup, int upgradeLevel, bool isRequired)
    {
        _modelType = ItemType.Slug;
        _modelValue = type;
        _popupContainer = popup;
        View.IsRequired = isRequired; 
        View.UpgradeLevel = upgradeLevel;
        View.ShowSlug(type, viewType);
    }

    public void ShowAlly(AllyType type, AnnounceItemViewType viewType, PopupGuideAnnouncementView popup, int upgradeLevel, bool isRequired)
    {
        _modelType = ItemType.Ally;
        _modelValue = type;
        _popupContainer = popup;
        View.IsRequired = isRequired; 
        View.UpgradeLevel = upgradeLevel;
        View.ShowAlly(type, viewType);
    }

    public void ShowConsumable(ConsumableType type, AnnounceItemViewType viewType, PopupGuideAnnouncementView popup, int upgradeLevel, bool isRequired)
    {
        _modelType = ItemType.Consumable;
        _modelValue = type;
        _popupContainer = popup;

        ConsumableItem currentConsumable = MonoSingleton<AppController>.Instance.Model.ShopModel.GetConsumable(type);
        // Missing units are rounded up to a lot: needing 3 buys 5, needing 7 buys 10, and needing
        // 0 or fewer buys nothing. With upgradeLevel 8 and 5 owned, 3 are missing, so the lot is
        // 5.
        _сonsumableCount = upgradeLevel - currentConsumable.Count;
        _сonsumableCount = _сonsumableCount > 0 ? _сonsumableCount > 5 ? 10 : 5 : 0;
        View.IsRequired = isRequired; 
        View.UpgradeLevel = upgradeLevel;
        // The flag is true only for the lot of 10.
        View.ShowConsumable(type, viewType, _сonsumableCount > 5);
    }

    /// <summary>
    /// Runs the ownership check every frame, but only while the view reports Buy. The
    /// non-consumable cases read the item type back from the view rather than from _modelValue.
    /// </summary>
    private void Update()
    {
        if ( View.CurrentViewType != AnnounceItemViewType.Buy )
            return;
        switch ( _modelType ) {
            case ItemType.Armor:
                if ( _shopModel.GetArmor(View.ArmorType).IsBought ) {
                    View.UpdateViewType(AnnounceItemViewType.Acquired);
                }
                break;
            case ItemType.Ally:
                if ( _shopModel.GetAssistant(View.AllyType).IsBought ) {
                    View.UpdateViewType(AnnounceItemViewType.Acquired);
                }
                break;
            case ItemType.Blaster:
                if ( _shopModel.GetBlaster(View.BlasterType).IsBought ) {
                    View.UpdateViewType(AnnounceItemViewType.Acquired);
                }
                break;
            case ItemType.Slug:
                if ( _shopModel.GetSlug(View.SlugType).IsBought ) {
                    View.UpdateViewType(AnnounceItemViewType.Acquired);
                }
                break;
            case ItemType.Consumable:
                ConsumableItem c = MonoSingleton<AppController>.Instance.Model.ShopModel.GetConsumable((ConsumableType)_modelValue);
                // A consumable counts as acquired once its count reaches
                // UpgradeLevel.
                if ( c != null && c.Count >= View.UpgradeLevel ) {
                    View.UpdateViewType(AnnounceItemViewType.Acquired);
                }
                break;
            default:
                break;
        }
    }

    private void OnBtnBuy()
    {
        switch ( _modelType ) {
            case ItemType.Armor:
                _shopModel.OnBuyArmor(_shopModel.GetArmor(View.ArmorType));
                break;
            case ItemType.Ally:
                _shopModel.OnBuyAssistant(_shopModel.GetAssistant(View.AllyType));
                break;
            case ItemType.Blaster:
                _shopModel.OnBuyBlaster(_shopModel.GetBlaster(View.BlasterType));
                break;
            case ItemType.Slug:
                _shopModel.OnBuySlug(_shopModel.GetSlug(View.SlugType));            
                break;
            case ItemType.Consumable:
                // Buys the lot size worked out in ShowConsumable; the other kinds buy the single
                // item looked up from the view's type.
                _shopModel.OnBuyConsumable(_shopModel.GetConsumable((ConsumableType)_modelValue), _сonsumableCount);
                break;
            default:
                break;
        }      
    }

    private void OnRecoverHandler()
    {
        // Only allies and slugs can be recovered; for any other kind the view is still refreshed.
        switch ( _modelType ) {
            case ItemType.Ally:
                RecoverAssistant();
                break;
            case ItemType.Slug:
                RecoverSlug();
                break;
        }

        View.ShowInfo();
        View.ReDrawWindow();
    }

    /// <summary>
    /// Handles the restore manager's OnUpdateValues event and only refreshes the view.
    /// </summary>
    private void OnRecoverValuesUpdate()
    {
        View.ShowInfo();
        View.ReDrawWindow();
    }

    private void OnBtnDetails()
    {
        // Notifies the popup before opening the shop on the stored enum value.
        _popupContainer.ItemDetailsClick();
        ShopTask.ShowItem(_modelValue);
    }

    private void RecoverAssistant()
    {
        AllyType allyType = (AllyType)_modelValue;
        AssistantItem asisstantItem = _shopModel.GetAssistant(allyType);
        if ( asisstantItem == null ) {
            Debug.LogError("Can't find assistant with type:" + allyType);
            return;
        }
        // The payment button's state picks the path: Recover goes to the shop model, RecoverByAd
        // heals through the restore configuration, and any other state does nothing.
        switch ( View.PaymentButton.State ) {
            case PaymentButtonState.Recover:
                _shopModel.OnRecoverAssistant(asisstantItem);
                break;
            case PaymentButtonState.RecoverByAd:
                RecoverItemByAd(allyType);
                break;
        }
    }

    private void RecoverSlug()
    {
        SlugType slugType = (SlugType)_modelValue;
        SlugItem slugItem = _shopModel.GetSlug(slugType);
        if ( slugItem == null ) {
            Debug.LogError("Can't find slug with type:" + slugType);
            return;
        }
        switch ( View.PaymentButton.State ) {
            case PaymentButtonState.Recover:
                _shopModel.OnRecoverSlug(slugItem);
                break;
            case PaymentButtonState.RecoverByAd:
                RecoverItemByAd(slugType);
                break;
        }
    }

    /// <summary>
    /// Recover the item.
    /// </summary>
    /// <param name="itemType">Item type.</param>
    private void RecoverItemByAd(Enum itemType)
    {
        // Heals the item's health configuration and saves right away; the Enum parameter lets both
        // AllyType and SlugType values reach this method.
        if ( this.healthRestoreManager != null ) {
            this.healthRestoreManager.GetHealthConfiguration(itemType).Heal();
            this.healthRestoreManager.Save();
        } else {
            Debug.LogError("Missing health restoration manager!");
        }
    }


}
}

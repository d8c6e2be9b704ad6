/*
 * Drives one card of the recommended list from the item it is told to show. A Show method records
 * the item's kind and type and picks the buy or acquired face. ReDrawWindow then reads the live
 * shop model, mission setting and game configuration to choose the payment button's state and
 * price and the equip controls. The card stores only the kind and type and looks the item up again
 * on every redraw. Upgrades and equips change the shop or the mission directly, redraw this card,
 * and then raise OnRedrawAllEvent.
 */
using System;
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Game.HealthRestoration;
using Mivezo.Domain.Shops;
using Mivezo.UI.Popup;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// One row of the backpack's recommended list: an item (slug, blaster, armor, ally or
    /// consumable), its level against the level recommended, and what the player can do with it
    /// now: buy it, recover it, upgrade it to the recommended level, or take it on the mission.
    /// Buy and recover are raised to the controller; upgrade and equip are done here.
    /// </summary>
    public class RecommendedItemView : UIView
    {
        [SerializeField]
        private TextMesh _title = null;

        [SerializeField]
        private TextMesh _level = null;

        [SerializeField]
        private tk2dSprite _itemPreview = null;

        [SerializeField]
        private GameObject _buyView = null;

        [SerializeField]
        private GameObject _acquiredView = null;

        [SerializeField]
        private GameObject _equipButton = null;

        [SerializeField]
        private GameObject _equippedMark = null;

        [SerializeField]
        private GameObject _requiredBadge = null;

        [SerializeField]
        private PaymentButtonController _paymentButton = null;

        // The card's buttons and pressable items in the scene's order; a tutorial points at them by index.
        [SerializeField]
        private tk2dButton[] _buttons = null;

        [SerializeField]
        private tk2dUIItem[] _uiItems = null;

        // The back of the card, with the item's information.
        [SerializeField]
        private GameObject _informationView = null;

        /// <summary>
        /// None until a Show method runs, and ReDrawWindow does nothing while it is None. Only the
        /// type field matching it is read; the others keep whatever earlier Show calls left.
        /// </summary>
        private ItemType _itemType = ItemType.None;
        private SlugType _slugType;
        private BlasterType _blasterType;
        private ArmorType _armorType;
        private AllyType _allyType;
        private ConsumableType _consumableType;
        /// <summary>
        /// Read only for consumables: when true the pack costs ten times the unit price, when false
        /// five times.
        /// </summary>
        private bool _isBigPack;
        private bool _isRequired;
        private int _upgradeLevel;
        private bool _needRate;
        /// <summary>
        /// Starts as Buy; UpdateViewType and ShowFakeGUISlug overwrite it, and Show passes Acquired
        /// instead of Buy for an owned item.
        /// </summary>
        private AnnounceItemViewType _currentViewType = AnnounceItemViewType.Buy;

        public event Action OnBtnBuyItem;
        public event Action OnBtnDetails;
        public event Action OnBtnUpgaradeItemEvent;
        public event Action OnEquipItemEvent;
        public event Action OnRedrawAllEvent;

        public SlugType SlugType
        {
            get { return _slugType; }
        }

        public BlasterType BlasterType
        {
            get { return _blasterType; }
        }

        public ArmorType ArmorType
        {
            get { return _armorType; }
        }

        public AllyType AllyType
        {
            get { return _allyType; }
        }

        public ConsumableType ConsumableType
        {
            get { return _consumableType; }
        }

        public AnnounceItemViewType CurrentViewType
        {
            get { return _currentViewType; }
        }

        public bool IsRequired
        {
            get { return _isRequired; }
            // Also shows or hides the required badge, when one is assigned.
            set
            {
                _isRequired = value;
                if (_requiredBadge != null)
                {
                    _requiredBadge.SetActive(value);
                }
            }
        }

        /// <summary>
        /// The level recommended for the mission (for a consumable, the count recommended).
        /// </summary>
        public int UpgradeLevel
        {
            // Set it before a Show method, because Show redraws the level text and the payment
            // button with the value held at that moment.
            get { return _upgradeLevel; }
            set { _upgradeLevel = value; }
        }

        public bool NeedRate
        {
            get { return _needRate; }
            set { _needRate = value; }
        }

        public PaymentButtonController PaymentButton
        {
            get { return _paymentButton; }
        }

        public bool IsInformation
        {
            get { return _informationView != null && _informationView.activeSelf; }
        }

        /// <summary>
        /// No bounds check: an index outside _buttons throws IndexOutOfRangeException.
        /// </summary>
        public tk2dButton CurButton(int index)
        {
            return _buttons[index];
        }

        public tk2dUIItem CurUIItem(int index)
        {
            return _uiItems[index];
        }

        /// <summary>
        /// Read from the singletons on each access, so every check sees the current shop and
        /// configuration.
        /// </summary>
        private static ShopModel Shop
        {
            get { return MonoSingleton<AppController>.Instance.Model.ShopModel; }
        }

        private static GameConfiguration Config
        {
            get { return MonoSingleton<GameConfiguration>.Instance; }
        }

        private void OnEnable()
        {
            // _paymentButton has no null check and must be assigned. Recover clicks are not
            // handled here; OnRecoverEvent is reached through PaymentButton.
            _paymentButton.OnBuyEvent += OnBtnBuyClick;
            _paymentButton.OnUpgradeEvent += OnUpgrade;
        }

        private void OnDisable()
        {
            _paymentButton.OnBuyEvent -= OnBtnBuyClick;
            _paymentButton.OnUpgradeEvent -= OnUpgrade;
        }

        public void ShowSlug(SlugType type, AnnounceItemViewType viewType)
        {
            _itemType = ItemType.Slug;
            _slugType = type;
            Show(Config.SlugConfigManager.GetSlugConfiguration(type), Shop.GetSlug(type).IsBought, viewType);
        }

        public void ShowBlaster(BlasterType type, AnnounceItemViewType viewType)
        {
            _itemType = ItemType.Blaster;
            _blasterType = type;
            Show(Config.BlasterConfigManager.GetBlusterConfiguration(type), Shop.GetBlaster(type).IsBought, viewType);
        }

        public void ShowArmor(ArmorType type, AnnounceItemViewType viewType)
        {
            _itemType = ItemType.Armor;
            _armorType = type;
            Show(Config.ArmorConfigManager.GetArmorConfiguration(type), Shop.GetArmor(type).IsBought, viewType);
        }

        public void ShowAlly(AllyType type, AnnounceItemViewType viewType)
        {
            _itemType = ItemType.Ally;
            _allyType = type;
            Show(Config.UnitConfigurationManager.GetAlliesConfig(type), Shop.GetAssistant(type).IsBought, viewType);
        }

        /// <summary>
        /// A consumable is never owned once and for all: it stays to buy until the count
        /// recommended is reached. isBigPack tells the pack of 10 from the pack of 5.
        /// </summary>
        public void ShowConsumable(ConsumableType type, AnnounceItemViewType viewType, bool isBigPack)
        {
            _itemType = ItemType.Consumable;
            _consumableType = type;
            _isBigPack = isBigPack;
            // A consumable passes false as owned, so a Buy request stays Buy; its baseData
            // supplies the title and icon.
            Show(Config.ConsumableConfigurationManager.GetConsumableProperties(type).baseData, false, viewType);
        }

        /// <summary>
        /// Shows the slug at the level given, in the state given, whatever the shop holds: a
        /// tutorial's card.
        /// </summary>
        public void ShowFakeGUISlug(SlugType type, AnnounceItemViewType viewType, int level)
        {
            // Unlike the other Show methods this redraws neither the payment button nor the equip
            // controls, which keep what they last showed. The text pairs the level given with
            // UpgradeLevel: level 1 with UpgradeLevel 3 shows "1/3".
            _itemType = ItemType.Slug;
            _slugType = type;
            ShowTitle(Config.SlugConfigManager.GetSlugConfiguration(type));
            _currentViewType = viewType;
            // _buyView and _acquiredView are not null-checked. Buy and Price show the buy face;
            // every other view type shows the acquired face.
            _buyView.SetActive(viewType == AnnounceItemViewType.Buy || viewType == AnnounceItemViewType.Price);
            _acquiredView.SetActive(viewType != AnnounceItemViewType.Buy && viewType != AnnounceItemViewType.Price);
            if (_level != null)
            {
                _level.text = string.Format("{0}/{1}", level, _upgradeLevel);
            }
        }

        private void ShowTitle(BaseConfig config)
        {
            // A null config leaves the previous title and icon in place.
            if (config != null)
            {
                _title.text = Localization.GetValue(config.title, string.Empty);
                if (_itemPreview != null)
                {
                    _itemPreview.SetSprite(config.uiIcon);
                }
            }
        }

        private void Show(BaseConfig config, bool isBought, AnnounceItemViewType viewType)
        {
            ShowTitle(config);

            // An owned item is shown as acquired, whatever was asked.
            if (viewType == AnnounceItemViewType.Buy && isBought)
            {
                viewType = AnnounceItemViewType.Acquired;
            }

            UpdateViewType(viewType);
        }

        public void UpdateViewType(AnnounceItemViewType viewType)
        {
            _currentViewType = viewType;
            _buyView.SetActive(viewType == AnnounceItemViewType.Buy || viewType == AnnounceItemViewType.Price);
            _acquiredView.SetActive(viewType != AnnounceItemViewType.Buy && viewType != AnnounceItemViewType.Price);
            // ReDrawWindow does not touch the level text, so ShowInfo runs as well whenever the
            // face changes.
            ShowInfo();
            ReDrawWindow();
        }

        /// <summary>
        /// The item's level against the level recommended, e.g. "1/2".
        /// </summary>
        public void ShowInfo()
        {
            if (_level == null)
            {
                return;
            }
            if (_itemType == ItemType.Consumable)
            {
                // For a consumable the left number is the count held: 3 held against 5 recommended
                // shows "3/5".
                _level.text = string.Format("{0}/{1}", Shop.GetConsumable(_consumableType).Count, _upgradeLevel);
            }
            else
            {
                _level.text = string.Format("{0}/{1}", ItemLevel(), _upgradeLevel);
            }
        }

        /// <summary>
        /// Sets the payment button and the equip button from the item's state: not owned, buy at
        /// the base price; owned and restoring, recover (by an ad when the wallet cannot pay);
        /// owned below the recommended level, upgrade at the next level's price; otherwise no
        /// price, and the equip button while the mission does not take it.
        /// </summary>
        public void ReDrawWindow()
        {
            // Both are read before the None check. For a consumable IsBought is false, so equipped
            // is false as well.
            bool isBought = IsBought();
            bool equipped = isBought && IsEquipped();

            if (_itemType == ItemType.None)
            {
                return;
            }

            // Consumables are checked first, so they are always for sale and never offered
            // recovery or an upgrade. With priceGold 20, a pack of 10 shows "200"; with priceGold
            // 0 and priceGems 3, a pack of 5 shows "15".
            if (_itemType == ItemType.Consumable)
            {
                SetPayment(PaymentButtonState.Buy, PriceOf(Config.ConsumableConfigurationManager.GetConsumableProperties(_consumableType).priceData, _isBigPack ? 10 : 5));
            }
            else if (!isBought)
            {
                // The level 0 price config is the price of buying the item.
                SetPayment(PaymentButtonState.Buy, PriceOf(LevelPrice(0), 1));
            }
            else if (NeedsRecover())
            {
                // When CanBuySimple accepts the heal price, the button asks for that price;
                // otherwise it offers recovery by an ad, with the price "0".
                float price = RecoverPrice();
                if (Shop.CanBuySimple(price, false))
                {
                    SetPayment(PaymentButtonState.Recover, price.ToString());
                }
                else
                {
                    _paymentButton.SetSate(PaymentButtonState.RecoverByAd);
                    _paymentButton.View.SetPrice(PaymentButtonCurrency.Ads, "0");
                }
            }
            else if (ItemLevel() < _upgradeLevel && LevelPrice(ItemLevel() + 1) != null)
            {
                // The state encodes the current level. At level 1, with 3 recommended and a config
                // for level 2, the state is (PaymentButtonState)4, that is Level1, priced from the
                // level 2 config. With no config for the next level the button is hidden instead.
                SetPayment((PaymentButtonState)(3 + ItemLevel()), PriceOf(LevelPrice(ItemLevel() + 1), 1));
            }
            else
            {
                // Reached when the item is owned and not restoring, and is at or above the
                // recommended level or has no config for a further level.
                _paymentButton.SetSate(PaymentButtonState.Hide);
            }

            if (_equipButton != null)
            {
                // The equip button is shown for an owned, non-consumable item the mission does not
                // take; the mark is shown for one it does take.
                _equipButton.SetActive(isBought && !equipped && _itemType != ItemType.Consumable);
            }
            if (_equippedMark != null)
            {
                _equippedMark.SetActive(equipped);
            }
        }

        private void SetPayment(PaymentButtonState state, string price)
        {
            _paymentButton.SetSate(state);
            // The state is set first, so the view's current panel is the one that receives the
            // price.
            _paymentButton.View.SetPrice(Currency(), price);
        }

        private PaymentButtonCurrency Currency()
        {
            // Picks the same config the shown price comes from for buying and upgrading: level 0
            // while unowned, the next level once owned.
            BasePriceConfig price = _itemType == ItemType.Consumable
                ? Config.ConsumableConfigurationManager.GetConsumableProperties(_consumableType).priceData
                : LevelPrice(IsBought() ? ItemLevel() + 1 : 0);
            // Same rule as PriceOf: gems only when the config has no positive gold price and a
            // positive gems price; otherwise coins, also for a null config.
            return price != null && price.priceGold <= 0 && price.priceGems > 0 ? PaymentButtonCurrency.Gems : PaymentButtonCurrency.Coins;
        }

        private static string PriceOf(BasePriceConfig price, int count)
        {
            if (price == null)
            {
                // With no config the price shows as "0".
                return "0";
            }
            // Gold is used unless it is zero or less and gems are above zero; gold 0 with gems 0
            // shows "0".
            return (price.priceGold <= 0 && price.priceGems > 0 ? price.priceGems * count : price.priceGold * count).ToString();
        }

        private BasePriceConfig LevelPrice(int level)
        {
            // Level 0 is the buy price and higher levels are the upgrade to that level;
            // consumables and None have no level prices and give null.
            switch (_itemType)
            {
                case ItemType.Slug:
                    return Config.SlugConfigManager.GetSlugParams(_slugType, level);
                case ItemType.Blaster:
                    return Config.BlasterConfigManager.GetBlasterParams(_blasterType, level);
                case ItemType.Armor:
                    return Config.ArmorConfigManager.GetArmorParams(_armorType, level);
                case ItemType.Ally:
                    return Config.UnitConfigurationManager.GetAlliesConfigurationLevel(_allyType, level);
                default:
                    return null;
            }
        }

        private bool IsBought()
        {
            switch (_itemType)
            {
                case ItemType.Slug:
                    return Shop.GetSlug(_slugType).IsBought;
                case ItemType.Blaster:
                    return Shop.GetBlaster(_blasterType).IsBought;
                case ItemType.Armor:
                    return Shop.GetArmor(_armorType).IsBought;
                case ItemType.Ally:
                    return Shop.GetAssistant(_allyType).IsBought;
                default:
                    // None and Consumable count as never owned.
                    return false;
            }
        }

        private int ItemLevel()
        {
            switch (_itemType)
            {
                case ItemType.Slug:
                    return Shop.GetSlug(_slugType).Level;
                case ItemType.Blaster:
                    return Shop.GetBlaster(_blasterType).Level;
                case ItemType.Armor:
                    return Shop.GetArmor(_armorType).Level;
                case ItemType.Ally:
                    return Shop.GetAssistant(_allyType).Level;
                default:
                    // None and Consumable report level 0.
                    return 0;
            }
        }

        /// <summary>
        /// Only slugs and allies are hurt on a mission; one restoring until its restore time
        /// needs recovering.
        /// </summary>
        private bool NeedsRecover()
        {
            RestoreHealthConfiguration health = Config.RestoreHealthConfigurationManager;
            // The item is restoring while its restore time still lies ahead in UTC; once that time
            // has passed, or for a blaster, armor or consumable, there is nothing to recover.
            switch (_itemType)
            {
                case ItemType.Slug:
                    return health.GetHealthConfiguration(_slugType).TimeWhenObjectIsRestored > DateTime.UtcNow;
                case ItemType.Ally:
                    return health.GetHealthConfiguration(_allyType).TimeWhenObjectIsRestored > DateTime.UtcNow;
                default:
                    return false;
            }
        }

        private float RecoverPrice()
        {
            RestoreHealthConfiguration health = Config.RestoreHealthConfigurationManager;
            // Reached only after NeedsRecover returned true, so anything other than a slug here is
            // an ally; the heal price depends on the item's current level.
            return _itemType == ItemType.Slug
                ? health.GetHealPrice(_slugType, ItemLevel())
                : health.GetHealPrice(_allyType, ItemLevel());
        }

        private bool IsEquipped()
        {
            MissionSetting mission = MonoSingleton<AppController>.Instance.Model.MissionSetting;
            // A slug counts as equipped when any of the three slots holds its type; the other
            // kinds compare one slot, and a null slot counts as not equipped.
            switch (_itemType)
            {
                case ItemType.Slug:
                    return (mission.AttackSlug != null && mission.AttackSlug.Type == _slugType)
                        || (mission.DefenceSlug != null && mission.DefenceSlug.Type == _slugType)
                        || (mission.SpecialSlug != null && mission.SpecialSlug.Type == _slugType);
                case ItemType.Blaster:
                    return mission.Blaster != null && mission.Blaster.Type == _blasterType;
                case ItemType.Armor:
                    return mission.Armor != null && mission.Armor.Type == _armorType;
                case ItemType.Ally:
                    return mission.Assistant != null && mission.Assistant.Type == _allyType;
                default:
                    return false;
            }
        }

        private void OnUpgrade()
        {
            bool upgraded = false;
            // Consumables and None leave upgraded false. The shop call decides whether the upgrade
            // happens; the card is redrawn and events are raised only when it returns true.
            switch (_itemType)
            {
                case ItemType.Slug:
                    upgraded = Shop.OnUpgradeSlug(Shop.GetSlug(_slugType));
                    break;
                case ItemType.Blaster:
                    upgraded = Shop.OnUpgradeBlaster(Shop.GetBlaster(_blasterType));
                    break;
                case ItemType.Armor:
                    upgraded = Shop.OnUpgradeArmor(Shop.GetArmor(_armorType));
                    break;
                case ItemType.Ally:
                    upgraded = Shop.OnUpgradeAssistant(Shop.GetAssistant(_allyType));
                    break;
            }

            if (upgraded)
            {
                // The new level changes the level text and can move the button to the next level's
                // price or hide it.
                ShowInfo();
                ReDrawWindow();
                if (OnBtnUpgaradeItemEvent != null)
                {
                    OnBtnUpgaradeItemEvent();
                }
                RaiseRedrawAll();
            }
        }

        /// <summary>
        /// Puts the owned item in its slot of the mission: a slug in the slot of its kind.
        /// </summary>
        private void OnBtnEquipClick()
        {
            // Unowned items change nothing; consumables and None reach the default case and return
            // before the redraw, so no events are raised.
            if (!IsBought())
            {
                return;
            }
            MissionSetting mission = MonoSingleton<AppController>.Instance.Model.MissionSetting;
            switch (_itemType)
            {
                case ItemType.Slug:
                    mission.SetSlug(Shop.GetSlug(_slugType));
                    break;
                case ItemType.Blaster:
                    mission.Blaster = Shop.GetBlaster(_blasterType);
                    break;
                case ItemType.Armor:
                    mission.Armor = Shop.GetArmor(_armorType);
                    break;
                case ItemType.Ally:
                    mission.Assistant = Shop.GetAssistant(_allyType);
                    break;
                default:
                    return;
            }

            // The card is redrawn first, then the item's own event fires, then OnRedrawAllEvent.
            ReDrawWindow();
            if (OnEquipItemEvent != null)
            {
                OnEquipItemEvent();
            }
            RaiseRedrawAll();
        }

        private void RaiseRedrawAll()
        {
            if (OnRedrawAllEvent != null)
            {
                OnRedrawAllEvent();
            }
        }

        // The info item turns the card over, to its information and back.
        private void OnBtnInformationClick()
        {
            if (_informationView != null)
            {
                _informationView.SetActive(!_informationView.activeSelf);
            }
        }

        private void OnBtnDetailsClick()
        {
            if (OnBtnDetails != null)
            {
                OnBtnDetails();
            }
        }

        /// <summary>
        /// Public, so a buy can also be started without the payment button; it only raises
        /// OnBtnBuyItem and makes no purchase here.
        /// </summary>
        public void OnBtnBuyClick()
        {
            if (OnBtnBuyItem != null)
            {
                OnBtnBuyItem();
            }
        }
    }
}

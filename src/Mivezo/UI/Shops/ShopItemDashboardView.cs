/*
 * Shows and drives the dashboard for one of four shop item kinds, all held in one untyped field
 * and told apart by type checks in every helper. Applying a model stores the item, fills the
 * localized title and description, and redraws the view. The payment button's buy, upgrade and
 * recover events call the shop model and then redraw, and the equip and unequip messages change
 * the mission setting. The state overrides at the end read the item, its level prices from the
 * game configuration, and the mission slots.
 */
using System;
using CytaVan.Core;
using CytaVan.Core.Ads;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Game.HealthRestoration;
using Mivezo.Domain.Shops;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// The dashboard of a shop item of the shop model (a slug, blaster, armor or assistant): its
    /// title and description from its configuration, and its state, price and buttons as the
    /// item stands. The payment button buys, upgrades or recovers (by the wallet or by an ad) it
    /// through the shop model; the equip buttons put it in the mission or take it out. The
    /// dashboard is drawn again on each change of the mission setting.
    /// </summary>
    public class ShopItemDashboardView : ItemDashboardView
    {
        /// <summary>
        /// Null until a model of one of the four kinds is applied; a model of any other kind leaves
        /// the previous item in place.
        /// </summary>
        private object _item;

        /// <summary>
        /// Looked up through the app singleton on each access rather than cached, so it always uses
        /// the current shop model.
        /// </summary>
        private ShopModel Shop
        {
            get { return MonoSingleton<AppController>.Instance.Model.ShopModel; }
        }

        private GameConfiguration Config
        {
            get { return MonoSingleton<GameConfiguration>.Instance; }
        }

        /// <summary>
        /// Handlers are added on enable and removed on disable in matching pairs, so a view that is
        /// disabled and enabled again does not run each action twice.
        /// </summary>
        private void OnEnable()
        {
            if (_paymentButton != null)
            {
                _paymentButton.OnBuyEvent += OnBuy;
                _paymentButton.OnUpgradeEvent += OnUpgrade;
                _paymentButton.OnRecoverEvent += OnRecover;
            }
        }

        private void OnDisable()
        {
            if (_paymentButton != null)
            {
                _paymentButton.OnBuyEvent -= OnBuy;
                _paymentButton.OnUpgradeEvent -= OnUpgrade;
                _paymentButton.OnRecoverEvent -= OnRecover;
            }
        }

        /// <summary>
        /// Models of other kinds are left alone.
        /// </summary>
        protected override void OnApplyModel(object model)
        {
            if (!(model is SlugItem || model is BlasterItem || model is ArmorItem || model is AssistantItem))
            {
                return;
            }

            // Stored before the lookups below, since ItemConfig and the recalculations all read
            // this field.
            _item = model;

            BaseConfig config = ItemConfig();
            if (config != null)
            {
                if (_title != null)
                {
                    // A missing localization key falls back to an empty string rather than showing
                    // the key.
                    _title.text = Localization.GetValue(config.title, string.Empty);
                }
                if (_description != null)
                {
                    _description.text = Localization.GetValue(config.description, string.Empty);
                }
            }

            Recalculate();
        }

        public override void OnObjectChanged(object observable)
        {
            // The guard skips redraws that arrive before any item has been applied, when every
            // state helper would see a null item.
            if (_item != null)
            {
                Recalculate();
            }
        }

        private void Recalculate()
        {
            RecalculateStatus();
            RecalculateButtons();
            RecalculateForceRate();
            RecalculateColorScheme();
        }

        #region Buttons

        private void OnBuy()
        {
            if (_item is SlugItem)
            {
                Shop.OnBuySlug((SlugItem)_item);
            }
            else if (_item is BlasterItem)
            {
                Shop.OnBuyBlaster((BlasterItem)_item);
            }
            else if (_item is ArmorItem)
            {
                Shop.OnBuyArmor((ArmorItem)_item);
            }
            else if (_item is AssistantItem)
            {
                Shop.OnBuyAssistant((AssistantItem)_item);
            }

            // Redrawn right after the shop call so the state, price and buttons show the purchase
            // at once.
            Recalculate();
        }

        private void OnUpgrade()
        {
            if (_item is SlugItem)
            {
                Shop.OnUpgradeSlug((SlugItem)_item);
            }
            else if (_item is BlasterItem)
            {
                Shop.OnUpgradeBlaster((BlasterItem)_item);
            }
            else if (_item is ArmorItem)
            {
                Shop.OnUpgradeArmor((ArmorItem)_item);
            }
            else if (_item is AssistantItem)
            {
                Shop.OnUpgradeAssistant((AssistantItem)_item);
            }

            // After an upgrade the level rises, so the next price and whether a further upgrade
            // exists both change.
            Recalculate();
        }

        /// <summary>
        /// Paid from the wallet, or healed once a rewarded ad has been watched.
        /// </summary>
        private void OnRecover()
        {
            if (_paymentButton.State == PaymentButtonState.RecoverByAd)
            {
                // The kind is taken now and captured by the callback, so the heal goes to this
                // item even if the view's item changes before the ad ends.
                Enum type = ItemKind();
                // This assignment replaces any earlier reward handler rather than adding to it, so
                // only the latest recover request is rewarded.
                DonDestroyMonoSingleton<AdsManager>.Instance.RewardSuccessEvent = () =>
                {
                    RestoreHealthConfiguration health = Config.RestoreHealthConfigurationManager;
                    // Healing and saving happen only in the success callback; a failed or skipped
                    // ad heals nothing, since the fail handler is cleared.
                    health.GetHealthConfiguration(type).Heal();
                    health.Save();
                    Recalculate();
                };
                DonDestroyMonoSingleton<AdsManager>.Instance.RewardFailEvent = null;
                DonDestroyMonoSingleton<AdsManager>.Instance.ShowIncentivizedAds(string.Empty);
                return;
            }

            // Only slugs and assistants have a wallet recovery; for a blaster or armor nothing is
            // charged and the view is just redrawn.
            if (_item is SlugItem)
            {
                Shop.OnRecoverSlug((SlugItem)_item);
            }
            else if (_item is AssistantItem)
            {
                Shop.OnRecoverAssistant((AssistantItem)_item);
            }

            Recalculate();
        }

        /// <summary>
        /// The equip button's message: the item goes to its slot of the mission, a slug to the
        /// slot of its kind.
        /// </summary>
        private void OnBtnEquipClick()
        {
            // An item that has not been bought cannot be equipped.
            if (!IsItemBought())
            {
                return;
            }

            MissionSetting mission = MonoSingleton<AppController>.Instance.Model.MissionSetting;
            if (_item is SlugItem)
            {
                // Unlike the other kinds, a slug is not assigned to a fixed slot; SetSlug gets it
                // and places it by its kind.
                mission.SetSlug((SlugItem)_item);
            }
            else if (_item is BlasterItem)
            {
                mission.Blaster = (BlasterItem)_item;
            }
            else if (_item is ArmorItem)
            {
                mission.Armor = (ArmorItem)_item;
            }
            else if (_item is AssistantItem)
            {
                mission.Assistant = (AssistantItem)_item;
            }
        }

        /// <summary>
        /// The unequip button's message: the slot of the slug or the assistant is emptied.
        /// </summary>
        private void OnBtnUnequipClick()
        {
            // Blasters and armor fail CanUnequip, so only a slug or an assistant gets past this
            // check, which makes the slug cast below valid.
            if (!IsEquipped() || !CanUnequip())
            {
                return;
            }

            MissionSetting mission = MonoSingleton<AppController>.Instance.Model.MissionSetting;
            if (_item is AssistantItem)
            {
                mission.Assistant = null;
            }
            else
            {
                // Slots are checked in order attack, defence, special, and only the first slot
                // holding a slug of this type is cleared.
                SlugType type = ((SlugItem)_item).Type;
                if (mission.AttackSlug != null && mission.AttackSlug.Type == type)
                {
                    mission.AttackSlug = null;
                }
                else if (mission.DefenceSlug != null && mission.DefenceSlug.Type == type)
                {
                    mission.DefenceSlug = null;
                }
                else if (mission.SpecialSlug != null && mission.SpecialSlug.Type == type)
                {
                    mission.SpecialSlug = null;
                }
            }
        }

        #endregion

        #region The item's state

        /// <summary>
        /// Returns the item's type enum as a plain Enum so the health configuration can be keyed by
        /// any kind; null when no item is set.
        /// </summary>
        private Enum ItemKind()
        {
            if (_item is SlugItem)
            {
                return ((SlugItem)_item).Type;
            }
            if (_item is BlasterItem)
            {
                return ((BlasterItem)_item).Type;
            }
            if (_item is ArmorItem)
            {
                return ((ArmorItem)_item).Type;
            }
            if (_item is AssistantItem)
            {
                return ((AssistantItem)_item).Type;
            }
            return null;
        }

        private BaseConfig ItemConfig()
        {
            // Each kind has its own configuration manager, looked up by the item's type.
            if (_item is SlugItem)
            {
                return Config.SlugConfigManager.GetSlugConfiguration(((SlugItem)_item).Type);
            }
            if (_item is BlasterItem)
            {
                return Config.BlasterConfigManager.GetBlusterConfiguration(((BlasterItem)_item).Type);
            }
            if (_item is ArmorItem)
            {
                return Config.ArmorConfigManager.GetArmorConfiguration(((ArmorItem)_item).Type);
            }
            if (_item is AssistantItem)
            {
                return Config.UnitConfigurationManager.GetAlliesConfig(((AssistantItem)_item).Type);
            }
            return null;
        }

        /// <summary>
        /// The price of the item at a level; null past its last level.
        /// </summary>
        private BasePriceConfig LevelPrice(int level)
        {
            // The level is passed straight through: level 0 is the price to buy, and level n + 1
            // is the price to upgrade from level n.
            if (_item is SlugItem)
            {
                return Config.SlugConfigManager.GetSlugParams(((SlugItem)_item).Type, level);
            }
            if (_item is BlasterItem)
            {
                return Config.BlasterConfigManager.GetBlasterParams(((BlasterItem)_item).Type, level);
            }
            if (_item is ArmorItem)
            {
                return Config.ArmorConfigManager.GetArmorParams(((ArmorItem)_item).Type, level);
            }
            if (_item is AssistantItem)
            {
                return Config.UnitConfigurationManager.GetAlliesConfigurationLevel(((AssistantItem)_item).Type, level);
            }
            return null;
        }

        /// <summary>
        /// A price in gems when the level is priced in gems only, else in gold.
        /// </summary>
        private static bool InGems(BasePriceConfig price)
        {
            // With a null price, or gold and gems both 0, this is false. For example gold 0 and
            // gems 50 gives gems, but gold 100 and gems 50 gives gold.
            return price != null && price.priceGold <= 0 && price.priceGems > 0;
        }

        private static float PriceOf(BasePriceConfig price)
        {
            // Past the last level there is no price entry, so the shown price is 0.
            if (price == null)
            {
                return 0;
            }
            // Returns the amount in the currency InGems picks, so gold 0 and gems 50 gives 50, and
            // gold 100 and gems 50 gives 100.
            return InGems(price) ? price.priceGems : price.priceGold;
        }

        private int LevelsCount()
        {
            if (_item is SlugItem)
            {
                // The count of configured levels, including level 0; CanUpgrade compares the next
                // level index against it.
                return Config.SlugConfigManager.GetSlugConfiguration(((SlugItem)_item).Type).levels.Count;
            }
            if (_item is BlasterItem)
            {
                return Config.BlasterConfigManager.GetBlusterConfiguration(((BlasterItem)_item).Type).levels.Count;
            }
            if (_item is ArmorItem)
            {
                return Config.ArmorConfigManager.GetArmorConfiguration(((ArmorItem)_item).Type).levels.Count;
            }
            if (_item is AssistantItem)
            {
                return Config.UnitConfigurationManager.GetAlliesConfig(((AssistantItem)_item).Type).levels.Count;
            }
            return 0;
        }

        protected override bool IsItemLocked()
        {
            if (_item is SlugItem)
            {
                return ((SlugItem)_item).IsLocked;
            }
            if (_item is BlasterItem)
            {
                return ((BlasterItem)_item).IsLocked;
            }
            if (_item is ArmorItem)
            {
                return ((ArmorItem)_item).IsLocked;
            }
            if (_item is AssistantItem)
            {
                return ((AssistantItem)_item).IsLocked;
            }
            // With no known item the dashboard is treated as locked, and IsItemBought below as not
            // bought.
            return true;
        }

        protected override bool IsItemBought()
        {
            if (_item is SlugItem)
            {
                return ((SlugItem)_item).IsBought;
            }
            if (_item is BlasterItem)
            {
                return ((BlasterItem)_item).IsBought;
            }
            if (_item is ArmorItem)
            {
                return ((ArmorItem)_item).IsBought;
            }
            if (_item is AssistantItem)
            {
                return ((AssistantItem)_item).IsBought;
            }
            return false;
        }

        protected override int ItemLevel()
        {
            if (_item is SlugItem)
            {
                return ((SlugItem)_item).Level;
            }
            if (_item is BlasterItem)
            {
                return ((BlasterItem)_item).Level;
            }
            if (_item is ArmorItem)
            {
                return ((ArmorItem)_item).Level;
            }
            if (_item is AssistantItem)
            {
                return ((AssistantItem)_item).Level;
            }
            return 0;
        }

        protected override bool IsEquipped()
        {
            MissionSetting mission = MonoSingleton<AppController>.Instance.Model.MissionSetting;
            if (_item is SlugItem)
            {
                SlugType type = ((SlugItem)_item).Type;
                // A slug counts as equipped if any of the three slots holds a slug of the same
                // type, compared by type and not by reference.
                return (mission.AttackSlug != null && mission.AttackSlug.Type == type)
                    || (mission.DefenceSlug != null && mission.DefenceSlug.Type == type)
                    || (mission.SpecialSlug != null && mission.SpecialSlug.Type == type);
            }
            if (_item is BlasterItem)
            {
                // Blaster, armor and assistant are compared against the single slot for their
                // kind.
                return mission.Blaster.Type == ((BlasterItem)_item).Type;
            }
            if (_item is ArmorItem)
            {
                return mission.Armor.Type == ((ArmorItem)_item).Type;
            }
            if (_item is AssistantItem)
            {
                return mission.Assistant.Type == ((AssistantItem)_item).Type;
            }
            return false;
        }

        /// <summary>
        /// A mission needs its blaster and armor; a slug's slot or the assistant may stay empty.
        /// </summary>
        protected override bool CanUnequip()
        {
            return _item is SlugItem || _item is AssistantItem;
        }

        /// <summary>
        /// Slugs and assistants are hurt on a mission and heal with time.
        /// </summary>
        protected override bool IsItemRecovered()
        {
            // The health record is looked up by the item's kind, so all items of one type share
            // one recovery state.
            if (_item is SlugItem || _item is AssistantItem)
            {
                return Config.RestoreHealthConfigurationManager.GetHealthConfiguration(ItemKind()).IsFullyRestored;
            }
            // Blasters and armor never need recovery, so they always count as recovered.
            return true;
        }

        protected override float RecoverPrice()
        {
            RestoreHealthConfiguration health = Config.RestoreHealthConfigurationManager;
            if (_item is SlugItem)
            {
                // The heal price depends on both the type and the current level.
                return health.GetHealPrice(((SlugItem)_item).Type, ItemLevel());
            }
            if (_item is AssistantItem)
            {
                return health.GetHealPrice(((AssistantItem)_item).Type, ItemLevel());
            }
            return 0;
        }

        protected override bool CanUpgrade()
        {
            // Levels are indexed from 0. With 3 levels, level 1 gives 2 < 3, so it can upgrade;
            // level 2 gives 3 < 3, so it cannot.
            return ItemLevel() + 1 < LevelsCount();
        }

        /// <summary>
        /// The next level opens with the story stage that gates it.
        /// </summary>
        protected override bool IsUpgradeAvailable()
        {
            // Asks about the level the upgrade would reach, so a level-1 item checks level 2.
            return IsUpgradeUnlocked(ItemLevel() + 1);
        }

        protected override string BuyPrice()
        {
            // The buy price is always the level-0 entry, whatever level the item has reached.
            return PriceOf(LevelPrice(0)).ToString();
        }

        /// <summary>
        /// The currency of what is paid next: the item itself, or its next level once owned.
        /// </summary>
        protected override PaymentButtonCurrency BuyCurrency()
        {
            // Once the item is bought, the currency follows its next level's price. Past the last
            // level that price is null, so InGems is false and coins are shown.
            return InGems(LevelPrice(IsItemBought() ? ItemLevel() + 1 : 0)) ? PaymentButtonCurrency.Gems : PaymentButtonCurrency.Coins;
        }

        protected override float UpgradePrice()
        {
            // Gives 0 when the item is at its last level, because the next level has no price
            // entry.
            return PriceOf(LevelPrice(ItemLevel() + 1));
        }

        #endregion
    }
}

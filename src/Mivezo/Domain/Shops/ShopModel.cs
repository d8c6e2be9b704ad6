/*
 * Holds the player's shop items in eight lists by kind, plus the ids of bought special packs, and
 * runs buying, upgrading, free grants and healing against the app wallet. A purchase checks the
 * item, reads its price from the GameConfiguration singleton and goes through Pay. Pay chooses
 * gold or gems and uses CanPay to report a shortfall. ObserveItems has to run once the lists are
 * filled, so that item changes reach this model's observers. Special packs are copied from
 * configuration on first request. Their bought flags are mirrored into the id list, and that list
 * is what the SpecialPacks JSON field stores.
 */
using System;
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.Domain;
using CytaVan.Domain.Observer;
using Mivezo.Configuration;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Domain.Game.HealthRestoration;
using Mivezo.UI.Popup;
using Newtonsoft.Json;
using UnityEngine;

namespace Mivezo.Domain.Shops
{
    /// <summary>
    /// The player's items by kind. A change to any item it watches is passed on to its own
    /// observers.
    /// </summary>
    public class ShopModel : DomainObject, IObserver
    {
        /// <summary>
        /// Each list holds one kind of item. Lookups search them by Type, and AllItems joins them
        /// for observation.
        /// </summary>
        private List<SlugItem> _attackSlugs = new List<SlugItem>();
        private List<SlugItem> _defenceSlugs = new List<SlugItem>();
        private List<SlugItem> _specialSlugs = new List<SlugItem>();
        private List<BlasterItem> _blasters = new List<BlasterItem>();
        private List<ArmorItem> _armors = new List<ArmorItem>();
        private List<AssistantItem> _assistants = new List<AssistantItem>();
        private List<ConsumableItem> _consumables = new List<ConsumableItem>();
        private List<FoeItem> _foes = new List<FoeItem>();
        /// <summary>
        /// Starts at 1, so rewards are unscaled until a caller sets it.
        /// </summary>
        private int _availableMultiplier = 1;

        /// <summary>
        /// The ids of the special packs bought; the packs themselves are read from the configuration.
        /// </summary>
        [JsonProperty("SpecialPacks")]
        private List<string> _boughtSpecialPacks = new List<string>();
        /// <summary>
        /// Cache of the player's own pack copies keyed by id. GetSpecialPack fills it, and every
        /// entry is observed by this model.
        /// </summary>
        private readonly Dictionary<string, SpecialPacksConfig> _specialPacks = new Dictionary<string, SpecialPacksConfig>();

        public List<SlugItem> AttackSlugs
        {
            get { return _attackSlugs; }
            // A null from a caller or from JSON becomes an empty list, so the Find calls never
            // meet null. A list set after ObserveItems is not watched.
            set { _attackSlugs = value ?? new List<SlugItem>(); }
        }

        public List<SlugItem> DefenceSlugs
        {
            get { return _defenceSlugs; }
            // Same null-to-empty rule as AttackSlugs.
            set { _defenceSlugs = value ?? new List<SlugItem>(); }
        }

        public List<SlugItem> SpecialSlugs
        {
            get { return _specialSlugs; }
            set { _specialSlugs = value ?? new List<SlugItem>(); }
        }

        public List<BlasterItem> Blasters
        {
            get { return _blasters; }
            // Same null-to-empty rule; the same holds for every list setter below.
            set { _blasters = value ?? new List<BlasterItem>(); }
        }

        public List<ArmorItem> Armors
        {
            get { return _armors; }
            set { _armors = value ?? new List<ArmorItem>(); }
        }

        public List<AssistantItem> Assistants
        {
            get { return _assistants; }
            set { _assistants = value ?? new List<AssistantItem>(); }
        }

        public List<ConsumableItem> Consumables
        {
            get { return _consumables; }
            set { _consumables = value ?? new List<ConsumableItem>(); }
        }

        public List<FoeItem> Foes
        {
            get { return _foes; }
            set { _foes = value ?? new List<FoeItem>(); }
        }

        /// <summary>
        /// The factor rewards are multiplied by: 1, or 2 while a multiplier subscription is on.
        /// </summary>
        public int AvailableMultiplier
        {
            get { return _availableMultiplier; }
            set
            {
                // Observers are notified on every set, even when the value does not change.
                _availableMultiplier = value;
                CommitAndNotify();
            }
        }

        /// <summary>
        /// The slug of that kind, whichever list holds it, or null when the player has none.
        /// </summary>
        public SlugItem GetSlug(SlugType type)
        {
            // Searched in the order attack, defence, special, and the first match wins. A type
            // present in two lists is therefore found in the earlier one.
            return _attackSlugs.Find(item => item.Type == type)
                ?? _defenceSlugs.Find(item => item.Type == type)
                ?? _specialSlugs.Find(item => item.Type == type);
        }

        public BlasterItem GetBlaster(BlasterType type)
        {
            return _blasters.Find(item => item.Type == type);
        }

        public ArmorItem GetArmor(ArmorType type)
        {
            return _armors.Find(item => item.Type == type);
        }

        public AssistantItem GetAssistant(AllyType type)
        {
            return _assistants.Find(item => item.Type == type);
        }

        public ConsumableItem GetConsumable(ConsumableType type)
        {
            return _consumables.Find(item => item.Type == type);
        }

        /// <summary>
        /// The assistants the player owns.
        /// </summary>
        public List<AssistantItem> GetAvailableAssistants()
        {
            // FindAll returns a new list, so changing it leaves _assistants untouched.
            return _assistants.FindAll(item => item.IsBought);
        }

        /// <summary>
        /// Adds each item of the given model whose kind this one lacks, so content added to the
        /// data after a save still reaches the player; the items already here are kept as they are.
        /// </summary>
        public void AddMissingItems(ShopModel other)
        {
            // Items are matched by Type. Any missing item is added as the same object the other
            // model holds, not as a copy.
            AddMissing(_attackSlugs, other._attackSlugs, item => item.Type);
            AddMissing(_defenceSlugs, other._defenceSlugs, item => item.Type);
            AddMissing(_specialSlugs, other._specialSlugs, item => item.Type);
            AddMissing(_blasters, other._blasters, item => item.Type);
            AddMissing(_armors, other._armors, item => item.Type);
            AddMissing(_assistants, other._assistants, item => item.Type);
            AddMissing(_consumables, other._consumables, item => item.Type);
            AddMissing(_foes, other._foes, item => item.Type);
        }

        /// <summary>
        /// Starts watching every item, so that a change to one is passed on.
        /// </summary>
        public void ObserveItems()
        {
            // Only the items in the lists at this moment are watched. Items added later, for
            // example by AddMissingItems, need another call.
            foreach (DomainObject item in AllItems())
            {
                item.AddObserver(this);
            }
        }

        /// <summary>
        /// The special pack of that id as the player has it (bought or not), or null for one the
        /// configuration does not have. The same pack is given each time, and its bought state is
        /// kept when it changes.
        /// </summary>
        public SpecialPacksConfig GetSpecialPack(string id)
        {
            SpecialPacksConfig pack;
            // A null id skips the cache, because Dictionary throws on a null key, and goes
            // straight to the configuration lookup.
            if (id == null || !_specialPacks.TryGetValue(id, out pack))
            {
                SpecialPacksConfig config = Configuration.SpecialPacksConfiguration.GetSpecialPackById(id);
                if (config == null)
                {
                    return null;
                }
                // A separate object is built so that setting IsBought never touches the
                // configuration's own pack. Items still refers to the configuration's list.
                pack = new SpecialPacksConfig
                {
                    Id = config.Id,
                    ShowId = config.ShowId,
                    Name = config.Name,
                    Price = config.Price,
                    Items = config.Items,
                    IsBought = _boughtSpecialPacks.Contains(config.Id)
                };
                // Watching the copy lets OnObjectChanged keep _boughtSpecialPacks in step when
                // IsBought changes. The copy is cached under the configuration's id.
                pack.AddObserver(this);
                _specialPacks[config.Id] = pack;
            }
            return pack;
        }

        /// <summary>
        /// Any watched object, item or pack, ends in a notification. Packs also update the saved id
        /// list first.
        /// </summary>
        public void OnObjectChanged(object observable)
        {
            SpecialPacksConfig pack = observable as SpecialPacksConfig;
            if (pack != null)
            {
                // Removing and then re-adding keeps the id at most once. If pack "A" is bought,
                // "A" is removed and added back; if it is not bought, it stays removed.
                _boughtSpecialPacks.Remove(pack.Id);
                if (pack.IsBought)
                {
                    _boughtSpecialPacks.Add(pack.Id);
                }
            }
            CommitAndNotify();
        }

        #region Payment

        /// <summary>
        /// Localization keys shown in the confirm popup, or logged, when the wallet is short.
        /// </summary>
        public const string NOT_ENOUGH_GOLD_KEY = "alert_not_enough_gold";
        public const string NOT_ENOUGH_GEMS_KEY = "alert_not_enough_gems";

        /// <summary>
        /// Whether the wallet holds the gold price. When it does not and showPopup is set, the
        /// player is told so in the confirm popup.
        /// </summary>
        public bool CanBuySimple(float price, bool showPopup)
        {
            // Only checks the balance; no gold is taken.
            return CanPay(AppController.Instance.Model.Wallet.Gold, price, NOT_ENOUGH_GOLD_KEY, showPopup);
        }

        /// <summary>
        /// Sells at the level-0 price. It returns false for a null or already-owned item, when no
        /// price is configured, or when the wallet is short.
        /// </summary>
        public bool OnBuySlug(SlugItem item)
        {
            if (item == null || item.IsBought)
            {
                return false;
            }
            // A count of 1, so Pay charges the single configured price.
            if (!Pay(Configuration.SlugConfigManager.GetSlugParams(item.Type, 0), 1))
            {
                return false;
            }
            item.IsBought = true;
            return true;
        }

        public bool OnBuyBlaster(BlasterItem item)
        {
            if (item == null || item.IsBought)
            {
                return false;
            }
            if (!Pay(Configuration.BlasterConfigManager.GetBlasterParams(item.Type, 0), 1))
            {
                return false;
            }
            item.IsBought = true;
            return true;
        }

        public bool OnBuyArmor(ArmorItem item)
        {
            if (item == null || item.IsBought)
            {
                return false;
            }
            if (!Pay(Configuration.ArmorConfigManager.GetArmorParams(item.Type, 0), 1))
            {
                return false;
            }
            item.IsBought = true;
            return true;
        }

        public bool OnBuyAssistant(AssistantItem item)
        {
            if (item == null || item.IsBought)
            {
                return false;
            }
            if (!Pay(Configuration.UnitConfigurationManager.GetAlliesConfigurationLevel(item.Type, 0), 1))
            {
                return false;
            }
            item.IsBought = true;
            return true;
        }

        /// <summary>
        /// Buys count units at the unit price.
        /// </summary>
        public bool OnBuyConsumable(ConsumableItem item, int count)
        {
            if (item == null || count <= 0)
            {
                return false;
            }
            // Consumables take their price from priceData on the configured properties.
            if (!Pay(Configuration.ConsumableConfigurationManager.GetConsumableProperties(item.Type).priceData, count))
            {
                return false;
            }
            item.Count += count;
            return true;
        }

        /// <summary>
        /// Raises an owned item one level, at the price of the level it goes to; the last level
        /// configured is the top.
        /// </summary>
        public bool OnUpgradeSlug(SlugItem item)
        {
            // The level about to be reached must exist. With 3 configured levels (0 to 2), an item
            // at level 2 gives 3 >= 3 and is refused, while an item at level 1 pays the level-2
            // price and moves to 2.
            if (item == null || !item.IsBought || item.Level + 1 >= Configuration.SlugConfigManager.GetSlugConfiguration(item.Type).levels.Count)
            {
                return false;
            }
            // The price charged is that of the target level, not the current one.
            if (!Pay(Configuration.SlugConfigManager.GetSlugParams(item.Type, item.Level + 1), 1))
            {
                return false;
            }
            item.Level++;
            return true;
        }

        public bool OnUpgradeBlaster(BlasterItem item)
        {
            // Same level bound and pricing as OnUpgradeSlug, read from the blaster configuration.
            if (item == null || !item.IsBought || item.Level + 1 >= Configuration.BlasterConfigManager.GetBlusterConfiguration(item.Type).levels.Count)
            {
                return false;
            }
            if (!Pay(Configuration.BlasterConfigManager.GetBlasterParams(item.Type, item.Level + 1), 1))
            {
                return false;
            }
            item.Level++;
            return true;
        }

        public bool OnUpgradeArmor(ArmorItem item)
        {
            // Same level bound and pricing as OnUpgradeSlug, read from the armor configuration.
            if (item == null || !item.IsBought || item.Level + 1 >= Configuration.ArmorConfigManager.GetArmorConfiguration(item.Type).levels.Count)
            {
                return false;
            }
            if (!Pay(Configuration.ArmorConfigManager.GetArmorParams(item.Type, item.Level + 1), 1))
            {
                return false;
            }
            item.Level++;
            return true;
        }

        public bool OnUpgradeAssistant(AssistantItem item)
        {
            // Same level bound and pricing as OnUpgradeSlug, read from the allies configuration.
            if (item == null || !item.IsBought || item.Level + 1 >= Configuration.UnitConfigurationManager.GetAlliesConfig(item.Type).levels.Count)
            {
                return false;
            }
            if (!Pay(Configuration.UnitConfigurationManager.GetAlliesConfigurationLevel(item.Type, item.Level + 1), 1))
            {
                return false;
            }
            item.Level++;
            return true;
        }

        /// <summary>
        /// Buys a special pack at its price in gems; what it holds is given by the caller. A pack
        /// already bought is not sold again.
        /// </summary>
        public bool OnBuySpecialPack(SpecialPacksConfig pack)
        {
            // The caller's pack is swapped for this model's cached copy by id, so the bought check
            // and the flag apply to the copy that is observed and saved.
            SpecialPacksConfig own = pack != null ? GetSpecialPack(pack.Id) : null;
            if (own == null || own.IsBought)
            {
                return false;
            }
            Wallet wallet = AppController.Instance.Model.Wallet;
            // Pack prices are paid in gems only, and a shortfall always shows the popup.
            if (!CanPay(wallet.Gems, own.Price, NOT_ENOUGH_GEMS_KEY, true))
            {
                return false;
            }
            // Gems are taken before the flag is set. The flag changes only on the cached copy.
            wallet.Gems -= own.Price;
            own.IsBought = true;
            return true;
        }

        /// <summary>
        /// Gives an item for nothing (from a special pack): it is unlocked and owned.
        /// </summary>
        public bool OnTakeSlugFree(SlugItem item)
        {
            if (item == null)
            {
                return false;
            }
            // No bought or locked check is made, so a second grant of the same item also returns
            // true.
            item.IsLocked = false;
            item.IsBought = true;
            return true;
        }

        public bool OnTakeBlasterFree(BlasterItem item)
        {
            if (item == null)
            {
                return false;
            }
            item.IsLocked = false;
            item.IsBought = true;
            return true;
        }

        public bool OnTakeArmorFree(ArmorItem item)
        {
            if (item == null)
            {
                return false;
            }
            item.IsLocked = false;
            item.IsBought = true;
            return true;
        }

        public bool OnTakeAssistantFree(AssistantItem item)
        {
            if (item == null)
            {
                return false;
            }
            item.IsLocked = false;
            item.IsBought = true;
            return true;
        }

        /// <summary>
        /// Only a positive count is added; no ownership or price applies.
        /// </summary>
        public bool OnTakeConsumableFree(ConsumableItem item, int count)
        {
            if (item == null || count <= 0)
            {
                return false;
            }
            item.Count += count;
            return true;
        }

        /// <summary>
        /// Raises an item to the level for nothing, up to the last level configured; an item
        /// already at or above it keeps its level.
        /// </summary>
        public bool OnUpgradeSlugFree(SlugItem item, int level)
        {
            if (item == null)
            {
                return false;
            }
            SlugConfig config = Configuration.SlugConfigManager.GetSlugConfiguration(item.Type);
            // The requested level is clamped to the last configured index. With 5 levels and a
            // request of 9, the target is 4, and an item already at 4 returns false. With no
            // configuration the level is used unclamped.
            int target = config != null ? Mathf.Min(level, config.levels.Count - 1) : level;
            // Never lowers a level, and an equal level counts as no change.
            if (target <= item.Level)
            {
                return false;
            }
            item.Level = target;
            return true;
        }

        public bool OnUpgradeArmorFree(ArmorItem item, int level)
        {
            if (item == null)
            {
                return false;
            }
            ArmorConfig config = Configuration.ArmorConfigManager.GetArmorConfiguration(item.Type);
            // Same clamping rule as OnUpgradeSlugFree, against the armor levels.
            int target = config != null ? Mathf.Min(level, config.levels.Count - 1) : level;
            if (target <= item.Level)
            {
                return false;
            }
            item.Level = target;
            return true;
        }

        public bool OnUpgradeAssistantFree(AssistantItem item, int level)
        {
            if (item == null)
            {
                return false;
            }
            HumanoidConfig config = Configuration.UnitConfigurationManager.GetAlliesConfig(item.Type);
            // Same clamping rule as OnUpgradeSlugFree, against the allies levels.
            int target = config != null ? Mathf.Min(level, config.levels.Count - 1) : level;
            if (target <= item.Level)
            {
                return false;
            }
            item.Level = target;
            return true;
        }

        /// <summary>
        /// Heals a slug that is still restoring (its restore time not reached), at its restoration
        /// price.
        /// </summary>
        public bool OnRecoverSlug(SlugItem item)
        {
            if (item == null)
            {
                return false;
            }
            // The health record and the heal price are both keyed by the item's type; the price
            // also depends on its level.
            RestoreHealthConfiguration health = Configuration.RestoreHealthConfigurationManager;
            return Recover(health.GetHealthConfiguration(item.Type), health.GetHealPrice(item.Type, item.Level));
        }

        public bool OnRecoverAssistant(AssistantItem item)
        {
            if (item == null)
            {
                return false;
            }
            RestoreHealthConfiguration health = Configuration.RestoreHealthConfigurationManager;
            return Recover(health.GetHealthConfiguration(item.Type), health.GetHealPrice(item.Type, item.Level));
        }

        private static GameConfiguration Configuration
        {
            // Fetched from the singleton on each access, never stored in this model.
            get { return MonoSingleton<GameConfiguration>.Instance; }
        }

        private static bool Recover(AbstractHealthData health, float price)
        {
            // Restoring until its restore time; the record's own IsFullyRestored always answers yes.
            if (health.TimeWhenObjectIsRestored <= DateTime.UtcNow || !CanPay(AppController.Instance.Model.Wallet.Gold, price, NOT_ENOUGH_GOLD_KEY, true))
            {
                return false;
            }
            // The float price is truncated here, but the check above used the full value. For a
            // price of 12.7, the wallet must hold 13 gold, yet only 12 is taken.
            AppController.Instance.Model.Wallet.Gold -= (int)price;
            // The record is healed first and then the restore-health data is saved, so the new
            // restore state persists.
            health.Heal();
            Configuration.RestoreHealthConfigurationManager.Save();
            return true;
        }

        /// <summary>
        /// Takes the price of count units off the wallet: in gold, or in gems for an item priced
        /// in gems only. Nothing is taken when the wallet holds too little.
        /// </summary>
        private static bool Pay(BasePriceConfig price, int count)
        {
            // An item with no price configuration cannot be bought or upgraded.
            if (price == null)
            {
                return false;
            }
            Wallet wallet = AppController.Instance.Model.Wallet;
            // Gems are used only when there is no gold price and a positive gem price. For
            // example, priceGold 0, priceGems 5 and count 2 takes 10 gems. Every other case pays
            // in gold, so a price of 0 in both passes for free.
            if (price.priceGold <= 0 && price.priceGems > 0)
            {
                float gems = price.priceGems * count;
                if (!CanPay(wallet.Gems, gems, NOT_ENOUGH_GEMS_KEY, true))
                {
                    return false;
                }
                // Truncated to int, like the gold branch below.
                wallet.Gems -= (int)gems;
                return true;
            }
            float gold = price.priceGold * count;
            if (!CanPay(wallet.Gold, gold, NOT_ENOUGH_GOLD_KEY, true))
            {
                return false;
            }
            wallet.Gold -= (int)gold;
            return true;
        }

        private static bool CanPay(int held, float price, string messageKey, bool showPopup)
        {
            // The int balance is compared with the float price. A held value of 0 against a price
            // of 0 passes.
            if (held >= price)
            {
                return true;
            }
            if (showPopup)
            {
                // The popup comes from the persistent PopupManager and is shown with an empty
                // confirm action.
                PopupConfirmView popup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupConfirmView>();
                if (popup != null)
                {
                    popup.Show(messageKey, () => { }, null, true, true);
                }
                else
                {
                    // When no confirm popup is registered, the shortfall is only logged, with the
                    // localized text falling back to the key itself.
                    Debug.LogWarning("ShopModel: " + Localization.GetValue(messageKey, messageKey));
                }
            }
            return false;
        }

        #endregion

        private IEnumerable<DomainObject> AllItems()
        {
            // A new list on every call, in the same kind order as the fields.
            List<DomainObject> items = new List<DomainObject>();
            items.AddRange(_attackSlugs);
            items.AddRange(_defenceSlugs);
            items.AddRange(_specialSlugs);
            items.AddRange(_blasters);
            items.AddRange(_armors);
            items.AddRange(_assistants);
            items.AddRange(_consumables);
            items.AddRange(_foes);
            return items;
        }

        /// <summary>
        /// object.Equals compares the boxed keys, so enum types match by value. An item is added
        /// only when no item already present has an equal key.
        /// </summary>
        private static void AddMissing<T, K>(List<T> items, List<T> others, Func<T, K> key)
        {
            foreach (T other in others)
            {
                K otherKey = key(other);
                // The check runs against the growing list, so when others holds two items with one
                // key, only the first is added.
                if (!items.Exists(item => Equals(key(item), otherKey)))
                {
                    items.Add(other);
                }
            }
        }
    }
}

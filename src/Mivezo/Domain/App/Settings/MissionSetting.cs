using System;
using CytaVan.Domain;
using Mivezo.Configuration;
using Mivezo.Domain.Game.UI;
using Mivezo.Domain.Shops;
using Newtonsoft.Json;

namespace Mivezo.Domain.App.Settings
{
    /// <summary>
    /// The mission the player goes on and what is taken on it. The items are kept by kind and read
    /// from the shop model, so an upgrade shows at once; an empty slot reads as an item of kind None.
    /// </summary>
    public class MissionSetting : DomainObject
    {
        [JsonProperty("Mission")]
        private string _mission = string.Empty;
        [JsonProperty("AttackSlug")]
        private SlugType _attackSlug;
        [JsonProperty("DefenceSlug")]
        private SlugType _defenceSlug;
        [JsonProperty("SpecialSlug")]
        private SlugType _specialSlug;
        [JsonProperty("Assistant")]
        private AllyType _assistant;
        [JsonProperty("Armor")]
        private ArmorType _armor;
        [JsonProperty("Blaster")]
        private BlasterType _blaster;

        private Type _missionType;
        private ShopModel _shop;

        private SlugItem _offeredAttackSlug;
        private SlugItem _offeredDefenceSlug;
        private SlugItem _offeredSpecialSlug;
        private BlasterItem _offeredBlaster;
        private ArmorItem _offeredArmor;
        private AssistantItem _offeredAssistant;

        /// <summary>
        /// The scene controller class of the mission, or null when there is none.
        /// </summary>
        [JsonIgnore]
        public Type Mission
        {
            get
            {
                if (_missionType == null || _missionType.Name != _mission)
                {
                    _missionType = LevelItem.FindSceneType(_mission);
                }
                return _missionType;
            }
            set
            {
                // The items offered hold only for the trip they were taken for: a mission set
                // anew, the same level again too, starts without them.
                ClearOffered();
                _missionType = value;
                _mission = value != null ? value.Name : string.Empty;
                CommitAndNotify();
            }
        }

        /// <summary>
        /// The items offered for the mission (for watching an ad), or null where none is; they are
        /// not saved.
        /// </summary>
        [JsonIgnore]
        public SlugItem OfferedAttackSlug
        {
            get { return _offeredAttackSlug; }
            set
            {
                _offeredAttackSlug = value;
                CommitAndNotify();
            }
        }

        [JsonIgnore]
        public SlugItem OfferedDefenceSlug
        {
            get { return _offeredDefenceSlug; }
            set
            {
                _offeredDefenceSlug = value;
                CommitAndNotify();
            }
        }

        [JsonIgnore]
        public SlugItem OfferedSpecialSlug
        {
            get { return _offeredSpecialSlug; }
            set
            {
                _offeredSpecialSlug = value;
                CommitAndNotify();
            }
        }

        [JsonIgnore]
        public BlasterItem OfferedBlaster
        {
            get { return _offeredBlaster; }
            set
            {
                _offeredBlaster = value;
                CommitAndNotify();
            }
        }

        [JsonIgnore]
        public ArmorItem OfferedArmor
        {
            get { return _offeredArmor; }
            set
            {
                _offeredArmor = value;
                CommitAndNotify();
            }
        }

        [JsonIgnore]
        public AssistantItem OfferedAssistant
        {
            get { return _offeredAssistant; }
            set
            {
                _offeredAssistant = value;
                CommitAndNotify();
            }
        }

        [JsonIgnore]
        public SlugItem AttackSlug
        {
            get { return FindSlug(_attackSlug); }
            set
            {
                _attackSlug = value != null ? value.Type : SlugType.None;
                CommitAndNotify();
            }
        }

        [JsonIgnore]
        public SlugItem DefenceSlug
        {
            get { return FindSlug(_defenceSlug); }
            set
            {
                _defenceSlug = value != null ? value.Type : SlugType.None;
                CommitAndNotify();
            }
        }

        [JsonIgnore]
        public SlugItem SpecialSlug
        {
            get { return FindSlug(_specialSlug); }
            set
            {
                _specialSlug = value != null ? value.Type : SlugType.None;
                CommitAndNotify();
            }
        }

        [JsonIgnore]
        public AssistantItem Assistant
        {
            get
            {
                AssistantItem item = _shop != null ? _shop.GetAssistant(_assistant) : null;
                return item ?? new AssistantItem(AllyType.None, 0, false, false);
            }
            set
            {
                _assistant = value != null ? value.Type : AllyType.None;
                CommitAndNotify();
            }
        }

        [JsonIgnore]
        public ArmorItem Armor
        {
            get
            {
                ArmorItem item = _shop != null ? _shop.GetArmor(_armor) : null;
                return item ?? new ArmorItem(ArmorType.None, 0, false, false);
            }
            set
            {
                _armor = value != null ? value.Type : ArmorType.None;
                CommitAndNotify();
            }
        }

        [JsonIgnore]
        public BlasterItem Blaster
        {
            get
            {
                BlasterItem item = _shop != null ? _shop.GetBlaster(_blaster) : null;
                return item ?? new BlasterItem(BlasterType.None, 0, false, false);
            }
            set
            {
                _blaster = value != null ? value.Type : BlasterType.None;
                CommitAndNotify();
            }
        }

        /// <summary>
        /// Takes the slug in the slot of its kind: attack, defence or special, as the shop model
        /// lists it. A slug the shop model does not list is not taken.
        /// </summary>
        public void SetSlug(SlugItem slug)
        {
            if (slug == null || _shop == null)
            {
                return;
            }
            if (_shop.AttackSlugs.Exists(item => item.Type == slug.Type))
            {
                AttackSlug = slug;
            }
            else if (_shop.DefenceSlugs.Exists(item => item.Type == slug.Type))
            {
                DefenceSlug = slug;
            }
            else if (_shop.SpecialSlugs.Exists(item => item.Type == slug.Type))
            {
                SpecialSlug = slug;
            }
        }

        /// <summary>
        /// Sets the shop model the items are read from.
        /// </summary>
        internal void Bind(ShopModel shop)
        {
            _shop = shop;
        }

        private void ClearOffered()
        {
            _offeredAttackSlug = null;
            _offeredDefenceSlug = null;
            _offeredSpecialSlug = null;
            _offeredBlaster = null;
            _offeredArmor = null;
            _offeredAssistant = null;
        }

        private SlugItem FindSlug(SlugType type)
        {
            SlugItem item = _shop != null && type != SlugType.None ? _shop.GetSlug(type) : null;
            return item ?? new SlugItem(SlugType.None, 0, false, false);
        }
    }
}

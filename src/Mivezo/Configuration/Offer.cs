/*
 * Describes one mission offer as an equipment bundle. The bundle is read from JSON through public
 * string fields and matched back to enum values by their names. The constructor gives a default
 * mission and sets every slot to its None value. The ignored enum properties turn the strings into
 * enum values, and GetListOfferedItems uses them to build shop items only for the slots that
 * resolve to something other than None.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Mivezo.Domain.Shops;

namespace Mivezo.Configuration
{
    public class Offer
    {
        public string Mission;

        /// <summary>
        /// Stores enum names as strings for serialization. The enum view of each one comes from the
        /// matching JsonIgnore property.
        /// </summary>
        public string _attackSlug;
        public int AttackSlugLevel;

        public string _defenceSlug;
        public int DefenceSlugLevel;

        public string _specialSlug;
        public int SpecialSlugLevel;

        public string _blaster;
        public string _armor;

        public string _assistant;
        public int AssistantLevel;

        public Offer()
        {
            // The default mission is the type name of QuietLawn_2_5, which GetOffer compares
            // against.
            Mission = typeof (Scene.Game.QuietLawn_2_5).Name;

            _attackSlug = SlugType.None.ToString();
            AttackSlugLevel = 0;

            _defenceSlug = SlugType.None.ToString();
            DefenceSlugLevel = 0;

            _specialSlug = SlugType.None.ToString();
            SpecialSlugLevel = 0;

            _blaster = BlasterType.None.ToString();
            _armor = ArmorType.None.ToString();

            _assistant = AllyType.None.ToString();
            AssistantLevel = 0;
        }

        [JsonIgnore]
        public SlugType AttackSlug
        {
            get { return StringToSlugType(_attackSlug); }
        }

        [JsonIgnore]
        public SlugType DefenceSlug
        {
            get { return StringToSlugType(_defenceSlug); }
        }

        [JsonIgnore]
        public SlugType SpecialSlug
        {
            get { return StringToSlugType(_specialSlug); }
        }

        [JsonIgnore]
        public BlasterType Blaster
        {
            get
            {
                // Compares the stored name against the names of the enum values cast from 0 to 17.
                // String equality is case-sensitive, so a misspelled name such as "default" for
                // Default, or a value past 17, falls through to None.
                for (int index = 0; index < 18; index++)
                {
                    if (_blaster == ((BlasterType) index).ToString())
                        return (BlasterType) index;
                }

                return BlasterType.None;
            }
        }

        [JsonIgnore]
        public ArmorType Armor
        {
            get
            {
                // The same name match as Blaster, limited to the values cast from 0 to 4.
                for (int index = 0; index < 5; index++)
                {
                    if (_armor == ((ArmorType) index).ToString())
                        return (ArmorType) index;
                }

                return ArmorType.None;
            }
        }

        [JsonIgnore]
        public AllyType Assistant
        {
            get
            {
                // The same name match, limited to the values cast from 0 to 5.
                for (int index = 0; index < 6; index++)
                {
                    if (_assistant == ((AllyType) index).ToString())
                        return (AllyType) index;
                }

                return AllyType.None;
            }
        }

        private SlugType StringToSlugType(string name)
        {
            // The three slug properties share this match, which checks the values cast from 0 to
            // 44. A name with no match returns None.
            for (int index = 0; index < 45; index++)
            {
                if (name == ((SlugType) index).ToString())
                    return (SlugType) index;
            }

            return SlugType.None;
        }

        /// <summary>
        /// Each property is read twice, once for the check and once for the item. Slots that
        /// resolve to None are left out, so a default offer gives an empty list. Slug and assistant
        /// items carry their levels with ratifyNextLevel set.
        /// </summary>
        public List<object> GetListOfferedItems()
        {
            List<object> list = new List<object>();

            if (AttackSlug != SlugType.None)
                list.Add(new SlugItem(AttackSlug, AttackSlugLevel, ratifyNextLevel: true));

            if (DefenceSlug != SlugType.None)
                list.Add(new SlugItem(DefenceSlug, DefenceSlugLevel, ratifyNextLevel: true));

            if (SpecialSlug != SlugType.None)
                list.Add(new SlugItem(SpecialSlug, SpecialSlugLevel, ratifyNextLevel: true));


            if(Blaster != BlasterType.None)
                list.Add(new BlasterItem(Blaster));

            if(Armor != ArmorType.None)
                list.Add(new ArmorItem(Armor));


            if(Assistant != AllyType.None)
                list.Add(new AssistantItem(Assistant, AssistantLevel, ratifyNextLevel:true));

            return list;
        }
    }
}

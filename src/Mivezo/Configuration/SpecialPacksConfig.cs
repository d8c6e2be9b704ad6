/*
 * Describes a purchasable special pack and its items. The pack is observable, so changes to its
 * bought state reach its observers.
 */
using System.Collections.Generic;
using CytaVan.Domain.Observer;

namespace Mivezo.Configuration
{
    public class SpecialPacksConfig : Observable
    {
        public string Id;
        public int ShowId;
        public string Name;
        public int Price;
        public List<SpecialPacksItem> Items = new List<SpecialPacksItem>();

        private bool _isBought;
        public bool IsBought
        {
            get { return _isBought; }
            // Calls CommitAndNotify on every assignment, even when the value stays the same.
            set
            {
                _isBought = value;
                CommitAndNotify();
            }
        }
    }

    /// <summary>
    /// Carries a count and a bought flag of its own, apart from the pack's flag.
    /// </summary>
    public class SpecialPacksItem
    {
        public SpecialItemType Type;
        public string ItemValue;
        public int ItemLevel;
        public int Count;
        public bool IsRequired;
        public bool IsBought;
    }
}

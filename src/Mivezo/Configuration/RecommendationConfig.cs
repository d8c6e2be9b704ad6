/*
 * Names a recommendation set and its items: type, value, upgrade level and whether each is
 * required.
 */
using System.Collections.Generic;

namespace Mivezo.Configuration
{
    public class RecommendationConfig
    {
        public string Id;
        public List<RecommendedItem> Items = new List<RecommendedItem>();
    }

    public class RecommendedItem
    {
        public ItemType Type;
        public string ItemValue;
        public int UpgradeLevel;
        public bool IsRequired;
    }
}

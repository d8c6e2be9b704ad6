using CytaVan.Domain;
using Mivezo.Domain.Shops;
using Newtonsoft.Json;

namespace Mivezo.App
{
    /// <summary>
    /// The player's duel rank and the foe chosen for the arena. The foe is kept by kind and read
    /// from the shop model.
    /// </summary>
    public class DuelSetting : DomainObject
    {
        private int _rank;
        [JsonProperty("Foe")]
        private string _foe = string.Empty;

        private ShopModel _shop;

        public int Rank
        {
            get { return _rank; }
            set
            {
                _rank = value;
                CommitAndNotify();
            }
        }

        /// <summary>
        /// The chosen foe, or null when none is chosen.
        /// </summary>
        [JsonIgnore]
        public FoeItem Foe
        {
            get { return _shop != null ? _shop.Foes.Find(item => item.Type == _foe) : null; }
            set
            {
                _foe = value != null ? value.Type : string.Empty;
                CommitAndNotify();
            }
        }

        /// <summary>
        /// With no foe chosen, chooses the first foe that is not locked; a chosen foe stays.
        /// </summary>
        public void SetDefaultFoe()
        {
            if (Foe != null || _shop == null)
            {
                return;
            }
            FoeItem foe = _shop.Foes.Find(item => !item.IsLocked);
            if (foe != null)
            {
                Foe = foe;
            }
        }

        /// <summary>
        /// Sets the shop model the foe is read from.
        /// </summary>
        internal void Bind(ShopModel shop)
        {
            _shop = shop;
        }
    }
}

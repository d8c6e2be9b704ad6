namespace Mivezo.Configuration
{
    /// <summary>
    /// What an item costs in the shop.
    /// </summary>
    public class ShopItemConfiguration
    {
        private float? _gamePrice;

        /// <summary>
        /// The price in gold, or none when the item is not sold for gold.
        /// </summary>
        public float? GamePrice
        {
            get { return _gamePrice; }
            set { _gamePrice = value; }
        }
    }
}

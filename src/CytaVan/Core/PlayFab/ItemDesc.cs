using Mivezo.Domain.App.Wallet;

namespace CytaVan.Core.PlayFab
{
	public class ItemDesc
	{
		public int goldPrice;
		public int gemPrice;
		public CurrencyType currency;
		/// <summary>
		/// Same 0/1 flag convention as isSale is suggested by the type, but only isSale documents
		/// it.
		/// </summary>
		public int isSale;  	 // 0 means not on sale, 1 = on sale
		public int isBestSeller;
	}
}

/*
 * Read-only display data for an in-app offer: a title, gold and price text, a sale value and a
 * best-seller flag, all fixed by the constructor.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan.Domain;

namespace Mivezo.Domain.Shops
{
	public class InAppItem : DomainObject
	{
		#region Private variables
		private string _gold;
		private string _money;
		private string _title;
        private bool _isBestSeller;
        private int _isSale;
        #endregion

        #region Public properties
        public InAppItem(string title, string gold, string money, int isSale = 0, bool isBestSeller = false)
		{
            _title = title;
			_gold = gold;
			_money = money;
            _isSale = isSale;
            _isBestSeller = isBestSeller;
		}

		/// <summary>
		/// Turns numbers into text: gold 500 becomes "+500" and money 4.99 becomes "4.99".
		/// string.Format uses the current culture here, so the decimal separator can differ between
		/// devices.
		/// </summary>
		public InAppItem(string title, float gold, float money, int isSale = 0, bool isBestSeller = false)
		{
            _title = title;
			_gold = string.Format("+{0}", gold);
			_money = string.Format("{0}", money);
            _isSale = isSale;
            _isBestSeller = isBestSeller;
		}

		public string Gold
		{
			get { return _gold; }
		}

		public string Currency
		{
			get { return _money; }
		}

		public string Title
		{
			get { return _title; }
		}

		public bool IsBestSeller
		{
			get { return _isBestSeller; }
		}

		/// <summary>
		/// Sale is an int here, 0 unless given, not a bool.
		/// </summary>
		public int IsSale
		{
			get { return _isSale; }
		}
		#endregion
    }
}

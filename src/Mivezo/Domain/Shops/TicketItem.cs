/*
 * Read-only display data for a ticket bundle offer: a title, a ticket amount, a second text
 * exposed as SKU, and sale and best-seller flags, all set at construction.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan.Domain;

namespace Mivezo.Domain.Shops
{
	public class TicketItem : DomainObject
	{
		#region Private variables
		private string _tickets;
		private string _sku;
		private string _title;
        private bool _isBestSeller;
        private bool _isSale;
        #endregion

        #region Public properties
        public TicketItem(string title, string tickets, string money, bool isSale = false, bool isBestSeller = false)
		{
            _title = title;
            _tickets = tickets;
			// The money argument is what SKU returns.
			_sku = money;
            _isSale = isSale;
            _isBestSeller = isBestSeller;
		}

		/// <summary>
		/// Turns numbers into text: tickets 10 becomes "+10" and money 2.5 becomes "2.5", formatted
		/// with the current culture.
		/// </summary>
		public TicketItem(string title, float tickets, float money, bool isSale = false, bool isBestSeller = false)
		{
            _title = title;
            _tickets = string.Format("+{0}", tickets);
			_sku = string.Format("{0}", money);
            _isSale = isSale;
            _isBestSeller = isBestSeller;
        }

		public string Tickets
		{
			get { return _tickets; }
		}

		public string SKU
		{
			get { return _sku; }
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
		/// Unlike InAppItem, sale is a bool here.
		/// </summary>
		public bool IsSale
		{
			get { return _isSale; }
		}
        #endregion
    }
}

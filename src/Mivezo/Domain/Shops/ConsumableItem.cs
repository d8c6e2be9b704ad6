/*
 * Pairs a consumable type with a count; changes to the count call CommitAndNotify.
 */
using System;
using CytaVan.Core;
using CytaVan.Domain;
using Mivezo.Configuration;

namespace Mivezo.Domain.Shops
{
	public class ConsumableItem : DomainObject
	{
		#region Private variables
		private ConsumableType _type;
		private int _count;
		#endregion

		#region Public properties
        public ConsumableItem()
        {

        }

        public ConsumableItem(ConsumableType type, int count)
		{
			_type = type;
			// Goes through the Count setter, so construction already calls CommitAndNotify.
			Count = count;
		}

		public ConsumableType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public int Count
		{
			get { return _count; }
			set
			{
				_count = value;
				CommitAndNotify();
			}
		}
		#endregion
    }
}

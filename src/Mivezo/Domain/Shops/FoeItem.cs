/*
 * Holds a foe, named by a string type, with its level and its lock and purchase flags. The Level,
 * IsLocked and IsBought setters call CommitAndNotify, and the Type setter only assigns. Unlike
 * BlasterItem, unlocking sets no extra flag.
 */
using System;
using UnityEngine;
using CytaVan.Core;
using CytaVan.Domain;
using Mivezo.Configuration;

namespace Mivezo.Domain.Shops
{
	public class FoeItem : DomainObject
	{
		#region Private variables
		private string _type;
		private int _level;
		private bool _isLocked;
		private bool _isBought;
		#endregion

		#region Public properties
        public FoeItem()
        {

        }

        /// <summary>
        /// Fields are set directly, so construction calls no CommitAndNotify.
        /// </summary>
        public FoeItem(string type, int level, bool isLocked, bool isBought)
		{
			_type = type;
			_level = level;
			_isLocked = isLocked;
			_isBought = isBought;
		}

		public string Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public int Level
		{
			get { return _level; }
			set
			{
				_level = value;
				CommitAndNotify();
			}
		}

		public bool IsLocked
		{
			get { return _isLocked; }
			set
			{
				_isLocked = value;
				CommitAndNotify();
			}
		}

		public bool IsBought
		{
			get { return _isBought; }
			set
			{
				_isBought = value;
				CommitAndNotify();
			}
		}
        #endregion
    }
}

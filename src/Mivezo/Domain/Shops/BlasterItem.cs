/*
 * Holds the saved state of one shop blaster: its type, level, lock and purchase flags and an
 * energy amount. The Level, IsLocked, IsJustUnlocked, IsBought and Energy setters call
 * CommitAndNotify after the change, but the Type and IsBackpack setters only assign. Unlocking and
 * buying share the just-unlocked flag: clearing IsLocked raises it and buying clears it.
 * RecommendedLevel and IsRequired are JsonIgnore, so Newtonsoft serialization leaves them out.
 */
using System;
using UnityEngine;
using CytaVan.Core;
using CytaVan.Domain;
using Mivezo.Configuration;
using Newtonsoft.Json;

namespace Mivezo.Domain.Shops
{
	public class BlasterItem : DomainObject
	{
		#region Private variables
		private BlasterType _type;
		private bool _isBackpack;
		private int _level;
		private bool _isLocked;
		private bool _isJustUnlocked;
		private bool _isBought;
		private float _energy;

		/// <summary>
		/// Starts at -1 until a caller assigns a value.
		/// </summary>
		private int _recommendedLevel = -1;

		private bool _isRequired;
		#endregion

		#region Public properties
		public BlasterItem()
		{

        }

		/// <summary>
		/// Fields are assigned directly, so constructing an item calls no CommitAndNotify; by
		/// default an item is unlocked and bought.
		/// </summary>
		public BlasterItem(BlasterType type, int level = 0, bool isLocked = false, bool isBought = true, float energy = 0)
		{
			_type = type;
			_level = level;
			_isLocked = isLocked;
			_isBought = isBought;
			_energy = energy;
		}

		public BlasterType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public bool IsBackpack
		{
			get { return _isBackpack; }
			set { _isBackpack = value; }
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
				// Only a locked-to-unlocked change raises the flag; relocking does not clear it.
				if (_isLocked && !value)
				{
					_isJustUnlocked = true;
				}
				_isLocked = value;
				CommitAndNotify();
			}
		}

		public bool IsJustUnlocked
		{
			get { return _isJustUnlocked; }
			set
			{
				_isJustUnlocked = value;
				CommitAndNotify();
			}
		}

		public bool IsBought
		{
			get { return _isBought; }
			set
			{
				// Setting false leaves the just-unlocked flag as it is.
				if (value)
				{
					_isJustUnlocked = false;
				}
				_isBought = value;
				CommitAndNotify();
			}
		}

		public float Energy
		{
			get { return _energy; }
			set
			{
				// Negative input is stored as 0, e.g. -5 becomes 0.
				_energy = Mathf.Clamp(value, 0, float.MaxValue);
				CommitAndNotify();
			}
		}

		[JsonIgnore]
		public int RecommendedLevel
		{
			get { return _recommendedLevel; }
			set { _recommendedLevel = value; }
		}

		[JsonIgnore]
		public bool IsRequired
		{
			get { return _isRequired; }
			set { _isRequired = value; }
		}
		#endregion
    }
}

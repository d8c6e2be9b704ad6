/*
 * Shop items for armor and assistants keep a type, level and lock and purchase flags. The Level,
 * IsLocked, IsJustUnlocked and IsBought setters call CommitAndNotify after changing their field.
 * Unlocking a locked item marks it just unlocked, and buying it clears that mark. RecommendedLevel
 * and IsRequired carry JsonIgnore, so Json.NET leaves them out.
 */
using System;
using CytaVan.Domain;
using Newtonsoft.Json;
using Mivezo.Configuration;
using Mivezo.Domain.Purchases;
using Mivezo.Main;
using Mivezo.UI;
using Mivezo.UI.Popups;
using UnityEngine;

namespace Mivezo.Domain.Shops
{
    public class ArmorItem : DomainObject
	{
		private ArmorType _type;
		private bool _isBackpack;
		private bool _isLocked;
		private int _level;
		private bool _isJustUnlocked;
		private bool _isBought;
		private bool _isOldBought;
		/// <summary>
		/// Starts at -1. Its property is not serialized, so a deserialized item gets -1 again.
		/// </summary>
		private int _recommendedLevel = -1;
		private bool _isRequired;

        public ArmorItem()
		{

		}

		/// <summary>
		/// With only a type given, the item is level 0, unlocked and bought.
		/// </summary>
		public ArmorItem(ArmorType type, int level = 0, bool isLocked = false, bool isBought = true) 
		{
			_type = type;
			_level = level;
			_isLocked = isLocked;
			_isBought = isBought;
		}

		public ArmorType Type { get { return _type; } set { _type = value; } }
		public bool IsBackpack { get { return _isBackpack; } set { _isBackpack = value; } }
		public int Level { get { return _level; } set { _level = value; CommitAndNotify(); } }
		/// <summary>
		/// Only a change from true to false sets the just-unlocked flag. CommitAndNotify runs even
		/// when the value does not change.
		/// </summary>
		public bool IsLocked { get { return _isLocked; }set { if (_isLocked == true && value == false) { _isJustUnlocked = true;} _isLocked = value;CommitAndNotify(); } }
		public bool IsJustUnlocked { get { return _isJustUnlocked; }set { _isJustUnlocked = value;CommitAndNotify(); } }
		/// <summary>
		/// Setting true clears the just-unlocked flag. Setting false leaves that flag as it is.
		/// </summary>
		public bool IsBought { get { return _isBought; } set { if (value == true) _isJustUnlocked = false; _isBought = value; CommitAndNotify(); } }
		/// <summary>
		/// Unlike the flags above, this setter does not call CommitAndNotify.
		/// </summary>
		public bool IsOldBought { get { return _isOldBought; } set { _isOldBought = value; } }
		[JsonIgnore]
		public int RecommendedLevel { get { return _recommendedLevel; } set { _recommendedLevel = value; } }
		[JsonIgnore]
		public bool IsRequired { get { return _isRequired; } set { _isRequired = value; } }
	}

	public class AssistantItem : DomainObject
	{
		private AllyType _type;
		private int _upgradeLevel;
		private bool _isBackpack;
		private bool _isLocked;
		private int _level;
		private bool _isJustUnlocked;
		private bool _isBought;
		private int _recommendedLevel = -1;
		private bool _isRequired;

		public AssistantItem()
		{

		}

		/// <summary>
		/// With ratifyNextLevel the level is brought within the levels the assistant's
		/// configuration gives it, as for a slug.
		/// </summary>
		public AssistantItem(AllyType type, int level, bool isLocked = false, bool isBought = true, bool ratifyNextLevel = false) 
		{
			_type = type;
			_level = level;
			_isLocked = isLocked;
			_isBought = isBought;
			// Clamping happens only when a config exists and lists at least one level. For
			// example, with 4 levels a requested 7 becomes 3 and -2 becomes 0. Otherwise the level
			// stays as given.
			if (ratifyNextLevel)
			{
				HumanoidConfig config = CytaVan.Core.MonoSingleton<GameConfiguration>.Instance.UnitConfigurationManager.GetAlliesConfig(type);
				if (config != null && config.levels.Count > 0)
				{
					_level = Mathf.Clamp(level, 0, config.levels.Count - 1);
				}
			}
		}

		public AllyType Type { get { return _type; } set { _type = value; } }
		/// <summary>
		/// This setter does not call CommitAndNotify.
		/// </summary>
		public int UpgradeLevel { get { return _upgradeLevel; } set { _upgradeLevel = value; } }
		public bool IsBackpack { get { return _isBackpack; } set { _isBackpack = value; } }
		public int Level { get { return _level; } set { _level = value; CommitAndNotify(); } }
		/// <summary>
		/// This follows the same unlock rule as ArmorItem.IsLocked.
		/// </summary>
		public bool IsLocked { get { return _isLocked; }set { if (_isLocked == true && value == false) { _isJustUnlocked = true;} _isLocked = value; CommitAndNotify(); } }
		public bool IsJustUnlocked { get { return _isJustUnlocked; }set { _isJustUnlocked = value; CommitAndNotify(); } }
		public bool IsBought { get { return _isBought; } set { if (value == true) _isJustUnlocked = false; _isBought = value;  CommitAndNotify();} }
		[JsonIgnore]
		public int RecommendedLevel { get { return _recommendedLevel; } set { _recommendedLevel = value; } }
		[JsonIgnore]
		public bool IsRequired { get { return _isRequired; } set { _isRequired = value; } }
	}
}

/*
 * Describes subscriptions sold by SKU, each with a duration in days, a state and an expiration
 * time. There are three concrete kinds: daily gold, multiplier and slug. The three base
 * constructors each fill a different set of fields, and the rest keep their defaults. State and
 * ExpirationTime are linked: switching to AVAILABLE resets expiration to MinValue, and otherwise
 * expiration only moves forward. The subclasses add their own text field, and the gold kind also
 * adds its own ToString.
 */
using System;
using UnityEngine;
using CytaVan.Core;
using CytaVan.Domain;
using Mivezo.Configuration;

namespace Mivezo.Domain.Shops
{
	/// <summary>
	/// Abstract, so only the subclasses below are created.
	/// </summary>
	public abstract class SubscriptionItem : DomainObject
	{
		#region Private variables
		protected int _durationDays;
		protected string _sku;
        protected string _type;
        protected string _bondType;
        protected string _desription;
		protected SubscriptionItemState _state;
		/// <summary>
		/// MinValue is the start, so any real time counts as later in the ExpirationTime setter.
		/// </summary>
		protected DateTime _expirationTime = DateTime.MinValue;
        protected bool _isBestSeller;
        protected bool _isSale;
        #endregion
        
        #region Public properties
        /// <summary>
        /// State is left at its enum default and expiration at MinValue.
        /// </summary>
        public SubscriptionItem(string sku, int days)
		{
			_sku = sku;
			_durationDays = days;
        }

        public SubscriptionItem(string type, string bondType, string description, string sku, int days)
        {
            _type = type;
            _bondType = bondType;
            _desription = description;
            _sku = sku;
            _durationDays = days;
        }

        /// <summary>
        /// State and expiration are assigned directly, so the setters' AVAILABLE reset and
        /// forward-only rule do not apply; duration stays 0.
        /// </summary>
        public SubscriptionItem(string title, string sku, SubscriptionItemState state, DateTime expirationTime, bool isSale = false, bool isBestSeller = false)
        {
            _sku = sku;
            _state = state;
            _expirationTime = expirationTime;
            _isSale = isSale;
            _isBestSeller = isBestSeller;
        }

        public int DurationDays
		{
			get { return _durationDays; }
			set { _durationDays = value; }
		}

		public string SKU
		{
			get { return _sku; }
        }

        public string Type
        {
            get { return _type; }
        }

        public string BondType
        {
            get { return _bondType; }
        }

        public string Description
        {
            get { return _desription; }
        }

        public SubscriptionItemState State
		{
			get { return _state; }
			set
			{
				// Assigning the current state returns early, with no reset and no CommitAndNotify.
				if (_state == value) return;

				_state = value;

				switch (value)
				{
					// Resetting to MinValue lets a later ExpirationTime set accept any real date
					// again.
					case SubscriptionItemState.AVAILABLE:
						_expirationTime = DateTime.MinValue;
                        break;
                    // UNAVAILABLE and ACTIVATE keep the current expiration.
                    case SubscriptionItemState.UNAVAILABLE:
						break;
					case SubscriptionItemState.ACTIVATE:
						break;
				}

				CommitAndNotify();
			}
		}

		public DateTime ExpirationTime
		{
			get { return _expirationTime; }
			set
			{
				// Only later times are stored. With expiration at 10:00, setting 09:00 is ignored
				// and 11:00 replaces it. This setter calls no CommitAndNotify.
				if (value.CompareTo(_expirationTime) > 0)
				{
					_expirationTime = value;
				}
			}
		}

        public bool IsBestSeller
        {
            get { return _isBestSeller; }
        }

        public bool IsSale
        {
            get { return _isSale; }
        }

        public override string ToString()
        {
            // The IsValid label prints the State value.
            return string.Format("[SubscriptionItem: DurationDays={0}, SKU={1}, IsValid={2}, ExpirationTime={3}]", DurationDays, SKU, State, ExpirationTime, IsBestSeller, IsSale);
        }
        #endregion
    }

    public class SubscriptionItemGold : SubscriptionItem
    {
        private string _goldDaily;
        /// <summary>
        /// The daily gold is turned into text once, e.g. 100 becomes "100".
        /// </summary>
        public SubscriptionItemGold(string type, string bondType, string description, int goldDaily, string sku, int days) : base(type, bondType, description, sku, days)
        {
            _goldDaily = string.Format("{0}", goldDaily);
        }

        public string GoldDaily
        {
            get { return _goldDaily; }
        }

        public override string ToString()
        {
            return string.Format("[SubscriptionItem: GoldDaily={0}, DurationDays={1}, SKU={2}, IsValid={3}, ExpirationTime={4}]", GoldDaily, DurationDays, SKU, State, ExpirationTime, IsBestSeller, IsSale);
        }
    }

    /// <summary>
    /// Adds nothing to the base and only forwards two of its constructors.
    /// </summary>
    public class SubscriptionItemMultiplier : SubscriptionItem
    {
        public SubscriptionItemMultiplier(string sku, int days) : base(sku, days)
        {
        }

        public SubscriptionItemMultiplier(string type, string bondType, string description, string sku, int days) : base(type, bondType, description, sku, days)
        {
        }
    }

    public class SubscriptionItemSlug : SubscriptionItem
    {
        private string _slugType;
        public SubscriptionItemSlug(string slugType, string sku, int days) : base(sku, days)
        {
            _slugType = slugType;
        }

        /// <summary>
        /// The only subclass using the state-and-expiration base constructor, so both values bypass
        /// the setters' rules.
        /// </summary>
        public SubscriptionItemSlug(string slugType, string title, string sku, SubscriptionItemState state, DateTime expirationTime, bool isSale = false, bool isBestSeller = false) : base(title, sku, state, expirationTime, isSale, isBestSeller)
        {
            _slugType = slugType;
        }

        public string SlugType
        {
            get { return _slugType; }
        }

    }
}

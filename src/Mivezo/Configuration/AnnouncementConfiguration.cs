/*
 * Describes in-game announcements as JSON-backed data: prices, four lists of item types, the view
 * conditions and the announcement record itself. AnnouncementConfiguration reads the announcement
 * list from a bundled Resources text asset with Newtonsoft.Json and answers lookups by blaster.
 * Each Clone gives the copy its own lists, so editing the copy does not change the loaded
 * configuration.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Mivezo.Configuration
{
	public class BasePriceConfig
	{
        /// <summary>
        /// Newtonsoft maps the JSON key "price" onto priceGold, while priceGems and productId are
        /// read under their own field names.
        /// </summary>
        [JsonProperty("price")]
        public float priceGold;
		public float priceGems;
        public string productId = string.Empty;

        /// <summary>
        /// A consumable's packs: a small one of 5 units and a large one of 10, at the unit price.
        /// </summary>
        [JsonIgnore]
        public float smallPackPrice
        {
            // Example: a priceGold of 2.5 gives 12.5 here and 25 for the large pack; JsonIgnore
            // keeps both out of serialized JSON, so they are always recomputed from priceGold.
            get { return priceGold * 5; }
        }

        [JsonIgnore]
        public float largePackPrice
        {
            get { return priceGold * 10; }
        }
    }

	public class AnnouncementPopupListContents : System.ICloneable
	{
		public List<ArmorType> Armors = new List<ArmorType>();
		public List<SlugType> Slugs = new List<SlugType>();
		public List<BlasterType> Blasters = new List<BlasterType>();
		public List<AllyType> Allies = new List<AllyType>();

		/// <summary>
		/// True only when all four lists are empty; Count totals the four lists, counting a
		/// repeated entry once per occurrence.
		/// </summary>
		public bool IsEmpty()
		{
			return this.Armors.Count == 0 && this.Slugs.Count == 0 && this.Blasters.Count == 0 && this.Allies.Count == 0;
		}

		public int Count()
		{
			return this.Armors.Count + this.Slugs.Count + this.Blasters.Count + this.Allies.Count;
		}

		public object Clone()
		{
			// MemberwiseClone alone would leave both objects pointing at the same lists, so each
			// list is replaced with a new List copy; adding to or removing from the clone's lists
			// leaves the original untouched.
			AnnouncementPopupListContents clone = (AnnouncementPopupListContents)this.MemberwiseClone();
			clone.Armors = new List<ArmorType>(this.Armors);
			clone.Blasters = new List<BlasterType>(this.Blasters);
			clone.Allies = new List<AllyType>(this.Allies);
			clone.Slugs = new List<SlugType>(this.Slugs);
			return clone;
		}
	}

	public class AnnouncementPopupViewConditions : System.ICloneable
	{
		public List<string> FilterLevels;

		// We are also going to filter what the user already own
		public AnnouncementPopupListContents FilterObtainedItems;

		public int MaxViewCount = default(int);
		public int ViewPriority = default(int);
		public bool ShowAnyway = false;
		public bool ShowBefore = false;

		/// <summary>
		/// Both collections start non-null and empty, so conditions built in code can be filled and
		/// cloned straight away.
		/// </summary>
		public AnnouncementPopupViewConditions()
        {
			FilterLevels = new List<string>();
			FilterObtainedItems = new AnnouncementPopupListContents();
		}

		public object Clone()
        {
			AnnouncementPopupViewConditions clone = (AnnouncementPopupViewConditions)this.MemberwiseClone();
			// Copies the nested item lists and the level list; the int and bool fields are already
			// copied by MemberwiseClone.
			clone.FilterObtainedItems = (AnnouncementPopupListContents)this.FilterObtainedItems.Clone();
			clone.FilterLevels = new List<string>(this.FilterLevels);
			return clone;
		}
	}

	public class AnnouncementContents : System.ICloneable
	{
		public string AnnouncementId = string.Empty;
		public AnnouncementType AnnouncementType = default(AnnouncementType);
		public List<AnnounceHeaderBadge> HeaderBadges = new List<AnnounceHeaderBadge>();
		public AnnouncementPopupListContents ListContents;
		public AnnouncementPopupViewConditions Conditions;

		public string TitleTextKey = string.Empty;
		public string ContentTextKey = string.Empty;
		public AnnounceHeaderCharacter HeaderCharacter = default(AnnounceHeaderCharacter);

		public float DiscountAmount = default(float);

		public string InAppPurchaseIdAndroid = string.Empty;
		public string InAppPurchaseIdIos = string.Empty;
		public string InAppPurchaseIdApple = string.Empty;

		public AnnouncementContents()
		{
			ListContents = new AnnouncementPopupListContents();
			Conditions = new AnnouncementPopupViewConditions();
		}
		
		public object Clone()
		{
			// ListContents and Conditions get their own copies, but HeaderBadges is not recopied,
			// so the clone and the original share that list.
			AnnouncementContents clone = (AnnouncementContents)this.MemberwiseClone();
			clone.ListContents = (AnnouncementPopupListContents)this.ListContents.Clone();
			clone.Conditions = (AnnouncementPopupViewConditions) this.Conditions.Clone();
			return clone;
		}
	}
	
	public class AnnouncementConfiguration
	{
		public List<AnnouncementContents> GameAnnouncements;

		public void Initialize()
		{
			// The path is relative to a Resources folder and has no extension; when no such
			// TextAsset exists, GameAnnouncements keeps its previous value, which is null if it
			// was never assigned.
			var serverAnnouncementConfigurationFile = Resources.Load("Configs/InAppAnnouncements/Announcements", typeof(TextAsset)) as TextAsset;
			if (serverAnnouncementConfigurationFile != null)
			{
				this.GameAnnouncements = JsonConvert.DeserializeObject<List<AnnouncementContents>>(serverAnnouncementConfigurationFile.text);
			}
		}


		/* This function retrieves all the announcements which have "blaster" in their ListContents. */
		public List<AnnouncementContents> GetAnnouncesContainingBlaster(BlasterType blaster)
		{
			List<AnnouncementContents> announcementList = new List<AnnouncementContents>();
			// Requires GameAnnouncements to be set; matches come back in configuration order in a
			// new list, which is empty when no announcement lists the blaster.
			foreach(AnnouncementContents announceContents in this.GameAnnouncements)
			{
				if (announceContents.ListContents.Blasters.Contains(blaster))
				{
					announcementList.Add(announceContents);
				}
			}

			return announcementList;
		}
	}
}

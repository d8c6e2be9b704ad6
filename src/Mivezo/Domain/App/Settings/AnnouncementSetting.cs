/*
 * Tracks which shop items and named announcements the player has already seen, and saves that
 * state as JSON in the app's persistent data folder. AnnouncementSetting keeps one
 * AnnouncementViewStatus for each unlocked armor, slug, blaster and ally type, plus a map keyed by
 * string whose entries are created on request. It registers itself as an observer on the shop
 * model and on each item that is still locked. When one of those items reports a change and is now
 * unlocked, it gets a ToView entry. Deserialize loads the saved file and then calls Initialize to
 * subscribe the loaded object again.
 */
namespace Mivezo.Domain.App.Settings
{
    using System.Collections.Generic;
    using CytaVan.Core;
    using CytaVan.Domain;
    using CytaVan.Domain.Observer;
    using CytaVan.Utils;
    using Newtonsoft.Json;
    using UnityEngine;
    using Mivezo.App;
    using Mivezo.Configuration;
    using Mivezo.Domain.Shops;

    /// <summary>
    /// View state of one announcement: its current status and the levels in which it was finished
    /// or ignored.
    /// </summary>
    [System.Serializable]
    public class AnnouncementViewStatus
    {
        public AnnounceStatus CurrentStatus;

        /// <summary>
        /// Serialized list of level names with no duplicates, filled by UpdateStatus.
        /// </summary>
        public List<string> LevelViews = new List<string>();

        /// <summary>
        /// Not written to JSON, so it is empty again after every load and only covers the current
        /// session.
        /// </summary>
        [JsonIgnore]
        public string ViewedSessionLevelName = string.Empty;

        public AnnouncementViewStatus(AnnounceStatus status)
        {
            this.CurrentStatus = status;
        }

        /// <summary>
        /// Only Done and Ignored record the level, and any status replaces CurrentStatus. For
        /// example, (Done, "L1") followed by (Ignored, "L1") leaves LevelViews as ["L1"] and
        /// ViewedSessionLevelName as "L1L1".
        /// </summary>
        public void UpdateStatus(AnnounceStatus newStatus, string levelName = "")
        {
            switch (newStatus)
            {
            case AnnounceStatus.Done:
            case AnnounceStatus.Ignored:
                if (!this.LevelViews.Contains(levelName))
                {
                    this.LevelViews.Add(levelName);
                }

                // Concatenated on every call, even when the level is already in LevelViews.
                this.ViewedSessionLevelName += levelName;
                break;
            }
            
            this.CurrentStatus = newStatus;
        }
    }

    /// <summary>
    /// Saved announcement state, kept current by observing shop items until they unlock.
    /// </summary>
    public class AnnouncementSetting : DomainObject, IObserver
    {
        public Dictionary<ArmorType, AnnouncementViewStatus> ArmorsToUnlock = new Dictionary<ArmorType, AnnouncementViewStatus>();

        public Dictionary<SlugType, AnnouncementViewStatus> SlugsToUnlock = new Dictionary<SlugType, AnnouncementViewStatus>();

        public Dictionary<BlasterType, AnnouncementViewStatus> BlastersToUnlock = new Dictionary<BlasterType, AnnouncementViewStatus>();

        public Dictionary<AllyType, AnnouncementViewStatus> AlliesToUnlock = new Dictionary<AllyType, AnnouncementViewStatus>();

        public Dictionary<string, AnnouncementViewStatus> Announces = new Dictionary<string, AnnouncementViewStatus>();

        public AnnouncementSetting()
        {
            // If the app model is not ready yet, the maps stay empty and Initialize is not called,
            // so nothing is observed.
            if (MonoSingleton<AppController>.Instance.Model == null)
            {
                return;
            }

            var model = MonoSingleton<AppController>.Instance.Model.ShopModel;

            // Items that are already unlocked when the object is first built are marked Done, so
            // they are never announced.
            foreach (var armor in model.Armors)
            {
                if (!armor.IsLocked)
                {
                    this.ArmorsToUnlock.Add(armor.Type, new AnnouncementViewStatus(AnnounceStatus.Done));
                }
            }

            foreach (var slug in model.AttackSlugs)
            {
                if (!slug.IsLocked)
                {
                    this.SlugsToUnlock.Add(slug.Type, new AnnouncementViewStatus(AnnounceStatus.Done));
                }
            }

            // Attack, defence and special slugs share one map keyed by SlugType. Because Add
            // throws on a duplicate key, an unlocked slug type may appear in only one of the three
            // lists.
            foreach (var slug in model.DefenceSlugs)
            {
                if (!slug.IsLocked)
                {
                    this.SlugsToUnlock.Add(slug.Type, new AnnouncementViewStatus(AnnounceStatus.Done));
                }
            }

            foreach (var slug in model.SpecialSlugs)
            {
                if (!slug.IsLocked)
                {
                    this.SlugsToUnlock.Add(slug.Type, new AnnouncementViewStatus(AnnounceStatus.Done));
                }
            }

            foreach (var blaster in model.Blasters)
            {
                if (!blaster.IsLocked)
                {
                    this.BlastersToUnlock.Add(blaster.Type, new AnnouncementViewStatus(AnnounceStatus.Done));
                }
            }

            foreach (var ally in model.Assistants)
            {
                if (!ally.IsLocked)
                {
                    this.AlliesToUnlock.Add(ally.Type, new AnnouncementViewStatus(AnnounceStatus.Done));
                }
            }

            this.Initialize();
        }

        /// <summary>
        /// An unknown id gets a ToView entry, so it counts as unseen. The new entry is kept only in
        /// memory until Serialize runs.
        /// </summary>
        public AnnouncementViewStatus GetAnnounce(string id)
        {
            if (!this.Announces.ContainsKey(id))
            {
                this.Announces.Add(id, new AnnouncementViewStatus(AnnounceStatus.ToView));
            }

            return this.Announces[id];
        }

        /// <summary>
        /// Called by any observed item or by the shop model. An item that is unlocked and has no
        /// entry yet gets ToView. The observer is removed from the item whether or not it unlocked,
        /// so an item that is still locked is not watched again until Initialize runs.
        /// </summary>
        public void OnObjectChanged(object observable)
        {
            if (observable is ArmorItem)
            {
                var item = observable as ArmorItem;
                if (!item.IsLocked && !this.ArmorsToUnlock.ContainsKey(item.Type))
                {
                    this.ArmorsToUnlock.Add(item.Type, new AnnouncementViewStatus(AnnounceStatus.ToView));
                }

                item.RemoveObserver(this);
            }

            if (observable is BlasterItem)
            {
                var item = observable as BlasterItem;
                if (!item.IsLocked && !this.BlastersToUnlock.ContainsKey(item.Type))
                {
                    this.BlastersToUnlock.Add(item.Type, new AnnouncementViewStatus(AnnounceStatus.ToView));
                }

                item.RemoveObserver(this);
            }

            if (observable is SlugItem)
            {
                var item = observable as SlugItem;
                if (!item.IsLocked && !this.SlugsToUnlock.ContainsKey(item.Type))
                {
                    this.SlugsToUnlock.Add(item.Type, new AnnouncementViewStatus(AnnounceStatus.ToView));
                }

                item.RemoveObserver(this);
            }

            if (observable is AssistantItem)
            {
                var item = observable as AssistantItem;
                if (!item.IsLocked && !this.AlliesToUnlock.ContainsKey(item.Type))
                {
                    this.AlliesToUnlock.Add(item.Type, new AnnouncementViewStatus(AnnounceStatus.ToView));
                }

                item.RemoveObserver(this);
            }

            // Runs after every notification, including ones that matched no item type or added
            // nothing.
            this.CommitAndNotify();
        }

        /// <summary>
        /// Requires a non-null app model. Only locked items are subscribed, because only their
        /// unlocking can add a new entry.
        /// </summary>
        public void Initialize()
        {
            var model = MonoSingleton<AppController>.Instance.Model.ShopModel;

            model.AddObserver(this);

            foreach (var armor in model.Armors)
            {
                if (armor.IsLocked)
                {
                    armor.AddObserver(this);
                }
            }

            foreach (var slug in model.AttackSlugs)
            {
                if (slug.IsLocked)
                {
                    slug.AddObserver(this);
                }
            }

            foreach (var slug in model.DefenceSlugs)
            {
                if (slug.IsLocked)
                {
                    slug.AddObserver(this);
                }
            }

            foreach (var slug in model.SpecialSlugs)
            {
                if (slug.IsLocked)
                {
                    slug.AddObserver(this);
                }
            }

            foreach (var blaster in model.Blasters)
            {
                if (blaster.IsLocked)
                {
                    blaster.AddObserver(this);
                }
            }

            foreach (var ally in model.Assistants)
            {
                if (ally.IsLocked)
                {
                    ally.AddObserver(this);
                }
            }
        }

        /// <summary>
        /// Writes the public maps to Announcement.cfg under the persistent data path.
        /// ViewedSessionLevelName is left out by its JsonIgnore attribute.
        /// </summary>
        public static void Serialize(AnnouncementSetting announcementSettings)
        {
            var setData = JsonConvert.SerializeObject(announcementSettings);

            IOSystem.SaveStrings(Application.persistentDataPath, "Announcement.cfg", setData, false, true);
        }

        public static AnnouncementSetting Deserialize()
        {
            AnnouncementSetting settings = null;

            // With no saved file, the constructor builds the state from the shop instead, marking
            // every unlocked item Done.
            if (IOSystem.IsFileExist(Application.persistentDataPath, "Announcement.cfg"))
            {
                var data = IOSystem.ReadStrings(Application.persistentDataPath, "Announcement.cfg");
                settings = JsonConvert.DeserializeObject<AnnouncementSetting>(data);

                // Subscribes the loaded object to the shop model and to the items that are still
                // locked.
                settings.Initialize();
            }
            else
            {
                settings = new AnnouncementSetting();
            }

            return settings;
        }
    }
}

/*
 * Builds a priority-ordered queue of announcement popups when the controller is created, then
 * shows them one after another through the view. OnCreate reads the stored announcement settings
 * and the configured announcements, and checks whether the current scene is the map. It then runs
 * ProcessAnnouncements, which filters every configured announcement by scene, level, item
 * ownership, subscription state and view history before adding it to the queue under its
 * ViewPriority. ShowAnnouncements displays the entry at the cursor formed by the priority and
 * announce indices; the close callback records the reply, advances the cursor and shows the next
 * entry. SetBadgeOfferBlaster separately drives a special-offer badge for one blaster.
 */
namespace Mivezo.UI.Announcements
{
	using CytaVan.Core;
	using CytaVan.UI;
	using Mivezo.App;
	using Mivezo.Configuration;
	using Mivezo.Domain.App.Settings;
	using Mivezo.Domain.Shops;
	using Mivezo.InAppPurchases;
	using Mivezo.Scene;
	using Mivezo.UI.Popup;
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// The controller for in-app announcements.
	/// </summary>
	public class InAppAnnouncementsController : UIController<InAppAnnouncementsView>
	{
		/// <summary>
		/// The announcements settings
		/// </summary>
		private AnnouncementSetting _settings;

		/// <summary>
		/// The announcements configurations
		/// </summary>
		private AnnouncementConfiguration _configs;

		/// <summary>
		/// The announcements queue structure
		/// </summary>
		private List<List<AnnouncementContents>> _announcementQueue;

		/// <summary>
		/// The level name of the mission before or after
		/// </summary>
		private string _currentLevelName = string.Empty;

		/// <summary>
		/// The index of the current priority
		/// </summary>
		private int _currentPriorityIndex;

		/// <summary>
		/// The index of the current announce
		/// </summary>
		private int _currentAnnounceIndex;

		/// <summary>
		/// True if announcement can appers on map view or not
		/// </summary>
		private bool _isMap = false;

		/// <summary>
		/// Called when [create].
		/// </summary>
		protected override void OnCreate()
		{
			this._settings = AppController.Instance.Model.AnnouncementSetting;
			this._configs = GameConfiguration.Instance.AnnouncementConfiguration;
			this._announcementQueue = new List<List<AnnouncementContents>>();

			// The map is detected by exact runtime type, so a subclass of MapSceneController
			// counts as not the map.
			var currentScene = UnityEngine.Object.FindObjectOfType<MivezoSceneController>();
			this._isMap = currentScene.GetType() == typeof(MapSceneController);
			// Both branches pass the detected map flag as the isMap argument, so the level-name
			// source and the ShowBefore filter both follow the current scene.
			if (this._isMap)
			{
				this.ProcessAnnouncements();
			}
			else
			{
				this.ProcessAnnouncements(false);
			}

			// isFirst lets the very first queued entry show even when its ShowAnyway is false;
			// later entries need ShowAnyway to follow on after a close.
			this.ShowAnnouncements(true);
		}

		/// <summary>
		/// Checks for allies to unlock
		/// </summary>
		private void ProcessUnlockAlliesPopup()
		{
			AnnouncementContents announce = new AnnouncementContents();
			announce.Conditions.ViewPriority = 1;
			announce.Conditions.ShowAnyway = false;
			announce.AnnouncementType = AnnouncementType.UnlockAssistant;

			// The loop stops at the first ally whose status is ToView, so this priority-1 entry
			// holds at most one ally and other pending allies wait for a later pass.
			foreach (var unlockAllies in this._settings.AlliesToUnlock)
			{
				if (unlockAllies.Value.CurrentStatus == AnnounceStatus.ToView)
				{
					announce.ListContents.Allies.Add(unlockAllies.Key);
					break;
				}
			}

			if (!announce.ListContents.IsEmpty())
			{
				this.AddAnnounceToQueue(announce);
			}
		}

		/// <summary>
		/// Checks for items to unlock
		/// </summary>
		private void ProcessUnlockItemsPopup()
		{
			AnnouncementContents announce = new AnnouncementContents();
			announce.Conditions.ViewPriority = 1;
			announce.Conditions.ShowAnyway = false;
			announce.AnnouncementType = AnnouncementType.Unlock;

			// Unlike the ally variant, every pending armor, slug and blaster is gathered into this
			// one priority-1 entry.
			foreach (var unlockArmors in this._settings.ArmorsToUnlock)
			{
				if (unlockArmors.Value.CurrentStatus == AnnounceStatus.ToView)
				{
					announce.ListContents.Armors.Add(unlockArmors.Key);
				}
			}

			foreach (var unlockSlugs in this._settings.SlugsToUnlock)
			{
				if (unlockSlugs.Value.CurrentStatus == AnnounceStatus.ToView)
				{
					announce.ListContents.Slugs.Add(unlockSlugs.Key);
				}
			}

			foreach (var unlockBlasters in this._settings.BlastersToUnlock)
			{
				if (unlockBlasters.Value.CurrentStatus == AnnounceStatus.ToView)
				{
					announce.ListContents.Blasters.Add(unlockBlasters.Key);
				}
			}

			if (!announce.ListContents.IsEmpty())
			{
				announce.TitleTextKey = "unlock_popup1_title";
				// A Count above 1 picks unlock_popup1_desc; exactly one item picks
				// unlock_popup3_desc.
				if (announce.ListContents.Count() > 1)
				{
					announce.ContentTextKey = "unlock_popup1_desc";
				}
				else
				{
					announce.ContentTextKey = "unlock_popup3_desc";
				}

				this.AddAnnounceToQueue(announce);
			}
		}

		/// <summary>
		/// Check the status for each announcement and put it in the queue for showing
		/// </summary>
		private void ProcessAnnouncements(bool isMap = true)
		{
			ShopModel shop = AppController.Instance.Model.ShopModel;
			// On the map the level name comes from the lastPassedLevel preference; in a mission it
			// is the scene name of the current mission's level item. This name feeds the level
			// filter, the view-history checks and the status updates recorded on close.
			this._currentLevelName = isMap == true ?
				PlayerPrefs.GetString("lastPassedLevel")
				: AppController.Instance.Model.GetLevelItem(AppController.Instance.Model.MissionSetting.Mission).Scene.Name;
			int iscutMegaShopScene = PlayerPrefs.GetInt("Tutor_CutMegaShopScene");

			// When the Tutor_CutMegaShopScene preference is 0, which is also what GetInt returns
			// when the key is unset, and the scene is not the map, nothing is queued at all.
			if (iscutMegaShopScene == 0 && this._isMap == false)
			{
				return;
			}
			foreach (AnnouncementContents announce in this._configs.GameAnnouncements)
			{
				// Low-balance notices pass only when gold is at most 100 and no gold subscription
				// is active; reward-multiplier notices pass only when the multiplier is not 2.
				if (announce.AnnouncementType == AnnouncementType.LowBalance
					&& !this.CheckGoldSubscriptionConditions())
				{
					continue;
				}

				if (announce.AnnouncementType == AnnouncementType.RewardMultiplier
					&& !this.CheckRewardMultiplierSubcriptionConditions())
				{
					continue;
				}

				// Check if can be displayed on map or scene for current announce
				if (announce.Conditions.ShowBefore == isMap)
				{
					// For example, on the map isMap is true, so an entry with ShowBefore true is
					// dropped and one with ShowBefore false goes on to the next checks.
					continue;
				}

				// Filter by levels
				if (announce.Conditions.FilterLevels.Count > 0 && !announce.Conditions.FilterLevels.Contains(this._currentLevelName))
				{
					// An empty FilterLevels list means every level qualifies.
					continue;
				}

				// Filter items unlocked
				if (announce.AnnouncementType != AnnouncementType.Unlock && announce.AnnouncementType != AnnouncementType.UnlockAssistant)
				{
					// For regular entries the flag turns true as soon as any listed item is bought
					// or locked, or any listed ally is already available, and the entry is then
					// skipped. Each break leaves only the current item loop, and the flag stays
					// set. An entry with no listed items passes this check.
					bool allAvailable = false;
					foreach (ArmorType type in announce.ListContents.Armors)
					{
						ArmorItem item = shop.GetArmor(type);
						if (item.IsBought || item.IsLocked)
						{
							allAvailable = true;
							break;
						}
					}

					foreach (BlasterType type in announce.ListContents.Blasters)
					{
						BlasterItem item = shop.GetBlaster(type);
						if (item.IsBought || item.IsLocked)
						{
							allAvailable = true;
							break;
						}
					}

					foreach (SlugType type in announce.ListContents.Slugs)
					{
						SlugItem item = shop.GetSlug(type);
						if (item.IsBought || item.IsLocked)
						{
							allAvailable = true;
							break;
						}
					}

					foreach (AllyType type in announce.ListContents.Allies)
					{
						if (shop.GetAvailableAssistants().Find(assistant => assistant.Type == type) != null)
						{
							allAvailable = true;
							break;
						}
					}

					if (allAvailable == true)
					{
						continue;
					}
				}
				else
				{
					// For unlock entries the test is reversed: the entry is skipped only when
					// every listed item is bought and every listed ally is available. With all
					// lists empty the flag stays true, so an empty unlock entry is skipped.
					bool allAcquired = true;
					foreach (ArmorType type in announce.ListContents.Armors)
					{
						if (shop.GetArmor(type).IsBought == false)
						{
							allAcquired = false;
							break;
						}
					}

					foreach (BlasterType type in announce.ListContents.Blasters)
					{
						if (shop.GetBlaster(type).IsBought == false)
						{
							allAcquired = false;
							break;
						}
					}

					foreach (SlugType type in announce.ListContents.Slugs)
					{
						if (shop.GetSlug(type).IsBought == false)
						{
							allAcquired = false;
							break;
						}
					}

					foreach (AllyType type in announce.ListContents.Allies)
					{
						if (shop.GetAvailableAssistants().Find(assistant => assistant.Type == type) == null)
						{
							allAcquired = false;
							break;
						}
					}

					if (allAcquired == true)
					{
						continue;
					}
				}

				if(!announce.Conditions.FilterObtainedItems.IsEmpty())
				{
					// FilterObtainedItems works as a prerequisite: the entry is kept only when all
					// of its items are bought and all of its allies are available.
					bool allAcquired = true;
					foreach (ArmorType type in announce.Conditions.FilterObtainedItems.Armors)
					{
						if (shop.GetArmor(type).IsBought == false)
						{
							allAcquired = false;
							break;
						}
					}

					foreach (BlasterType type in announce.Conditions.FilterObtainedItems.Blasters)
					{
						if (shop.GetBlaster(type).IsBought == false)
						{
							allAcquired = false;
							break;
						}
					}

					foreach (SlugType type in announce.Conditions.FilterObtainedItems.Slugs)
					{
						if (shop.GetSlug(type).IsBought == false)
						{
							allAcquired = false;
							break;
						}
					}

					foreach (AllyType type in announce.Conditions.FilterObtainedItems.Allies)
					{
						if (shop.GetAvailableAssistants().Find(assistant => assistant.Type == type) == null)
						{
							allAcquired = false;
							break;
						}
					}

					if (allAcquired == false)
					{
						continue;
					}
				}

				// Entries without ShowAnyway are dropped once anything is queued, so at most one
				// such entry gets in per pass, and only if nothing was queued before it.
				if (announce.Conditions.ShowAnyway == false && this.GetAnnounceQueueTotalCount() > 0)
				{
					continue;
				}

				AnnouncementViewStatus announceStatus = this._settings.GetAnnounce(announce.AnnouncementId);
				// Done entries never come back; Ignored entries get another chance and are handled
				// like ToView.
				switch (announceStatus.CurrentStatus)
				{
					case AnnounceStatus.Done:
						continue;
					case AnnounceStatus.Ignored:
					case AnnounceStatus.ToView:
						break;
				}

				// A MaxViewCount of 0 means no limit. For example, with a limit of 3 and three
				// recorded level views the entry is skipped.
				if (announce.Conditions.MaxViewCount != 0 && announceStatus.LevelViews.Count >= announce.Conditions.MaxViewCount)
				{
					continue;
				}

				// Skips an entry already seen on this level, both in its level history and in
				// ViewedSessionLevelName.
				if (announceStatus.LevelViews.Contains(this._currentLevelName) && announceStatus.ViewedSessionLevelName.Contains(this._currentLevelName))
				{
					continue;
				}

				announceStatus.CurrentStatus = AnnounceStatus.ToView;
				if (announce.AnnouncementType == AnnouncementType.Unlock)
				{
					// Exclude boughted items
					this.AddAnnounceToQueue(this.ExcludeBoughtedItemsFromUnlockAnnounce(announce, shop));
				}
				else
				{
					this.AddAnnounceToQueue(announce);
				}
			}
		}

		/// <summary>
		/// Excludes the bought items from unlock announce
		/// </summary>
		/// <param name="contents">The contents for boughted items excluding.</param>
		/// <param name="shop">The shop.</param>
		/// <returns>The new announce</returns>
		private AnnouncementContents ExcludeBoughtedItemsFromUnlockAnnounce(AnnouncementContents contents, ShopModel shop)
		{
			// Works on the object returned by Clone and removes the bought armors, slugs and
			// blasters from it; allies are not filtered. Each list is walked backward so that
			// RemoveAt does not shift items that are still to be checked.
			contents = (AnnouncementContents)contents.Clone();

			for (int i = contents.ListContents.Armors.Count - 1; i >= 0; --i)
			{
				if (shop.GetArmor(contents.ListContents.Armors[i]).IsBought)
				{
					contents.ListContents.Armors.RemoveAt(i);
				}
			}

			for (int i = contents.ListContents.Slugs.Count - 1; i >= 0; --i)
			{
				if (shop.GetSlug(contents.ListContents.Slugs[i]).IsBought)
				{
					contents.ListContents.Slugs.RemoveAt(i);
				}
			}

			for (int i = contents.ListContents.Blasters.Count - 1; i >= 0; --i)
			{
				if (shop.GetBlaster(contents.ListContents.Blasters[i]).IsBought)
				{
					contents.ListContents.Blasters.RemoveAt(i);
				}
			}

			return contents;
		}

		/// <summary>
		/// Checks conditions for notice that player has low balance
		/// </summary>
		/// <returns>True - conditions is true, false - conditions is false</returns>
		private bool CheckGoldSubscriptionConditions()
		{
			// Balance counts as low at 100 gold or less; for example, 100 goes on to the
			// subscription check, while 101 returns false at once.
			bool playerHaveLowBalance = (AppController.Instance.Model.Wallet.Gold <= 100);
			if(!playerHaveLowBalance) return false;

			// Any gold subscription controller with an active subscription suppresses the notice.
			foreach (var item in DonDestroyMonoSingleton<SubscriptionManager>.Instance.SubscriptionControllers.Values)
			{
				if (item is SubscriptionControllerGold)
				{
					SubscriptionControllerGold goldSub = item as SubscriptionControllerGold;
					if (goldSub.ActiveSubContext != null && goldSub.ActiveSubContext.IsSubscriptionActive())
					{
						return false;
					}
				}
			}
			
			return true;
		}

		/// <summary>
		/// Checks conditions for notice about the reward multiplier
		/// </summary>
		/// <returns>True - conditions is true, false - conditions is false</returns>
		private bool CheckRewardMultiplierSubcriptionConditions()
		{
			// True whenever the available multiplier is anything other than 2.
			return AppController.Instance.Model.ShopModel.AvailableMultiplier != 2;
		}

		/// <summary>
		/// Checks for announcements that have not been showed, but needed to
		/// </summary>
		private void ProcessNotViewedAnnouncements()
		{
			// Queues again every announcement whose stored status is still ToView, looking up its
			// configuration by id; Find yields null when no configured entry has that id.
			var announces = this._settings.Announces.GetEnumerator();
			while (announces.MoveNext())
			{
				KeyValuePair<string, AnnouncementViewStatus> announceStatus = announces.Current;

				if (announceStatus.Value.CurrentStatus == AnnounceStatus.ToView)
				{
					this.AddAnnounceToQueue(this._configs.GameAnnouncements.Find(announce => announce.AnnouncementId == announceStatus.Key));
				}
			}
		}

		/// <summary>
		/// Adds the announcement to the queue.
		/// </summary>
		/// <param name="announce">The announce.</param>
		private void AddAnnounceToQueue(AnnouncementContents announce)
		{
			// Grows the outer list until index ViewPriority exists. For example, an empty queue
			// and priority 2 add three empty buckets, indexes 0 to 2. Entries within a bucket keep
			// their insertion order.
			for (int i = this._announcementQueue.Count; i < announce.Conditions.ViewPriority + 1; ++i)
			{
				this._announcementQueue.Add(new List<AnnouncementContents>());
			}

			this._announcementQueue[announce.Conditions.ViewPriority].Add(announce);
		}

		/// <summary>
		/// Gets the announce queue total count.
		/// </summary>
		/// <returns>Total count of announces in queue</returns>
		private int GetAnnounceQueueTotalCount()
		{
			// Counts entries across all priority buckets; ProcessAnnouncements uses this total to
			// decide whether an entry without ShowAnyway may still be added.
			int count = 0;
			foreach (var queue in this._announcementQueue)
			{
				foreach (var announce in queue)
				{
					count++;
				}
			}

			return count;
		}

		/// <summary>
		/// Gets the announce from queue.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns>Announcement contents</returns>
		private AnnouncementContents GetAnnounceFromQueue(AnnouncementType type)
		{
			AnnouncementContents announce = null;

			// Scans the buckets from priority index 0 upward and returns the first entry of the
			// given type, or null when none matches.
			foreach (var queue in this._announcementQueue)
			{
				foreach (var cAnnounce in queue)
				{
					if (cAnnounce.AnnouncementType == type)
					{
						announce = cAnnounce;
						break;
					}
				}

				if (announce != null)
				{
					break;
				}
			}

			return announce;
		}

		/// <summary>
		/// Removes the announce from queue.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>True - announce found and removed, else false</returns>
		private bool RemoveAnnounceFromQueue(string id)
		{
			foreach (var queue in this._announcementQueue)
			{
				// Removes only the last matching entry in the first bucket that has one, then
				// stops.
				for (int i = queue.Count - 1; i >= 0; --i)
				{
					if (queue[i].AnnouncementId == id)
					{
						queue.RemoveAt(i);
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Checks if player has low balance to show notice
		/// </summary>
		/// <returns>True - player has low balance, else false</returns>
		private bool IsPlayerLowBalance()
		{
			return true;
		}

		/// <summary>
		/// Sets the offer badge to announcement
		/// </summary>
		/// <param name="announce">The announce</param>
		private void SetBadgeAnnouncement(AnnouncementContents announce)
		{
			// OnBadgeOfferClosed becomes the close callback; announce may be null when no offer
			// applies.
			this.View.SetBadgeOffer(announce, this.OnBadgeOfferClosed);
		}

		/// <summary>
		/// Shows the announcements.
		/// </summary>
		/// <param name="isFirst">If set to <c>true</c> [is first].</param>
		private void ShowAnnouncements(bool isFirst = false)
		{
			// Reaching one past the last bucket ends the sequence.
			if (this._announcementQueue.Count == this._currentPriorityIndex)
			{
				return;
			}

			// When the current bucket is used up, the cursor moves to the start of the next bucket
			// and retries, which also skips empty buckets. For example, queue [[],[A]] starts at
			// 0,0, finds bucket 0 used up, moves to 1,0 and shows A.
			if (this._announcementQueue[this._currentPriorityIndex].Count == this._currentAnnounceIndex)
			{
				this._currentPriorityIndex++;
				this._currentAnnounceIndex = 0;
				this.ShowAnnouncements(isFirst);
				return;
			}

			// After the first entry, an entry without ShowAnyway stops the chain and leaves the
			// cursor on it.
			if (!isFirst && !this._announcementQueue[this._currentPriorityIndex][this._currentAnnounceIndex].Conditions.ShowAnyway)
			{
				return;
			}

			// OnAnnouncementClosed runs when this popup closes and moves the cursor on.
			this.View.CreateAnnounce(this._announcementQueue[this._currentPriorityIndex][this._currentAnnounceIndex], this.OnAnnouncementClosed);
		}

		/// <summary>
		/// Completes the unlock showing.
		/// </summary>
		/// <param name="reply">The reply.</param>
		private void CompleteUnlockShowing(AnnounceStatus reply)
		{
			// Applies the reply and the current level name to the unlock status of each listed
			// item, then commits the settings once.
			AnnouncementPopupListContents list = this._announcementQueue[this._currentPriorityIndex][this._currentAnnounceIndex].ListContents;

			foreach (ArmorType type in list.Armors)
			{
				this._settings.ArmorsToUnlock[type].UpdateStatus(reply, this._currentLevelName);
			}

			foreach (BlasterType type in list.Blasters)
			{
				this._settings.BlastersToUnlock[type].UpdateStatus(reply, this._currentLevelName);
			}

			foreach (SlugType type in list.Slugs)
			{
				this._settings.SlugsToUnlock[type].UpdateStatus(reply, this._currentLevelName);
			}

			foreach (AllyType type in list.Allies)
			{
				this._settings.AlliesToUnlock[type].UpdateStatus(reply, this._currentLevelName);
			}

			this._settings.CommitAndNotify();
		}

		/// <summary>
		/// Completes the announce showing.
		/// </summary>
		/// <param name="reply">The reply.</param>
		private void CompleteAnnounceShowing(AnnounceStatus reply)
		{
			// Reads the entry at the cursor, so it has to run before the cursor advances.
			this._settings.GetAnnounce(this._announcementQueue[this._currentPriorityIndex][this._currentAnnounceIndex].AnnouncementId).UpdateStatus(reply, this._currentLevelName);
			this._settings.CommitAndNotify();
		}

		/// <summary>
		/// Sets blasters offer badge
		/// </summary>
		/// <param name="blaster">The blaster</param>
		public void SetBadgeOfferBlaster(BlasterItem blaster)
		{
			AnnouncementContents announce = null;
			// Only an unlocked blaster that is not yet bought can get an offer; in any other case
			// announce stays null and is passed on as null.
			if (blaster != null && blaster.IsLocked == false && blaster.IsBought == false)
			{
				ShopModel shop = AppController.Instance.Model.ShopModel;
				List<AnnouncementContents> list = this._configs.GetAnnouncesContainingBlaster(blaster.Type);
				foreach (AnnouncementContents test in list)
				{
					if (test.AnnouncementType == AnnouncementType.SpecialOffer)
					{
						// A special offer qualifies only when none of its blasters is locked or
						// bought; the first offer that qualifies is used.
						bool available = true;
						foreach (BlasterType type in test.ListContents.Blasters)
						{
							BlasterItem item = shop.GetBlaster(type);
							if (item.IsLocked || item.IsBought)
							{
								available = false;
								break;
							}
						}

						if (available == true)
						{
							announce = test;
							break;
						}
					}
				}
			}

			this.SetBadgeAnnouncement(announce);
		}

		/// <summary>
		/// Called when [announcement closed].
		/// </summary>
		/// <param name="reply">The reply.</param>
		private void OnAnnouncementClosed(AnnounceStatus reply = AnnounceStatus.Done)
		{
			// Only offer and unlock types record the reply; other types just advance. The reply is
			// recorded before the index increments because CompleteAnnounceShowing reads the entry
			// at the current cursor.
			this.View.SetBGShadow(false);
			switch (this._announcementQueue[this._currentPriorityIndex][this._currentAnnounceIndex].AnnouncementType)
			{
				case AnnouncementType.LimitedOffer:
				case AnnouncementType.SpecialOffer:
				case AnnouncementType.VipOffer:
				case AnnouncementType.Unlock:
				case AnnouncementType.UnlockAssistant:
					this.CompleteAnnounceShowing(reply);
					break;
				default:
					break;
			}

			this._currentAnnounceIndex++;
			this.ShowAnnouncements();
		}

		/// <summary>
		/// Called when [badge offer closed].
		/// </summary>
		/// <param name="reply">The reply.</param>
		private void OnBadgeOfferClosed(AnnounceStatus reply = AnnounceStatus.Done)
		{
			switch (reply)
			{
				// Done clears both the shadow and the badge; any other reply hides only the badge
				// offer.
				case AnnounceStatus.Done:
					this.View.SetBGShadow(false);
					this.View.SetBadge(false);
					break;
				default:
					this.View.HideBadgeOffer();
					break;
			}
		}
	}
}

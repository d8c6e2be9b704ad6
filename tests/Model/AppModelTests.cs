/*
 * Launches the app model on temporary data folders through ModelHost and checks what a new player
 * starts with, that changes made in one launch are back after Relaunch, and that the health
 * restore record, heal prices and announcement states round-trip. Relaunch quits the engine, which
 * saves, then loads again from the same folder. Each test takes its own folder from NewDataFolder,
 * so one test's save never reaches another.
 */
using System;
using CytaVan.Core;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Game.HealthRestoration;
using Mivezo.Domain.Game.UI;
using Mivezo.Domain.Shops;
using Xunit;

namespace Tests.Model
{
    [Collection("Engine")]
    public class AppModelTests
    {
        [Fact]
        public void NewPlayerStartsWithWhatTheDataGives()
        {
            // The folder does not exist yet, so every value below comes from the game's data, not
            // from a save.
            AppModel model = ModelHost.Launch(ModelHost.NewDataFolder());

            Assert.Equal(500, model.Wallet.Gold);
            Assert.Equal(3, model.Wallet.Ticket);
            SlugItem infurnus = model.ShopModel.GetSlug(SlugType.Infurnus);
            Assert.True(infurnus.IsBought);
            Assert.False(infurnus.IsLocked);
            Assert.True(model.ShopModel.GetSlug(SlugType.Arachnet).IsLocked);
            // The attack slot holds the shop's own item instance, not an equal copy.
            Assert.Same(infurnus, model.MissionSetting.AttackSlug);
            Assert.Equal(SlugType.None, model.MissionSetting.DefenceSlug.Type);
            Assert.Equal(LevelStatus.Unlocked, model.GetLevelItemByLevelName("0.1").Status);
            Assert.Equal(LevelStatus.Locked, model.GetLevelItemByLevelName("1.1").Status);
            // The starting slug's unlock announcement is already marked done, so it is not
            // announced to a new player.
            Assert.Equal(AnnounceStatus.Done, model.AnnouncementSetting.SlugsToUnlock[SlugType.Infurnus].CurrentStatus);
        }

        [Fact]
        public void ProgressIsKeptAcrossLaunches()
        {
            string data = ModelHost.NewDataFolder();
            AppModel model = ModelHost.Launch(data);
            SlugItem arachnet = model.ShopModel.GetSlug(SlugType.Arachnet);
            arachnet.IsLocked = false;
            arachnet.IsBought = true;
            arachnet.Level = 2;
            model.ShopModel.GetArmor(ArmorType.Light).IsLocked = false;
            // 500 minus 300 leaves the 200 checked after relaunch.
            model.Wallet.Gold -= 300;
            // A ticket reward adds one: 3 becomes the 4 checked later.
            model.Wallet.OnGetTicketRewardSuccessEvent();
            // Arachnet goes into the defence slot, as the asserts after relaunch show.
            model.MissionSetting.SetSlug(arachnet);
            model.DuelSetting.Rank = 7;
            model.GameSetting.MusicVolume = 0f;
            model.GetLevelItemByLevelName("1.1").Status = LevelStatus.Unlocked;

            model = ModelHost.Relaunch(data);

            Assert.Equal(200, model.Wallet.Gold);
            Assert.Equal(4, model.Wallet.Ticket);
            Assert.Equal(SlugType.Arachnet, model.MissionSetting.DefenceSlug.Type);
            Assert.Equal(2, model.MissionSetting.DefenceSlug.Level);
            // After loading, the slot again points at the shop's instance rather than a separate
            // saved copy.
            Assert.Same(model.ShopModel.GetSlug(SlugType.Arachnet), model.MissionSetting.DefenceSlug);
            Assert.True(model.ShopModel.GetSlug(SlugType.Arachnet).IsBought);
            ArmorItem light = model.ShopModel.GetArmor(ArmorType.Light);
            Assert.False(light.IsLocked);
            // The unlock happened in the previous launch, yet the just-unlocked flag is still set
            // after reload.
            Assert.True(light.IsJustUnlocked);
            Assert.Equal(7, model.DuelSetting.Rank);
            Assert.Equal(0f, model.GameSetting.MusicVolume);
            Assert.Equal(LevelStatus.Unlocked, model.GetLevelItemByLevelName("1.1").Status);
        }

        [Fact]
        public void HealthRecordIsSavedAndReadBack()
        {
            string data = ModelHost.NewDataFolder();
            ModelHost.Launch(data);
            RestoreHealthConfiguration health = GameConfiguration.Instance.RestoreHealthConfigurationManager;
            AbstractHealthData record = health.GetHealthConfiguration(SlugType.Geoshard);
            // A default DateTime marks a record whose restore time was never set.
            Assert.Equal(new DateTime(), record.TimeWhenObjectIsRestored);
            DateTime restored = new DateTime(2030, 5, 10, 12, 0, 0, DateTimeKind.Utc);
            record.TimeWhenObjectIsRestored = restored;
            // Save is called explicitly; the relaunch then reads the record from disk.
            health.Save();

            ModelHost.Relaunch(data);

            health = GameConfiguration.Instance.RestoreHealthConfigurationManager;
            Assert.Equal(restored, health.GetHealthConfiguration(SlugType.Geoshard).TimeWhenObjectIsRestored);
            // A record never touched keeps the default time across the save.
            Assert.Equal(new DateTime(), health.GetHealthConfiguration(AllyType.Kord).TimeWhenObjectIsRestored);
            // Heal prices at level 1 come from the data: 75 for this slug, 125 for the ally below.
            Assert.Equal(75f, health.GetHealPrice(SlugType.Infurnus, 1));
            Assert.Equal(125f, health.GetHealPrice(AllyType.Pronto, 1));
        }

        [Fact]
        public void AnnouncementsLoadAndTheirShowingIsKept()
        {
            string data = ModelHost.NewDataFolder();
            AppModel model = ModelHost.Launch(data);
            AnnouncementConfiguration announcements = GameConfiguration.Instance.AnnouncementConfiguration;
            Assert.Contains(announcements.GameAnnouncements, a => a.AnnouncementId == "low_balance" && a.AnnouncementType == AnnouncementType.LowBalance);
            Assert.Equal(AnnounceStatus.ToView, model.AnnouncementSetting.GetAnnounce("low_balance").CurrentStatus);
            // Marks the announcement done and records the level it was seen on; that level comes
            // back in LevelViews.
            model.AnnouncementSetting.GetAnnounce("low_balance").UpdateStatus(AnnounceStatus.Done, "2.1");
            // Commits the announcement changes before the relaunch saves them.
            model.AnnouncementSetting.CommitAndNotify();
            // Unlocking a slug makes its unlock announcement pending: ToView after reload.
            model.ShopModel.GetSlug(SlugType.Geoshard).IsLocked = false;

            model = ModelHost.Relaunch(data);

            AnnouncementViewStatus lowBalance = model.AnnouncementSetting.GetAnnounce("low_balance");
            Assert.Equal(AnnounceStatus.Done, lowBalance.CurrentStatus);
            Assert.Equal(new[] { "2.1" }, lowBalance.LevelViews);
            Assert.Equal(AnnounceStatus.ToView, model.AnnouncementSetting.SlugsToUnlock[SlugType.Geoshard].CurrentStatus);
        }
    }
}

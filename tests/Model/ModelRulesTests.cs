/*
 * Checks model rules one at a time, some on bare objects and some on a launched model: when the
 * just-unlocked flag is set, how observers are told, that configuration readers keep old values
 * when their file is gone, how an unreadable or partial save is filled from the data, which
 * mission slot a slug takes, the default duel foe, how the current level is found, and how a
 * subscription's expiry moves. The two empty scene controllers carry level scene names, so typeof
 * lookups and the current-level check find levels "2.1" and "2.2".
 */
using System;
using System.Collections.Generic;
using System.IO;
using CytaVan.Domain.Observer;
using CytaVan.Scene;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.UI;
using Mivezo.Domain.Shops;
using UnityEngine;
using Xunit;

namespace Tests.Model
{
    // Scene controllers named as levels of the data, standing for the game's level scripts.
    public class QuietLawn_2_1 : SceneController
    {
    }

    public class QuietLawn_2_2 : SceneController
    {
    }

    [Collection("Engine")]
    public class ModelRulesTests
    {
        /// <summary>
        /// Records each notification and can remove another observer from inside its own callback,
        /// to test removal during a notification.
        /// </summary>
        private class Recorder : IObserver
        {
            public readonly List<object> Changes = new List<object>();
            public Observable RemoveOnChange;
            public IObserver Removed;

            public void OnObjectChanged(object observable)
            {
                Changes.Add(observable);
                if (RemoveOnChange != null)
                {
                    RemoveOnChange.RemoveObserver(Removed);
                }
            }
        }

        [Fact]
        public void JustUnlockedIsSetOnlyWhenALockedItemUnlocks()
        {
            // The third constructor argument makes the first slug start locked; the second starts
            // open.
            SlugItem locked = new SlugItem(SlugType.Flopper, 0, true, false);
            SlugItem open = new SlugItem(SlugType.Infurnus, 0, false, false);

            locked.IsLocked = false;
            open.IsLocked = false;

            // Only the locked-to-open change sets the flag; unlocking an already open item does
            // not.
            Assert.True(locked.IsJustUnlocked);
            Assert.False(open.IsJustUnlocked);
            locked.IsBought = true;
            // Buying the item clears the flag.
            Assert.False(locked.IsJustUnlocked);
        }

        [Fact]
        public void AnObserverIsToldOnceAndNotAfterItIsRemoved()
        {
            Wallet wallet = new Wallet();
            Recorder first = new Recorder();
            Recorder second = new Recorder();
            wallet.AddObserver(first);
            // The same observer added twice is told only once, as the single recorded change
            // shows.
            wallet.AddObserver(first);
            wallet.AddObserver(second);
            // First removes second while the change is being reported; second then gets nothing
            // from that same change.
            first.RemoveOnChange = wallet;
            first.Removed = second;

            wallet.Gold = 10;

            Assert.Single(first.Changes);
            Assert.Empty(second.Changes);
        }

        [Fact]
        public void AMissingDataFileLeavesTheConfigurationAsItWas()
        {
            // The first Initialize reads the real data; the engine is then restarted over an empty
            // resources folder.
            ModelHost.Start(ModelHost.ResourcesFolder, ModelHost.NewDataFolder());
            SlugConfigManager slugs = new SlugConfigManager();
            slugs.Initialize();
            string empty = ModelHost.NewDataFolder();
            Directory.CreateDirectory(empty);
            ModelHost.Start(empty, ModelHost.NewDataFolder());

            // With the file missing, the second Initialize keeps the values read before: level 2
            // still deals 15 damage and level 3 still has no entry.
            slugs.Initialize();

            Assert.Equal(15f, slugs.GetSlugParams(SlugType.Infurnus, 2).Damage);
            Assert.Null(slugs.GetSlugParams(SlugType.Infurnus, 3));
        }

        [Fact]
        public void AnUnreadableSaveLeavesTheNewPlayerStart()
        {
            string data = ModelHost.NewDataFolder();
            Directory.CreateDirectory(data);
            // A truncated save that cannot be parsed; the launch falls back to new-player values
            // such as 500 gold.
            File.WriteAllText(Path.Combine(data, "AppModel.cfg"), "{ \"Wallet\": ");

            AppModel model = ModelHost.Launch(data);

            Assert.Equal(500, model.Wallet.Gold);
            Assert.Equal(LevelStatus.Unlocked, model.GetLevelItemByLevelName("0.1").Status);
        }

        [Fact]
        public void ItemsAndLevelsTheSaveLacksAreAddedFromTheData()
        {
            string data = ModelHost.NewDataFolder();
            Directory.CreateDirectory(data);
            // A partial save: gold, one special slug and one level, nothing more.
            File.WriteAllText(Path.Combine(data, "AppModel.cfg"),
                "{ \"Wallet\": { \"Gold\": 42 }, \"ShopModel\": { \"SpecialSlugs\": [ { \"Type\": \"Geoshard\", \"Level\": 1, \"IsBought\": true } ] }," +
                " \"Levels\": [ { \"Scene\": \"QuietLawn_2_1\", \"Name\": \"2.1\", \"Status\": \"Completed\" } ] }");

            AppModel model = ModelHost.Launch(data);

            Assert.Equal(42, model.Wallet.Gold);
            Assert.Equal(1, model.ShopModel.GetSlug(SlugType.Geoshard).Level);
            // Crystalid, absent from the save, comes from the data and is locked.
            Assert.True(model.ShopModel.GetSlug(SlugType.Crystalid).IsLocked);
            Assert.Equal(LevelStatus.Completed, model.GetLevelItem(typeof(QuietLawn_2_1)).Status);
            // Level 2.2, absent from the save, is added as locked; 2.1 keeps its saved Completed.
            Assert.Equal(LevelStatus.Locked, model.GetLevelItem(typeof(QuietLawn_2_2)).Status);
            // The attack slot, absent from the save, gets the default starting slug.
            Assert.Equal(SlugType.Infurnus, model.MissionSetting.AttackSlug.Type);
        }

        [Fact]
        public void ASlugIsTakenInTheSlotOfItsKind()
        {
            AppModel model = ModelHost.Launch(ModelHost.NewDataFolder());
            ShopModel shop = model.ShopModel;

            model.MissionSetting.SetSlug(shop.GetSlug(SlugType.Crystalid));
            // A slug of the enemy kind fits no slot, so the attack and defence slots keep what
            // they held.
            model.MissionSetting.SetSlug(new SlugItem(SlugType.EnemySlug));

            Assert.Equal(SlugType.Crystalid, model.MissionSetting.SpecialSlug.Type);
            Assert.Equal(SlugType.Infurnus, model.MissionSetting.AttackSlug.Type);
            Assert.Equal(SlugType.None, model.MissionSetting.DefenceSlug.Type);
        }

        [Fact]
        public void TheDefaultFoeIsTheFirstUnlockedOneAndAChosenFoeStays()
        {
            AppModel model = ModelHost.Launch(ModelHost.NewDataFolder());
            DuelSetting duel = model.DuelSetting;

            // No foe chosen yet: the first unlocked foe is taken.
            duel.SetDefaultFoe();
            Assert.Equal(EnemyType.BossPronto.ToString(), duel.Foe.Type);

            duel.Foe = model.ShopModel.Foes.Find(foe => foe.Type == EnemyType.BossKord.ToString());
            duel.SetDefaultFoe();
            // Once a foe is chosen, SetDefaultFoe leaves it in place.
            Assert.Equal(EnemyType.BossKord.ToString(), duel.Foe.Type);
        }

        [Fact]
        public void TheCurrentLevelIsTheScenesLevelElseTheMissions()
        {
            AppModel model = ModelHost.Launch(ModelHost.NewDataFolder());
            model.MissionSetting.Mission = typeof(QuietLawn_2_2);

            // No scene controller exists, so the level comes from the mission type.
            Assert.Equal("2.2", AppController.Instance.GetCurrentGameLevel().Name);

            new GameObject("Scene").AddComponent<QuietLawn_2_1>();
            // With a scene controller present, its level wins over the mission's.
            Assert.Equal("2.1", AppController.Instance.GetCurrentGameLevel().Name);
        }

        [Fact]
        public void ASubscriptionsExpiryOnlyMovesForwardUntilItIsAvailableAgain()
        {
            SubscriptionItem item = new SubscriptionItemMultiplier("sku", 30);
            DateTime may10 = new DateTime(2030, 5, 10);
            item.State = SubscriptionItemState.ACTIVATE;
            item.ExpirationTime = may10;

            // While active, setting an earlier expiry is ignored.
            item.ExpirationTime = may10.AddDays(-1);
            Assert.Equal(may10, item.ExpirationTime);

            item.State = SubscriptionItemState.AVAILABLE;
            // Turning the item available again resets its expiry to DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, item.ExpirationTime);
        }
    }
}

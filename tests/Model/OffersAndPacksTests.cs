/*
 * Checks the configuration readers for offers, recommendations, special packs, level data, item
 * names, prices and unit levels, plus the label that shows the map's title. Some tests launch the
 * whole model and read GameConfiguration.Instance; others start a bare engine and build readers
 * themselves, restarting the engine over an empty resources folder to see what a reader keeps.
 * Offer building, free pack rewards and per-mission offered items are tested on the launched
 * model. SurvivalTestMap carries its own title key through its SurvivalDescription attribute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CytaVan.Core;
using CytaVan.Scene;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.App.Settings;
using Mivezo.Domain.Shops;
using UnityEngine;
using Xunit;

namespace Tests.Model
{
    // A survival map, which names its own title.
    [SurvivalDescription("Survival_Single_9_title", "Survival_Single_9_main_obj_text", "map_preview_09")]
    public class SurvivalTestMap : SceneController
    {
    }

    [Collection("Engine")]
    public class OffersAndPacksTests
    {
        [Fact]
        public void TheGameConfigurationReadsOffersRecommendationsPacksAndLevels()
        {
            ModelHost.Launch(ModelHost.NewDataFolder());
            GameConfiguration config = GameConfiguration.Instance;

            // The offer's items come back in a fixed order: attack slug, defence slug, armor,
            // assistant.
            List<object> offered = config.OffersConfiguration.GetOffer("QuietLawn_2_5").GetListOfferedItems();
            Assert.Equal(4, offered.Count);
            SlugItem attack = Assert.IsType<SlugItem>(offered[0]);
            Assert.Equal(SlugType.Thresher, attack.Type);
            Assert.Equal(1, attack.Level);
            Assert.Equal(SlugType.Arachnet, Assert.IsType<SlugItem>(offered[1]).Type);
            Assert.Equal(ArmorType.Light, Assert.IsType<ArmorItem>(offered[2]).Type);
            Assert.Equal(AllyType.Pronto, Assert.IsType<AssistantItem>(offered[3]).Type);
            // A level without an offer gives null, not an empty offer.
            Assert.Null(config.OffersConfiguration.GetOffer("QuietLawn_2_1"));

            LevelsConfigurationManager levels = config.LevelsConfigurationManager;
            // The level lists recommendation ids; the first one is looked up by id below.
            string recommendation = levels.GetLevelRecommendationsList("QuietLawn_2_1")[0];
            RecommendedItem first = config.RecommendationConfiguration.GetRecommendationById(recommendation).Items[0];
            Assert.Equal(ItemType.Slug, first.Type);
            // A recommended item names its slug by text, turned into the enum by
            // GetSlugTypeByName.
            Assert.Equal(SlugType.Thresher, config.SlugConfigManager.GetSlugTypeByName(first.ItemValue));
            Assert.True(first.IsRequired);
            // An unknown level gives an empty list rather than null.
            Assert.Empty(levels.GetLevelRecommendationsList("NoSuchLevel"));

            // The level names its special pack id, which is then looked up in the packs reader.
            SpecialPacksConfig pack = config.SpecialPacksConfiguration.GetSpecialPackById(levels.GetLevelSpecialPack("QuietLawn_2_3"));
            Assert.Equal(40, pack.Price);
            // Packs come back in data order, by id.
            Assert.Equal(new[] { "pack_world_1", "pack_world_2" }, config.SpecialPacksConfiguration.GetSpecialPacksById(2).ConvertAll(p => p.Id));

            Assert.Equal("2.5", levels.GetLevelWhenBossWillUnlocked("BossPronto"));
            // A name with no unlock level in the data gives an empty string.
            Assert.Equal(string.Empty, levels.GetLevelWhenBossWillUnlocked("Glasses"));
            Assert.Equal("level_quietlawn_2_1_title", levels.GetLevelDesc("QuietLawn_2_1"));
        }

        [Theory]
        [InlineData(typeof(QuietLawn_2_1), "level_quietlawn_2_1_title")]
        [InlineData(typeof(SurvivalTestMap), "Survival_Single_9_title")]
        public void TheMapNameLabelShowsTheLevelsTitle_OrTheSurvivalMapsOwn(Type scene, string key)
        {
            // A bare engine with no model Load; the label only needs the scene controller present.
            ModelHost.Start(ModelHost.ResourcesFolder, ModelHost.NewDataFolder());
            // The scene type comes from the inline data: a plain level or the survival map.
            new GameObject("Scene").AddComponent(scene);
            GameObject label = new GameObject("MapName");
            label.AddComponent<TextMesh>();
            // The TextMesh is added first so the label has a text to write into.
            label.AddComponent<LocalizationMapName>();

            // One frame of a thirtieth of a second lets the new components run.
            EngineHost.RunFrames(1, 1f / 30f);

            // The label holds the localization key itself: the level's title, or the survival
            // map's own title.
            Assert.Equal(key, label.GetComponent<TextMesh>().text);
        }

        [Fact]
        public void AReaderWithoutItsFileKeepsWhatItRead_AndAFreshOneHasNothing()
        {
            ModelHost.Start(ModelHost.ResourcesFolder, ModelHost.NewDataFolder());
            OffersConfiguration offers = new OffersConfiguration();
            RecommendationConfiguration recommendations = new RecommendationConfiguration();
            SpecialPacksConfiguration packs = new SpecialPacksConfiguration();
            offers.Initialize();
            recommendations.Initialize();
            packs.Initialize();
            string empty = ModelHost.NewDataFolder();
            Directory.CreateDirectory(empty);
            // The engine now points at an empty resources folder, so no reader finds its file.
            ModelHost.Start(empty, ModelHost.NewDataFolder());

            offers.Initialize();
            recommendations.Initialize();
            packs.Initialize();

            Assert.NotNull(offers.GetOffer("Train_6_1"));
            Assert.Equal(3, recommendations.GetRecommendationById("rec_world_6").Items.Count);
            // All three readers still hold what their first Initialize read: the offer, three
            // recommended items, three packs.
            Assert.Equal(3, packs.GetAllSpecialPacks().Count);
            OffersConfiguration freshOffers = new OffersConfiguration();
            freshOffers.Initialize();
            // A reader created over the empty folder has no offers, so the lookup gives null.
            Assert.Null(freshOffers.GetOffer("Train_6_1"));
            RecommendationConfiguration freshRecommendations = new RecommendationConfiguration();
            freshRecommendations.Initialize();
            // A fresh recommendations reader throws NullReferenceException on lookup instead of
            // returning null like offers.
            Assert.Throws<NullReferenceException>(() => freshRecommendations.GetRecommendationById("rec_world_6"));
        }

        [Fact]
        public void AnOfferShowsOnlyKnownItems_AtALevelTheItemHas()
        {
            ModelHost.Launch(ModelHost.NewDataFolder());
            // Names are matched case-sensitively, so the lowercase defence slug and armor names
            // yield no item, leaving two.
            Offer offer = new Offer
            {
                _attackSlug = "Flopper",
                AttackSlugLevel = 7,
                _defenceSlug = "arachnet",
                _armor = "light",
                _assistant = "Kord",
                AssistantLevel = -1
            };

            List<object> offered = offer.GetListOfferedItems();

            Assert.Equal("QuietLawn_2_5", new Offer().Mission);
            Assert.Equal(2, offered.Count);
            SlugItem slug = Assert.IsType<SlugItem>(offered[0]);
            Assert.Equal(SlugType.Flopper, slug.Type);
            // The asked level 7 comes back as 2, and the assistant's -1 as 0, as the next asserts
            // show.
            Assert.Equal(2, slug.Level);
            // An offered slug comes marked as bought.
            Assert.True(slug.IsBought);
            AssistantItem assistant = Assert.IsType<AssistantItem>(offered[1]);
            Assert.Equal(AllyType.Kord, assistant.Type);
            Assert.Equal(0, assistant.Level);
            // An offer naming nothing offers nothing.
            Assert.Empty(new Offer().GetListOfferedItems());
        }

        [Fact]
        public void KindsByNamePricesByLevelAndLevelsOfEnemiesMetAbove()
        {
            ModelHost.Launch(ModelHost.NewDataFolder());
            GameConfiguration config = GameConfiguration.Instance;

            Assert.Equal(SlugType.Geoshard, config.SlugConfigManager.GetSlugTypeByName("Geoshard"));
            // Kind lookups by name are case-sensitive: a lowercase name gives None.
            Assert.Equal(SlugType.None, config.SlugConfigManager.GetSlugTypeByName("geoshard"));
            // A numeric string is not taken as an enum value and gives None.
            Assert.Equal(SlugType.None, config.SlugConfigManager.GetSlugTypeByName("3"));
            // A null name gives None rather than throwing.
            Assert.Equal(AllyType.None, config.UnitConfigurationManager.GetAssistantTypeByName(null));
            Assert.Equal(ConsumableType.SlugFood, config.ConsumableConfigurationManager.GetConsumableTypeByName("SlugFood"));
            Assert.Equal(EnemyType.BossKord, config.UnitConfigurationManager.GetEnemyTypeByName("BossKord"));

            Assert.Equal(800f, config.ArmorConfigManager.GetArmorPriceGold(ArmorType.Light, 1));
            // Light armor's gold price is 800 at level 1 but 0 at level 3.
            Assert.Equal(0f, config.ArmorConfigManager.GetArmorPriceGold(ArmorType.Light, 3));
            Assert.Equal(5f, config.BlasterConfigManager.GetBlasterPriceGems(BlasterType.Default, 2));
            Assert.Equal(string.Empty, config.BlasterConfigManager.GetBlasterInApp(BlasterType.Default, 0));
            Assert.Equal(140f, config.BlasterConfigManager.MaxBlasterEnergy);
            Assert.Equal(200f, config.ConsumableConfigurationManager.GetConsumablePrice(ConsumableType.SlugFood, 5));
            Assert.Equal(400f, config.ConsumableConfigurationManager.GetConsumableProperties(ConsumableType.SlugFood).priceData.largePackPrice);
            Assert.Equal(1500f, AppConfiguration.Instance.ShopConfig.GetAssistantConfig(AllyType.Pronto, 1).GamePrice);
            // The assistant's game price at level 3 is null.
            Assert.Null(AppConfiguration.Instance.ShopConfig.GetAssistantConfig(AllyType.Pronto, 3).GamePrice);

            Assert.Equal(80f, config.UnitConfigurationManager.GetEnemiesConfigurationLevel(EnemyType.Glasses, 6).Health);
            // Glasses health is 80 at level 6 and 40 when asked for level -1.
            Assert.Equal(40f, config.UnitConfigurationManager.GetEnemiesConfigurationLevel(EnemyType.Glasses, -1).Health);
            Assert.Equal(270f, config.UnitConfigurationManager.GetFoeConfigurationLevel(EnemyType.BossKord, 9).Health);
            // BossKord has no entry among plain enemies at level 0, though the foe table gives it
            // 270 health at level 9.
            Assert.Null(config.UnitConfigurationManager.GetEnemiesConfigurationLevel(EnemyType.BossKord, 0));
            // Six assistant configurations at level 1.
            Assert.Equal(6, config.UnitConfigurationManager.GetAssistantConfigurationsLevels(1).Count);
        }

        [Fact]
        public void APacksItemsAreGivenFree_RaisedToTheirLevelButNotPastTheLastOrDown()
        {
            AppModel model = ModelHost.Launch(ModelHost.NewDataFolder());
            ShopModel shop = model.ShopModel;
            ArmorItem light = shop.GetArmor(ArmorType.Light);
            SlugItem infurnus = shop.GetSlug(SlugType.Infurnus);
            ConsumableItem food = shop.GetConsumable(ConsumableType.SlugFood);
            int gold = model.Wallet.Gold;

            // Taking the armor free both buys and unlocks it.
            Assert.True(shop.OnTakeArmorFree(light));
            // Asking for level 5 leaves the armor at level 2, as asserted below.
            Assert.True(shop.OnUpgradeArmorFree(light, 5));
            infurnus.Level = 2;
            // Infurnus is already at 2, so an upgrade to 1 is refused and its level stays 2.
            Assert.False(shop.OnUpgradeSlugFree(infurnus, 1));
            // Five free food raise the count to 6, so one was held before.
            Assert.True(shop.OnTakeConsumableFree(food, 5));

            Assert.True(light.IsBought);
            Assert.False(light.IsLocked);
            Assert.Equal(2, light.Level);
            Assert.Equal(2, infurnus.Level);
            Assert.Equal(6, food.Count);
            // None of these free actions spends gold.
            Assert.Equal(gold, model.Wallet.Gold);
        }

        [Fact]
        public void OfferedItemsHoldForTheirMissionOnly_AndAreNotSaved()
        {
            string data = ModelHost.NewDataFolder();
            AppModel model = ModelHost.Launch(data);
            MissionSetting setting = model.MissionSetting;
            setting.Mission = typeof(QuietLawn_2_1);
            setting.OfferedArmor = new ArmorItem(ArmorType.Light);
            setting.OfferedAttackSlug = new SlugItem(SlugType.Thresher, 1);
            // Offered items are not written to the save: after relaunch the armor offer is null.
            Assert.Null(ModelHost.Relaunch(data).MissionSetting.OfferedArmor);

            // A mission set anew, the same one too, starts without them.
            setting = AppController.Instance.Model.MissionSetting;
            setting.OfferedAttackSlug = new SlugItem(SlugType.Thresher, 1);
            // Setting the mission again, even the same one, clears the offered attack slug.
            setting.Mission = typeof(QuietLawn_2_1);
            Assert.Null(setting.OfferedAttackSlug);
        }
    }
}

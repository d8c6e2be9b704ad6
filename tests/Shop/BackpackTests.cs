/*
 * Drives the backpack's recommended-item rows and the shop scene flow on a running engine, and
 * checks both the app model and the parts the rows show. Each test starts the engine and the app,
 * sets gold and owned items on the model directly, then acts through handlers reached by
 * SendMessage or clicks and steps frames so views redraw. The equip test quits and starts again on
 * the same data folder to check what was saved. The scene test records each scene name as it loads
 * to check the way back.
 */
using System;
using CytaVan.Core;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.UI;
using Mivezo.Domain.Game.HealthRestoration;
using Mivezo.Domain.Shops;
using Mivezo.Scene;
using Mivezo.UI.MapMenu;
using Mivezo.UI.Popup;
using Mivezo.UI.Shops;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class BackpackTests
{
    [Fact]
    public void TheSlugArmorAndAssistantEquippedAreTheOnesTheMissionTakes()
    {
        // The returned data folder is kept so the restart at the end loads the same saved game.
        string data = ShopObjects.StartEngine();
        AppController.Instance.Load();
        AppModel model = AppController.Instance.Model;
        // Gold is set high so the three buys below have enough to draw on.
        model.Wallet.Gold = 5000;
        model.ShopModel.OnBuySlug(model.ShopModel.GetSlug(SlugType.Thresher));
        model.ShopModel.OnBuyArmor(model.ShopModel.GetArmor(ArmorType.Light));
        model.ShopModel.OnBuyAssistant(model.ShopModel.GetAssistant(AllyType.Pronto));

        RecommendedItemView slug = ShopObjects.RecommendedRow();
        // Each row is asked to show its item for buying. The frame below lets it read the model,
        // which already owns the item, so the slug row is expected to switch to Acquired with its
        // equip button up.
        slug.ShowSlug(SlugType.Thresher, AnnounceItemViewType.Buy);
        RecommendedItemView armor = ShopObjects.RecommendedRow();
        armor.ShowArmor(ArmorType.Light, AnnounceItemViewType.Buy);
        RecommendedItemView ally = ShopObjects.RecommendedRow();
        ally.ShowAlly(AllyType.Pronto, AnnounceItemViewType.Buy);
        EngineHost.RunFrames(1, 0.1f);
        Assert.Equal(AnnounceItemViewType.Acquired, slug.CurrentViewType);
        Assert.True(ShopObjects.Part(slug, "_equipButton").activeSelf);

        foreach (RecommendedItemView row in new[] { slug, armor, ally })
        {
            // SendMessage reaches OnBtnEquipClick by name, so renaming that handler shows up only
            // as a failed call at run time, not at compile time.
            row.gameObject.SendMessage("OnBtnEquipClick");
        }

        Assert.Equal(SlugType.Thresher, model.MissionSetting.AttackSlug.Type);
        Assert.Equal(ArmorType.Light, model.MissionSetting.Armor.Type);
        Assert.Equal(AllyType.Pronto, model.MissionSetting.Assistant.Type);
        Assert.False(ShopObjects.Part(slug, "_equipButton").activeSelf);
        Assert.True(ShopObjects.Part(slug, "_equippedMark").activeSelf);

        // The mission takes them on the next launch too.
        EngineHost.Quit();
        EngineHost.Start(Program.FindResources(), data, null);
        AppController.Instance.Load();
        Assert.Equal(SlugType.Thresher, AppController.Instance.Model.MissionSetting.AttackSlug.Type);
        Assert.Equal(AllyType.Pronto, AppController.Instance.Model.MissionSetting.Assistant.Type);
    }

    [Fact]
    public void GoingOnFromLevel1_1_TheBackpackOpensOnTheLevelsRecommendations()
    {
        AppModel model = ShopObjects.StartAppWithScenes();
        model.GetLevelItemByLevelName("1.1").Status = LevelStatus.Unlocked;
        MenusHost.Go<MapSceneController>();
        LevelItemController level = MapTests.Level("1.1");
        // Two clicks are needed: the offer test shows the first leaving the offer popup closed and
        // only the second going on from the level.
        MapTests.Click(level);
        MapTests.Click(level);
        MenusHost.Frames(3);

        // Level 1-1 recommends Infurnus and health boosts; its gear can be changed and its special
        // pack is not seen yet.
        Assert.Equal("BackpackScene", MenusHost.ActiveScene);
        BackpackController backpack = UnityEngine.Object.FindObjectOfType<BackpackController>();
        string shown = string.Empty;
        // Each row adds its preview sprite name and level text in child order, so the expected
        // string checks both the items and their order.
        foreach (RecommendedItemView row in Scene.Get<GameObject>(backpack, "_contentRecommended").GetComponentsInChildren<RecommendedItemView>())
        {
            shown += Scene.Get<tk2dSprite>(row, "_itemPreview").GetSpriteName() + " " + Scene.Get<TextMesh>(row, "_level").text + ";";
        }
        Assert.Equal("icon_slug_infurnus 0/1;icon_consumable_healthincrease 1/5;", shown);
        Assert.True(Scene.Get<GameObject>(backpack, "_arsenalButtonRoot").activeSelf);
        Assert.True(Scene.Get<GameObject>(backpack, "_specialPacksButton").activeSelf);
        Assert.True(Scene.Get<GameObject>(backpack, "_badgeForSpecialPacks").activeSelf);
    }

    [Fact]
    public void UpgradeThroughThePaymentButtonUpToTheRecommendedLevel()
    {
        AppModel model = ShopObjects.StartApp();
        model.Wallet.Gold = 1000;
        RecommendedItemView row = ShopObjects.RecommendedRow();
        // This is the row's target level: the payment button keeps offering the next level until
        // the slug reaches 2, then hides.
        row.UpgradeLevel = 2;
        row.ShowSlug(SlugType.Infurnus, AnnounceItemViewType.Buy);
        EngineHost.RunFrames(1, 0.1f);
        Assert.Equal(PaymentButtonState.LevelDefault, row.PaymentButton.State);
        Assert.Equal("Coins 300;", ShopObjects.ShownPrices(row.PaymentButton.View));

        // Paying 300 for level 1 takes the wallet from 1000 to 700 and moves the button on to the
        // next level's price of 600.
        row.PaymentButton.gameObject.SendMessage("OnBtnPaymentClick");
        Assert.Equal(1, model.ShopModel.GetSlug(SlugType.Infurnus).Level);
        Assert.Equal(700, model.Wallet.Gold);
        Assert.Equal(PaymentButtonState.Level1, row.PaymentButton.State);
        Assert.Equal("Coins 600;", ShopObjects.ShownPrices(row.PaymentButton.View));

        // Level 2 at 600 leaves 700 − 600 = 100. The target is reached, so the button hides and
        // shows no price.
        row.PaymentButton.gameObject.SendMessage("OnBtnPaymentClick");
        Assert.Equal(2, model.ShopModel.GetSlug(SlugType.Infurnus).Level);
        Assert.Equal(100, model.Wallet.Gold);
        Assert.Equal(PaymentButtonState.Hide, row.PaymentButton.State);
        Assert.Equal(string.Empty, ShopObjects.ShownPrices(row.PaymentButton.View));
    }

    [Fact]
    public void ThePaymentStateShownFollowsTheItemsState()
    {
        AppModel model = ShopObjects.StartApp();
        RestoreHealthConfiguration health = MonoSingleton<GameConfiguration>.Instance.RestoreHealthConfigurationManager;
        // 60 gold covers the recover price of 50 but not Arachnet's 400. The Buy state is expected
        // all the same, so the state of an item not owned does not follow the wallet here.
        model.Wallet.Gold = 60;
        RecommendedItemView row = ShopObjects.RecommendedRow();
        // With a target of 0, an owned slug is already at its recommended level, which leads to
        // Hide for Infurnus below.
        row.UpgradeLevel = 0;

        // Not owned: buy at its base price.
        row.ShowSlug(SlugType.Arachnet, AnnounceItemViewType.Buy);
        Assert.Equal(PaymentButtonState.Buy, row.PaymentButton.State);
        Assert.Equal("Coins 400;", ShopObjects.ShownPrices(row.PaymentButton.View));

        // Owned, at the recommended level: nothing to pay.
        row.ShowSlug(SlugType.Infurnus, AnnounceItemViewType.Buy);
        Assert.Equal(PaymentButtonState.Hide, row.PaymentButton.State);

        // Owned and restoring: recover for its price while the wallet can pay, by an ad when not.
        health.GetHealthConfiguration(SlugType.Infurnus).TimeWhenObjectIsRestored = DateTime.UtcNow.AddMinutes(30);
        row.ReDrawWindow();
        Assert.Equal(PaymentButtonState.Recover, row.PaymentButton.State);
        Assert.Equal("Coins 50;", ShopObjects.ShownPrices(row.PaymentButton.View));
        // One coin under the 50 price turns recovery into the ad route.
        model.Wallet.Gold = 49;
        row.ReDrawWindow();
        Assert.Equal(PaymentButtonState.RecoverByAd, row.PaymentButton.State);
        Assert.Equal("Ads;", ShopObjects.ShownPrices(row.PaymentButton.View));
    }
}

[Collection("Engine")]
public class ShopScenesTests
{
    [Fact]
    public void TheShopOpensFromTheBackpackAndBackReturnsToIt()
    {
        System.Collections.Generic.List<string> loaded = new System.Collections.Generic.List<string>();
        // A random temp folder gives this test its own empty save data. The callback records each
        // scene's name and fills its objects through Program.FillScene.
        EngineHost.Start(Program.FindResources(), System.IO.Path.Combine(System.IO.Path.GetTempPath(), "shop-test-" + System.IO.Path.GetRandomFileName()), name =>
        {
            loaded.Add(name);
            Program.FillScene(name);
        });
        AppController.Instance.Load();
        Mivezo.Scene.SceneLoader.LoadScene<Mivezo.Scene.BackpackSceneController>(false);
        EngineHost.RunFrames(2, 0.1f);

        Mivezo.Scene.SceneLoader.LoadScene<Mivezo.Scene.ShopSceneController>(false);
        EngineHost.RunFrames(5, 0.1f);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Mivezo.Scene.ShopSceneController>());

        // Escape is held for one frame and then released, so the back handling sees the press
        // within a frame.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrames(1, 0.1f);
        EngineHost.ReleaseKey(KeyCode.Escape);
        EngineHost.RunFrames(5, 0.1f);

        // The exact list shows that going back loads the backpack scene again rather than only
        // closing the shop.
        Assert.Equal(new[] { "BackpackScene", "ShopScene", "BackpackScene" }, loaded);
    }
}

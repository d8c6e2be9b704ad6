/*
 * Tests ShopModel purchases against the Wallet: buying a slug with gold and keeping it across a
 * restart on the same data folder, refusing when gold is short, levelling up step by step, and
 * paying to recover health. Each test starts a fresh engine on a new temporary data folder through
 * ShopObjects, so ownership begins from the loaded defaults before the test sets the gold.
 */
using System;
using CytaVan.Core;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.HealthRestoration;
using Mivezo.Domain.Shops;
using Mivezo.UI.Popup;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ShopPaymentTests
{
    [Fact]
    public void BuyingWithGoldTakesThePriceAndTheItemIsOwnedAndSaved()
    {
        // The folder path is kept so that the restart below reads the same saved data.
        string data = ShopObjects.StartEngine();
        AppController.Instance.Load();
        ShopModel shop = AppController.Instance.Model.ShopModel;
        Wallet wallet = AppController.Instance.Model.Wallet;
        // 900 gold less the Thresher's price leaves the 400 asserted below, so the Thresher costs
        // 500.
        wallet.Gold = 900;

        Assert.True(shop.OnBuySlug(shop.GetSlug(SlugType.Thresher)));

        Assert.Equal(400, wallet.Gold);
        Assert.True(shop.GetSlug(SlugType.Thresher).IsBought);

        // The next launch on the same data has it.
        EngineHost.Quit();
        // A new engine on the same folder followed by a fresh Load must read back both the
        // ownership and the 400 gold.
        EngineHost.Start(Program.FindResources(), data, null);
        AppController.Instance.Load();
        Assert.True(AppController.Instance.Model.ShopModel.GetSlug(SlugType.Thresher).IsBought);
        Assert.Equal(400, AppController.Instance.Model.Wallet.Gold);
    }

    [Fact]
    public void WithTooLittleGoldNothingIsBoughtAndThePlayerIsTold()
    {
        AppModel model = ShopObjects.StartApp();
        PopupConfirmView popup = ShopObjects.ConfirmPopup();
        // 399 gold is one short of the 400 that CanBuySimple is asked about below.
        model.Wallet.Gold = 399;

        Assert.False(model.ShopModel.OnBuySlug(model.ShopModel.GetSlug(SlugType.Arachnet)));

        Assert.Equal(399, model.Wallet.Gold);
        Assert.False(model.ShopModel.GetSlug(SlugType.Arachnet).IsBought);
        // The failed buy brings up the confirm popup built above and sets its message.
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("Not enough gold", ShopObjects.Message(popup));

        // Asked without the popup (as the dashboard asks before offering a recover), it says no quietly.
        popup.Close();
        // The popup is closed first, so its staying inactive shows that this call did not reopen
        // it.
        Assert.False(model.ShopModel.CanBuySimple(400, false));
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void UpgradeRaisesAnOwnedItemAtTheNextLevelsPrice_UpToTheLastLevel()
    {
        AppModel model = ShopObjects.StartApp();
        SlugItem infurnus = model.ShopModel.GetSlug(SlugType.Infurnus);
        model.Wallet.Gold = 1000;
        model.Wallet.Gems = 5;

        Assert.True(model.ShopModel.OnUpgradeSlug(infurnus));
        Assert.Equal(1, infurnus.Level);
        // 1000 less 700 means the first upgrade costs 300 gold.
        Assert.Equal(700, model.Wallet.Gold);

        // The level after is priced in gold and in gems: gold is what it takes.
        Assert.True(model.ShopModel.OnUpgradeSlug(infurnus));
        Assert.Equal(2, infurnus.Level);
        // 700 less 100 means the second upgrade costs 600 gold, and the 5 gems are left untouched.
        Assert.Equal(100, model.Wallet.Gold);
        Assert.Equal(5, model.Wallet.Gems);

        // A third call returns false and leaves both the level and the gold as they were.
        Assert.False(model.ShopModel.OnUpgradeSlug(infurnus));
        Assert.Equal(2, infurnus.Level);
        Assert.Equal(100, model.Wallet.Gold);

        // An item not owned cannot be upgraded.
        Assert.False(model.ShopModel.OnUpgradeSlug(model.ShopModel.GetSlug(SlugType.Flopper)));
    }

    [Fact]
    public void RecoverHealsAnItemThatNeedsItForItsPrice_AndNothingWhenItDoesNot()
    {
        AppModel model = ShopObjects.StartApp();
        SlugItem infurnus = model.ShopModel.GetSlug(SlugType.Infurnus);
        RestoreHealthConfiguration health = MonoSingleton<GameConfiguration>.Instance.RestoreHealthConfigurationManager;
        model.Wallet.Gold = 500;

        // A fresh slug needs no recovery, so the call returns false and no gold is taken.
        Assert.False(model.ShopModel.OnRecoverSlug(infurnus));
        Assert.Equal(500, model.Wallet.Gold);

        // Setting the restore time 30 minutes ahead marks the slug as still healing.
        health.GetHealthConfiguration(SlugType.Infurnus).TimeWhenObjectIsRestored = DateTime.UtcNow.AddMinutes(30);
        Assert.True(model.ShopModel.OnRecoverSlug(infurnus));

        // The recovery costs 50 gold (500 down to 450) and moves the restore time to now or
        // earlier.
        Assert.Equal(450, model.Wallet.Gold);
        Assert.True(health.GetHealthConfiguration(SlugType.Infurnus).TimeWhenObjectIsRestored <= DateTime.UtcNow);
    }
}

/*
 * Drives the equip store built by ShopObjects.Store through engine frames: opening the slugs tab,
 * selecting rows in its list, and pressing the dashboard's payment, equip and unequip buttons.
 * Results are checked through the Shown and Buttons strings. The second test starts with scenes
 * filled by StartAppWithScenes and follows a ShopTask.ShowItem request from the main scene into
 * the shop. It then checks the items warning's OK button and a request made while the shop is
 * already open.
 */
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Shops;
using Mivezo.Scene;
using Mivezo.Scene.Game;
using Mivezo.UI.Popup;
using Mivezo.UI.Shops;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ShopTabTests
{
    [Fact]
    public void ATabListsItsItemsWithTheirState_AndBuyingFromItGoesThroughThePaymentButton()
    {
        AppModel model = ShopObjects.StartApp();
        model.MissionSetting.Mission = typeof(QuietLawn_2_1);
        // The Thresher is unlocked so that it offers a price. The Flopper stays locked, and its
        // dashboard later shows no buttons.
        model.ShopModel.GetSlug(SlugType.Thresher).IsLocked = false;
        // 600 gold covers the Thresher's 500 and leaves the 100 asserted after the purchase.
        model.Wallet.Gold = 600;
        EquipStoreView store = ShopObjects.Store();
        // The store gets two frames to run before the tab button message is sent.
        EngineHost.RunFrames(2, 0.1f);

        // The slugs tab's click message is sent straight to the store object, and one frame then
        // lets the tab open.
        store.gameObject.SendMessage("OnBtnSlugsClick");
        EngineHost.RunFrames(1, 0.1f);
        SlugsTabController slugs = ShopObjects.OpenTab<SlugsTabController>(store);
        Assert.True(slugs.gameObject.activeSelf);
        // In Shown, the star marks the selected row, so the slugs tab opens with the Infurnus
        // selected.
        Assert.Equal("Infurnus*,Flopper,Thresher", ShopObjects.Shown(slugs));

        // The slug Eli takes can be taken off; the next upgrade waits for level 2-1.
        ShopItemDashboardView dashboard = ShopObjects.Dashboard(slugs);
        // No prices follow UpgradeLocked, because Buttons leaves out the prices for that state.
        Assert.Equal("unequipButton;UpgradeLocked", ShopObjects.Buttons(dashboard));

        // A slug not owned shows its price; a locked one shows nothing to do.
        ShopObjects.List(slugs).Items[1].GetComponent<tk2dButton>().SimulateClick();
        Assert.Equal("Infurnus,Flopper*,Thresher", ShopObjects.Shown(slugs));
        // The empty string means neither equip button nor the payment button is active.
        Assert.Equal(string.Empty, ShopObjects.Buttons(dashboard));
        ShopObjects.List(slugs).Items[2].GetComponent<tk2dButton>().SimulateClick();
        EngineHost.RunFrames(1, 0.1f);
        Assert.Equal("Infurnus,Flopper,Thresher*", ShopObjects.Shown(slugs));
        // The payment button is in the Buy state and shows only the Coins price of 500.
        Assert.Equal("Buy:Coins 500;", ShopObjects.Buttons(dashboard));

        PaymentButtonController payment = Scene.Get<PaymentButtonController>(dashboard, "_paymentButton");
        // The click message buys through the shop model: 600 less 500 leaves 100 gold, and the
        // dashboard switches to equip plus a locked upgrade.
        payment.gameObject.SendMessage("OnBtnPaymentClick");
        Assert.True(model.ShopModel.GetSlug(SlugType.Thresher).IsBought);
        Assert.Equal(100, model.Wallet.Gold);
        Assert.Equal("equipButton;UpgradeLocked", ShopObjects.Buttons(dashboard));

        Scene.Get<GameObject>(dashboard, "_equipButton").GetComponent<tk2dButton>().SimulateClick();
        // Equipping sets the mission's attack slug, and the dashboard then offers unequip in place
        // of equip.
        Assert.Equal(SlugType.Thresher, model.MissionSetting.AttackSlug.Type);
        Assert.Equal("unequipButton;UpgradeLocked", ShopObjects.Buttons(dashboard));
    }

    [Fact]
    public void AnItemAskedForElsewhereOpensTheShopAtIt_AndTheWarningsOpenTheTabOfTheItemToMend()
    {
        // StartAppWithScenes fills the shop scene with the store and the backpack scene with the
        // backpack as each one loads.
        AppModel model = ShopObjects.StartAppWithScenes();
        SceneLoader.LoadScene<MainSceneController>(false);
        EngineHost.RunFrames(2, 0.1f);

        // From another scene the item waits for the shop, which opens at it.
        ShopTask.ShowItem(SlugType.Arachnet);
        // Four frames cover the switch to the shop scene. Afterwards the ShopTask object no longer
        // exists, and the slugs list shows only the requested Arachnet, selected.
        EngineHost.RunFrames(4, 0.1f);
        Assert.Equal("ShopScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        EquipStoreView store = UnityEngine.Object.FindObjectOfType<EquipStoreView>();
        SlugsTabController slugs = ShopObjects.OpenTab<SlugsTabController>(store);
        Assert.True(slugs.gameObject.activeSelf);
        Assert.Equal("Arachnet*", ShopObjects.Shown(slugs));
        Assert.Null(UnityEngine.Object.FindObjectOfType<ShopTask>());

        // The gear warning's OK sends the player to the attack slugs, at the one Eli takes.
        model.MissionSetting.AttackSlug = model.ShopModel.GetSlug(SlugType.Thresher);
        // The warning popup is built by hand under the store, and the attack slug is set just
        // above so that the OK button has a slug to open at.
        PopupItemsWarningView warning = ShopObjects.Child(store.gameObject, "PopupItemsWarning").AddComponent<PopupItemsWarningView>();
        warning.gameObject.AddComponent<PopupItemsWarningController>();
        warning.gameObject.SendMessage("OnBtnOkClick");
        EngineHost.RunFrames(1, 0.1f);
        // The OK button closes the warning and selects the Thresher in the slugs list.
        Assert.False(warning.gameObject.activeSelf);
        Assert.Equal("Infurnus,Flopper,Thresher*", ShopObjects.Shown(slugs));

        // Within the shop an item asked for opens its tab at once.
        ShopTask.ShowItem(BlasterType.Default);
        // One frame is enough here: the blasters tab opens and the slugs tab is hidden.
        EngineHost.RunFrames(1, 0.1f);
        BlastersTabController blasters = ShopObjects.OpenTab<BlastersTabController>(store);
        Assert.True(blasters.gameObject.activeSelf);
        Assert.False(slugs.gameObject.activeSelf);
        Assert.Equal("Default*", ShopObjects.Shown(blasters));
    }
}

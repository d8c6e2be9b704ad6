/*
 * Tests a payment button built by ShopObjects by driving its controller through each
 * PaymentButtonState and reading back which panels, titles and price buttons are active in the
 * view. A second test sends the button's click message in each state and records which controller
 * events fire. Each test starts a fresh engine before building the objects, and the "Engine"
 * collection keeps xUnit from running these tests in parallel with the other tests in that
 * collection.
 */
using System.Collections.Generic;
using Mivezo.UI.Shops;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PaymentStateTests
{
    [Fact]
    public void EachStateShowsOnePriceButtonWithItsPrice()
    {
        ShopObjects.StartEngine();
        PaymentButtonController button = ShopObjects.PaymentButton(null);
        PaymentButtonView view = button.View;

        // The state is set before each SetPrice. ShownPrices walks all three state panels, so a
        // single entry such as "Coins 150;" means that only one price button on one shown panel is
        // active.
        button.SetSate(PaymentButtonState.Buy);
        view.SetPrice(PaymentButtonCurrency.Coins, "150");
        Assert.Equal("Coins 150;", ShopObjects.ShownPrices(view));
        // A second SetPrice in the same state replaces the shown currency rather than adding a
        // second button, so only Money is listed.
        view.SetPrice(PaymentButtonCurrency.Money, "$0.99");
        Assert.Equal("Money $0.99;", ShopObjects.ShownPrices(view));

        button.SetSate(PaymentButtonState.RecoverByAd);
        view.SetPrice(PaymentButtonCurrency.Ads, "0");
        // FillState gives the Ads button no price label, so ShownPrices lists it without a price
        // even though "0" was passed.
        Assert.Equal("Ads;", ShopObjects.ShownPrices(view));
        // Only the recover panel is given a _freeTitle field, so this lookup also shows that the
        // ad recover uses the recover panel.
        Assert.True(Scene.Get<TextMesh>(view.CurrentState, "_freeTitle").gameObject.activeSelf);
        Assert.False(Scene.Get<TextMesh>(view.CurrentState, "_title").gameObject.activeSelf);

        // A plain recover goes back to the priced title.
        button.SetSate(PaymentButtonState.Recover);
        view.SetPrice(PaymentButtonCurrency.Coins, "30");
        Assert.Equal("Coins 30;", ShopObjects.ShownPrices(view));
        Assert.False(Scene.Get<TextMesh>(view.CurrentState, "_freeTitle").gameObject.activeSelf);

        button.SetSate(PaymentButtonState.Level2);
        view.SetPrice(PaymentButtonCurrency.Gems, "4");
        Assert.Equal("Gems 4;", ShopObjects.ShownPrices(view));
        // Below the last level, the upgrade root is active and the maxed marker is not.
        Assert.True(Scene.Get<GameObject>(view.CurrentState, "_upgradeRoot").activeSelf);
        Assert.False(Scene.Get<GameObject>(view.CurrentState, "_maxUpgradeRoot").activeSelf);

        // The last level shows the maxed marker and takes no more taps.
        button.SetSate(PaymentButtonState.Level5);
        Assert.True(Scene.Get<GameObject>(view.CurrentState, "_maxUpgradeRoot").activeSelf);
        Assert.False(Scene.Get<GameObject>(view.CurrentState, "_upgradeRoot").activeSelf);
        // This is the BoxCollider that ShopObjects adds to the upgrade panel's own object.
        Assert.False(view.CurrentState.GetComponent<BoxCollider>().enabled);

        button.SetSate(PaymentButtonState.UpgradeLocked);
        // The text lands in the first TextMesh under the locked root, which is the lblLocked label
        // that ShopObjects puts there.
        view.SetLockedText("Unlock at 2.5");
        GameObject locked = Scene.Get<GameObject>(view.CurrentState, "_lockedRoot");
        Assert.True(locked.activeSelf);
        Assert.Equal("Unlock at 2.5", locked.GetComponentInChildren<TextMesh>().text);

        button.SetSate(PaymentButtonState.Hide);
        // Once the button is hidden, no panel has an active root with an active price button, so
        // nothing is listed.
        Assert.Equal(string.Empty, ShopObjects.ShownPrices(view));
    }

    [Fact]
    public void AClickRaisesTheEventOfTheStateShown_NoneWhenMaxedLockedOrHidden()
    {
        ShopObjects.StartEngine();
        PaymentButtonController button = ShopObjects.PaymentButton(null);
        // The handlers append to this list in order, so the final assert checks both which events
        // fire and their order.
        List<string> raised = new List<string>();
        button.OnBuyEvent += () => raised.Add("buy");
        button.OnRecoverEvent += () => raised.Add("recover");
        button.OnUpgradeEvent += () => raised.Add("upgrade");

        PaymentButtonState[] states =
        {
            PaymentButtonState.Buy, PaymentButtonState.Recover, PaymentButtonState.RecoverByAd,
            PaymentButtonState.LevelDefault, PaymentButtonState.Level4, PaymentButtonState.Level5,
            PaymentButtonState.UpgradeLocked, PaymentButtonState.Hide
        };
        foreach (PaymentButtonState state in states)
        {
            button.SetSate(state);
            // The price button sends its message to the view, as the tk2d button does.
            button.gameObject.SendMessage("OnBtnPaymentClick");
        }

        // Traced over the eight states: Buy raises buy; Recover and RecoverByAd both raise
        // recover; LevelDefault and Level4 raise upgrade; Level5, UpgradeLocked and Hide raise
        // nothing.
        Assert.Equal(new[] { "buy", "recover", "recover", "upgrade", "upgrade" }, raised);
    }
}

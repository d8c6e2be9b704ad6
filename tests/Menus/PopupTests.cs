/*
 * Tests single popups in the menu scenes: their texts, their buttons and how they answer Back.
 * Popup creates an inactive object with the popup type and any extra components, activates it and
 * runs one frame so it can wake. Labels are added and wired by name afterwards. The cases cover
 * the offer-ignoring confirmation, the tutorial check-out, the subscription announcement priced
 * through the billing host, the tvOS manual and the gear warning. A counted scene Back handler
 * shows whether a popup kept Back from reaching the scene.
 */
using CytaVan.UI;
using Mivezo.Scene;
using Mivezo.UI.Popup;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PopupTests
{
    private static T Popup<T>(params System.Type[] more) where T : Component
    {
        GameObject go = MenusHost.Object(typeof(T).Name, typeof(T));
        foreach (System.Type component in more)
        {
            go.AddComponent(component);
        }
        go.SetActive(true);
        // One frame passes after activation so the popup's start-up code has run before the test
        // uses it.
        MenusHost.Frames(1);
        return go.GetComponent<T>();
    }

    [Fact]
    public void APopupOpensWithItsContent_ItsButtonsDoWhatTheySay_AndBackClosesIt()
    {
        MenusHost.Start();
        MenusHost.Go<MainSceneController>();

        // The offer-ignoring question: its texts, and accepting runs the offer's answer.
        PopupConfirmOfferIgnoringView confirm = Popup<PopupConfirmOfferIgnoringView>();
        TextMesh title = MenusHost.Child(confirm.gameObject, "lblTitle").AddComponent<TextMesh>();
        TextMesh message = MenusHost.Child(confirm.gameObject, "lblMessage").AddComponent<TextMesh>();
        Scene.Set(confirm, "_lblTitle", title);
        Scene.Set(confirm, "_lblMessage", message);
        int accepted = 0;
        confirm.Show("quit_title", "alert_not_enough_gold", () => accepted++);
        // The keys given to Show come back on the labels as these texts.
        Assert.Equal("Quit the game?", title.text);
        Assert.Equal("Not enough gold", message.text);
        MenusHost.Back();
        Assert.False(confirm.gameObject.activeSelf);
        // Back closes the popup without running the accept callback.
        Assert.Equal(0, accepted);
        confirm.Show("quit_title", "alert_not_enough_gold", () => accepted++);
        // SendMessage calls the accept handler directly, as a click on its button would.
        confirm.gameObject.SendMessage("OnBtnAcceptClick");
        Assert.Equal(1, accepted);
        Assert.False(confirm.gameObject.activeSelf);

        // The tutorial check-out: hidden until opened, Back closes it and stays in the scene,
        // its survival button goes to the survival map.
        PopupTutorialCheckOutView checkOut = Popup<PopupTutorialCheckOutView>(typeof(PopupTutorialCheckOutController));
        // The check-out is inactive again after its first frame, so it opens only when set active
        // by hand.
        Assert.False(checkOut.gameObject.activeSelf);
        checkOut.gameObject.SetActive(true);
        Assert.True(PopupManager.Instance.IsShowing);
        MenusHost.Back();
        Assert.False(checkOut.gameObject.activeSelf);
        Assert.Equal("MainScene", MenusHost.ActiveScene);
        checkOut.gameObject.SetActive(true);
        checkOut.gameObject.SendMessage("OnBtnSurvivalClick");
        // Three frames let the scene load finish before the active scene is read.
        MenusHost.Frames(3);
        Assert.Equal("SurvivalMapScene", MenusHost.ActiveScene);
    }

    [Fact]
    public void TheSubscriptionAnnouncementShowsItsPrice_AndBackTurnsItDown()
    {
        MenusHost.Start();
        // The label below must show this formatted price for the product id the announcement
        // names.
        BillingHost.SetPrice("com.cytavan.mivezo.2x_multiplier", 4.99f, "USD", "$4.99");
        MenusHost.Go<MapSceneController>();
        MenusHost.Frames(3);
        PopupSubscriptionAnnouncementView popup = Popup<PopupSubscriptionAnnouncementView>();
        TextMesh price = MenusHost.Child(popup.gameObject, "lblPrice").AddComponent<TextMesh>();
        Scene.Set(popup, "_priceLbl", price);
        Mivezo.Configuration.AnnounceStatus? answer = null;
        // The callback keeps the status the popup reports when it is answered.
        popup.Open(new Mivezo.Configuration.AnnouncementContents { InAppPurchaseIdAndroid = "com.cytavan.mivezo.2x_multiplier" }, status => answer = status);
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("$4.99", price.text);

        MenusHost.Back();
        Assert.Equal(Mivezo.Configuration.AnnounceStatus.Ignored, answer);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal("MapScene", MenusHost.ActiveScene);
    }

    [Fact]
    public void TheTvOSManualOpensOnHelpAndClosesOnBack_TheGearWarningStaysOpenOnBack()
    {
        MenusHost.Start();
        MenusHost.Go<MainSceneController>();
        int backs = 0;
        System.Action counted = () => backs++;
        // The handler goes on a static event, so it is removed in finally even when an assertion
        // fails. Otherwise later tests in the collection would still count it.
        MivezoSceneController.OnBackEvent += counted;
        try
        {
            // The tvOS manual opens on the controller's help (H on a keyboard) and closes on Back, telling who waits.
            PopupTvOSManualView manual = Popup<PopupTvOSManualView>(typeof(PopupTvOSManualController));
            Assert.False(manual.gameObject.activeSelf);
            int closed = 0;
            manual.popupClose = () => closed++;
            EngineHost.PressKey(KeyCode.H);
            MenusHost.Frames(1);
            EngineHost.ReleaseKey(KeyCode.H);
            MenusHost.Frames(1);
            Assert.True(manual.gameObject.activeSelf);
            MenusHost.Back();
            Assert.False(manual.gameObject.activeSelf);
            // closed counts the popupClose callback. backs staying at 0 shows that the manual, not
            // the scene, took the Back.
            Assert.Equal(1, closed);
            Assert.Equal(0, backs);

            // The gear warning does not close on Back; its controller hides it on OK.
            PopupItemsWarningView warning = Popup<PopupItemsWarningView>();
            Scene.Set(warning, "_localizedMesh", MenusHost.Child(warning.gameObject, "lblText").AddComponent<TextMesh>());
            warning.Show("alert_not_enough_gems");
            MenusHost.Back();
            // The warning stays open on Back, and the scene's Back is still not reached.
            Assert.True(warning.gameObject.activeSelf);
            Assert.Equal(0, backs);
            // The warning is closed by hand so that no popup is open for the last Back.
            warning.gameObject.SetActive(false);

            // With no popup open, Back reaches the scene.
            MenusHost.Back();
            Assert.Equal(1, backs);
        }
        finally
        {
            MivezoSceneController.OnBackEvent -= counted;
        }
    }
}

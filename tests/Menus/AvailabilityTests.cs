/*
 * Checks the menus that gate survival and duel play. Each test starts the menu host and builds the
 * view under test as a bare GameObject with its view and controller components. It wires private
 * fields by name with Scene.Set and drives the view through SendMessage or public calls. Results
 * are read from which child bodies are active, from the active scene name a few frames later, and
 * from the saved AppModel wallet. The duel tests point the connection check at a LocalWebServer
 * that answers "ok".
 */
using System;
using System.Text;
using CytaVan.Utils;
using Mivezo.App;
using Mivezo.Domain.Game.UI;
using Mivezo.Scene;
using Mivezo.Scene.Game;
using Mivezo.UI.Popup;
using Mivezo.UI.SurvivalMenu;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class AvailabilityTests
{
    // The survival popup of the main scene: its two bodies, hidden once the scene has started.
    private static PopupSurvivalAvailabilityView SurvivalPopup()
    {
        // The components are added and their children wired before the object is activated, and
        // one frame runs so their start-up code sees the wiring.
        GameObject go = MenusHost.Object("PopupSurvivalAvailability", typeof(PopupSurvivalAvailabilityView), typeof(PopupSurvivalAvailabilityController));
        PopupSurvivalAvailabilityView popup = go.GetComponent<PopupSurvivalAvailabilityView>();
        Scene.Set(popup, "_available", MenusHost.Child(go, "Available"));
        Scene.Set(popup, "_unavailable", MenusHost.Child(go, "Unavailable"));
        go.SetActive(true);
        MenusHost.Frames(1);
        return popup;
    }

    private static bool Shows(Component popup, string body)
    {
        // True only when both the popup itself and the named body are active.
        return popup.gameObject.activeSelf && popup.transform.Find(body).gameObject.activeSelf;
    }

    [Fact]
    public void SurvivalOpensOnceLevel23IsCompleted_BeforeThatItsPopupSaysItIsNotYet()
    {
        AppModel model = MenusHost.Start();
        MenusHost.Go<MainSceneController>();
        PopupSurvivalAvailabilityView popup = SurvivalPopup();
        Assert.False(popup.gameObject.activeSelf);

        // Open is not enough: the level must be completed.
        model.GetLevelItem(typeof(QuietLawn_2_3)).Status = LevelStatus.Unlocked;
        // Each re-activation below is checked against the status set just before it: Unlocked
        // shows only Unavailable, and Back hides the popup while MainScene stays the active scene.
        popup.gameObject.SetActive(true);
        Assert.True(Shows(popup, "Unavailable"));
        Assert.False(popup.transform.Find("Available").gameObject.activeSelf);
        MenusHost.Back();
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal("MainScene", MenusHost.ActiveScene);

        model.GetLevelItem(typeof(QuietLawn_2_3)).Status = LevelStatus.Completed;
        popup.gameObject.SetActive(true);
        Assert.True(Shows(popup, "Available"));
        Assert.False(popup.transform.Find("Unavailable").gameObject.activeSelf);
        // With Completed, only Available shows, and the survival button leads to SurvivalMapScene
        // within three frames.
        popup.gameObject.SendMessage("OnBtnSurvivalClick");
        MenusHost.Frames(3);
        Assert.Equal("SurvivalMapScene", MenusHost.ActiveScene);
    }

    // The duel menu as its scene holds it: the Next button's two states, the ticket labels.
    private static MultiplayerMenuView MultiplayerMenu()
    {
        // Every reference the view uses is set by hand on named children, some as TextMesh labels.
        // The lobby starts inactive, so seeing it active later shows that Next opened it.
        GameObject go = MenusHost.Object("MultiplayerMenu", typeof(MultiplayerMenuView), typeof(MultiplayerMenuController));
        MultiplayerMenuView view = go.GetComponent<MultiplayerMenuView>();
        Scene.Set(view, "_moneyText", MenusHost.Child(go, "lblPrice").AddComponent<TextMesh>());
        Scene.Set(view, "_NextButtonOnState", MenusHost.Child(go, "NextOn"));
        Scene.Set(view, "_NextButtonOffState", MenusHost.Child(go, "NextOff"));
        view.TicketsEnough = MenusHost.Child(go, "TicketsEnough");
        view.TicketsNoEnough = MenusHost.Child(go, "TicketsNoEnough");
        view.textTicketsCountdown = MenusHost.Child(go, "lblCountdown").AddComponent<TextMesh>();
        view.infoCount = new[] { MenusHost.Child(go, "lblTickets").AddComponent<TextMesh>() };
        view._playerNickname = MenusHost.Child(go, "lblName").AddComponent<TextMesh>();
        view._playerRank = MenusHost.Child(go, "lblRank").AddComponent<TextMesh>();
        view._lobby = MenusHost.Child(go, "Lobby");
        view._lobby.SetActive(false);
        go.SetActive(true);
        MenusHost.Frames(1);
        return view;
    }

    private static bool NextIsOn(MultiplayerMenuView view)
    {
        // Next counts as on only when NextOn is active and NextOff is not.
        return view.transform.Find("NextOn").gameObject.activeSelf && !view.transform.Find("NextOff").gameObject.activeSelf;
    }

    [Fact]
    public void TheDuelLobbyOpensOnlyWithATicket_EachSpendsOneFromTheWallet_AndTheWaitGivesTen()
    {
        MenusHost.Start();
        using (LocalWebServer server = new LocalWebServer(Encoding.UTF8.GetBytes("ok")))
        {
            // The connection check is pointed at the local server, since Next stays off without a
            // connection.
            EngineHost.SetWebServer("127.0.0.1", server.Port);
            // The new player's three tickets: each Next spends one, saved, and the menu opened again shows the rest.
            MultiplayerMenuView view;
            for (int tickets = 3; tickets > 0; tickets--)
            {
                // A new menu each pass shows the saved count: 3, then 2, then 1. After each Next
                // the menu hides, the lobby shows and the saved wallet holds one ticket fewer.
                view = MultiplayerMenu();
                MenusHost.Frames(2);
                Assert.Equal(tickets.ToString(), view.infoCount[0].text);
                Assert.True(NextIsOn(view));
                view.gameObject.SendMessage("OnBtnNextClick");
                Assert.True(view._lobby.activeSelf);
                Assert.False(view.gameObject.activeSelf);
                Assert.Equal(tickets - 1, AppModel.Load().Wallet.Ticket);
                MenusHost.Go<MainSceneController>();
            }

            // With no ticket left Next stays off and the wait starts; once its date has passed, ten tickets come.
            view = MultiplayerMenu();
            Assert.False(NextIsOn(view));
            Assert.True(view.TicketsNoEnough.activeSelf);
            // Setting NextTicketsDate a minute in the past makes the wait due. Within 11 frames
            // the saved wallet and the view both show 10, and Next turns on.
            PlayerPrefs.SetString("NextTicketsDate", DateTime.Now.AddMinutes(-1).ToString());
            MenusHost.Frames(11);
            Assert.Equal(10, AppModel.Load().Wallet.Ticket);
            Assert.Equal(10f, view.CurTicketCount);
            Assert.True(NextIsOn(view));

            // Without a connection Next stays off, tickets or not.
            server.Dispose();
            // Thirty frames after the server stops, the check has failed, and Next is off although
            // 10 tickets remain.
            MenusHost.Frames(30);
            Assert.False(CheckInternetService.Instance.IsInternetAvailable);
            Assert.False(NextIsOn(view));

            // Once it is back, so is Next.
            using (LocalWebServer again = new LocalWebServer(Encoding.UTF8.GetBytes("ok")))
            {
                EngineHost.SetWebServer("127.0.0.1", again.Port);
                // Polls for up to 30 frames until the check sees the new server, then expects Next
                // back on.
                for (int frame = 0; frame < 30 && !CheckInternetService.Instance.IsInternetAvailable; frame++)
                {
                    MenusHost.Frames(1);
                }
                Assert.True(CheckInternetService.Instance.IsInternetAvailable);
                Assert.True(NextIsOn(view));
            }
        }
    }

    [Fact]
    public void TicketsBoughtInTheDuelMenu_ShowOnlyOncePaid()
    {
        AppModel model = MenusHost.Start();
        // The pack price is set first, so the label shows its formatted string, $0.99.
        BillingHost.SetPrice("com.cytavan.mivezo.5mptickets", 0.99f, "USD", "$0.99");
        model.Wallet.Ticket = 0;
        // With no tickets and a wait an hour away, nothing refills the wallet by itself during the
        // test.
        PlayerPrefs.SetString("NextTicketsDate", DateTime.Now.AddMinutes(60).ToString());
        MenusHost.Go<MainSceneController>();
        MenusHost.Frames(3);
        MultiplayerMenuView view = MultiplayerMenu();
        Assert.Equal("$0.99", Scene.Get<TextMesh>(view, "_moneyText").text);

        // An unpaid purchase changes nothing: the count stays at 0 and the wait's date is kept.
        view.OnBtnBuyClick();
        MenusHost.Frames(5);
        Assert.Equal(0f, view.CurTicketCount);
        Assert.True(PlayerPrefs.HasKey("NextTicketsDate"));

        // Once purchases are paid and receipts count as valid, a buy adds tickets to the wallet.
        // The view's count and label then match the wallet, and the wait's date is removed.
        BillingHost.PayPurchases(true);
        AppsFlyer.ReceiptsValid = true;
        view.OnBtnBuyClick();
        MenusHost.Frames(5);
        Assert.True(model.Wallet.Ticket > 0);
        Assert.Equal((float)model.Wallet.Ticket, view.CurTicketCount);
        Assert.Equal(model.Wallet.Ticket.ToString(), view.infoCount[0].text);
        Assert.False(PlayerPrefs.HasKey("NextTicketsDate"));
    }

    [Fact]
    public void TheDuelPopup_ShowsOnlyTheBodyAskedFor_AndItsMapButtonSendsANewPlayerToTheTutorial()
    {
        MenusHost.Start();
        MenusHost.Go<MainSceneController>();
        GameObject go = MenusHost.Object("PopupMultiplayerAvailability", typeof(PopupMultiplayerAvailabilityView), typeof(PopupMultiplayerAvailabilityController));
        PopupMultiplayerAvailabilityView popup = go.GetComponent<PopupMultiplayerAvailabilityView>();
        Scene.Set(popup, "_multiplayerAvailable", MenusHost.Child(go, "Available"));
        Scene.Set(popup, "_multiplayerUnAvailable", MenusHost.Child(go, "Unavailable"));
        go.SetActive(true);
        MenusHost.Frames(1);

        // Each call shows its own body and hides the other.
        popup.ShowUnAvalablePopUp();
        Assert.True(Shows(popup, "Unavailable"));
        Assert.False(popup.transform.Find("Available").gameObject.activeSelf);
        popup.ShowAvalablePopUp();
        Assert.True(Shows(popup, "Available"));
        Assert.False(popup.transform.Find("Unavailable").gameObject.activeSelf);

        // For a new player, the map button opens the 0_1_ShaneTutor scene within three frames.
        go.SendMessage("OnBtnMapClick");
        MenusHost.Frames(3);
        Assert.Equal("0_1_ShaneTutor", MenusHost.ActiveScene);
    }
}

/*
 * Checks which in-app announcements the map scene shows and in what order. Announcements wires the
 * view's fields by name, activates it and runs one frame so it starts. Shown reads the popup on
 * top and returns its prefab name and announcement id. Each test sets the gold and the last passed
 * level, enters the map, and presses Back to turn each announcement down. It then checks what
 * follows, both in the same visit and on the next one.
 */
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Scene;
using Mivezo.UI.Announcements;
using Mivezo.UI.Popup;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class AnnouncementTests
{
    private static readonly string[] Prefabs = { "OneItem", "MoreItems", "Discount", "AssistantUnlock", "LowBalance", "RewardMultiplier" };

    // The announcements of the map scene, as the scene holds them: a popup prefab for each kind,
    // the containers, the shadow behind the popups. They start as the scene wakes.
    private static GameObject Announcements()
    {
        GameObject go = MenusHost.Object("InAppAnnouncements", typeof(InAppAnnouncementsView), typeof(InAppAnnouncementsController));
        InAppAnnouncementsView view = go.GetComponent<InAppAnnouncementsView>();
        foreach (string prefab in Prefabs)
        {
            GameObject popup = MenusHost.Object(prefab, typeof(PopupAnnouncementView));
            // Field names are built from the prefab names, for example OneItem gives
            // _prefOneItemPopup, so every entry in Prefabs must match a field of the view.
            Scene.Set(view, "_pref" + prefab + "Popup", popup);
        }
        Scene.Set(view, "_parentContainer", MenusHost.Child(go, "Container").transform);
        Scene.Set(view, "_parentBadge", MenusHost.Child(go, "Badge").transform);
        Scene.Set(view, "_parentBadgeOffer", MenusHost.Child(go, "BadgeOffer").transform);
        Scene.Set(view, "_bgShadow", MenusHost.Child(go, "Shadow"));
        go.SetActive(true);
        MenusHost.Frames(1);
        return go;
    }

    // The announcement popup on top and the announcement it shows.
    private static string Shown(GameObject announcements)
    {
        PopupView popup = PopupManager.Instance.GetCurrentPopup();
        if (popup == null)
        {
            return null;
        }
        // The popup must sit under the Container child of the announcements object.
        Assert.Same(announcements.transform.Find("Container"), popup.transform.parent);
        AnnouncementContents content = Scene.Get<AnnouncementContents>(popup, "_content");
        // Unity's "(Clone)" suffix is removed so the result reads, for example,
        // "OneItem:unlock_arachnet".
        return popup.name.Replace("(Clone)", string.Empty) + ":" + content.AnnouncementId;
    }

    [Fact]
    public void TheMapShowsTheAnnouncementsWhoseConditionsHold_InOrder_AndOneTurnedDownIsNotShownAgain()
    {
        AppModel model = MenusHost.Start();
        model.Wallet.Gold = 50;
        PlayerPrefs.SetString("lastPassedLevel", "2.1");
        MenusHost.Go<MapSceneController>();

        GameObject announcements = Announcements();
        Assert.True(announcements.transform.Find("Shadow").gameObject.activeSelf);
        Assert.Equal("OneItem:unlock_arachnet", Shown(announcements));

        // Turned down, it is recorded; the next, which shows anyway, follows.
        MenusHost.Back();
        // Back on an announcement records it as Ignored in the model's announcement settings.
        Assert.Equal(AnnounceStatus.Ignored, model.AnnouncementSetting.GetAnnounce("unlock_arachnet").CurrentStatus);
        Assert.Equal("LowBalance:low_balance", Shown(announcements));
        MenusHost.Back();
        Assert.Null(Shown(announcements));
        Assert.False(announcements.transform.Find("Shadow").gameObject.activeSelf);
        Assert.Equal("MapScene", MenusHost.ActiveScene);

        // Back on the map: the unlock has had its one view; the low balance is not kept, so it is back.
        MenusHost.Go<MapSceneController>();
        announcements = Announcements();
        Assert.Equal("LowBalance:low_balance", Shown(announcements));
        MenusHost.Back();
        Assert.Null(Shown(announcements));
    }

    [Fact]
    public void LowBalanceNeedsAtMost100Gold_AndOneThatDoesNotShowAnywayOnlyEntersAnEmptyQueue()
    {
        AppModel model = MenusHost.Start();
        // This precondition must hold before the reward multiplier announcement is expected below.
        Assert.NotEqual(2, model.ShopModel.AvailableMultiplier);
        PlayerPrefs.SetString("lastPassedLevel", "2.2");
        model.Wallet.Gold = 101;
        MenusHost.Go<MapSceneController>();
        GameObject announcements = Announcements();
        // At 101 gold the low balance announcement is not shown. The second half shows that 100
        // gold is enough for it.
        Assert.Equal("RewardMultiplier:reward_multiplier", Shown(announcements));
        MenusHost.Back();
        Assert.Null(Shown(announcements));

        model.Wallet.Gold = 100;
        MenusHost.Go<MapSceneController>();
        announcements = Announcements();
        Assert.Equal("LowBalance:low_balance", Shown(announcements));
        MenusHost.Back();
        Assert.Null(Shown(announcements));
    }
}

using System;
using Mivezo.App;
using Mivezo.Domain.Game.UI;
using Mivezo.Scene;
using Mivezo.Scene.Daily;
using Mivezo.Scene.Game;
using Mivezo.UI.MapMenu;
using Mivezo.UI.Popup;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class DailyTests
{
    // The map as its scene holds it, with the new daily mission's popup under it.
    private static PopupNewDailyMissionController Map()
    {
        MenusHost.Go<MapSceneController>();
        GameObject popup = MenusHost.Object("PopupNewDailyMission", typeof(PopupNewDailyMissionView), typeof(PopupNewDailyMissionController));
        popup.transform.localPosition = new Vector3(0f, -1.4f, 0f);
        GameObject map = MenusHost.Object("MapMenu", typeof(MapMenuView), typeof(MapMenuController));
        Scene.Set(map.GetComponent<MapMenuController>(), "_newDailyMissionPopup", popup.GetComponent<PopupNewDailyMissionController>());
        map.SetActive(true);
        MenusHost.Frames(1);
        return popup.GetComponent<PopupNewDailyMissionController>();
    }

    [Fact]
    public void TheDailyMapAddsTheDaysMission_AndANewDailyIsToldOnce()
    {
        AppModel model = MenusHost.Start();
        model.GetLevelItem(typeof(DailyMission_02_Defence)).Status = LevelStatus.Unlocked;

        // The only open daily is the day's; its map scene adds its mission's scene and steps aside.
        Daily daily = DailySceneManager.GetDaily();
        Assert.Equal(typeof(DailyMission_02_Defence), daily.Logic);
        SceneLoader.LoadScene(daily.Geometry, false);
        MenusHost.Frames(2);
        Assert.Equal(new[] { "DailyMission_02", "DailyMission_02_Defence" }, MenusHost.Loaded.GetRange(MenusHost.Loaded.Count - 2, 2).ToArray());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<DailyMission_02_Defence>());
        Assert.Null(UnityEngine.Object.FindObjectOfType(daily.Geometry));

        PopupNewDailyMissionController popup = Map();
        Assert.True(popup.gameObject.activeSelf);
        MenusHost.Frames(11);
        Assert.Equal(0f, popup.transform.localPosition.y);

        // Its popup goes on Back and slides away.
        MenusHost.Back();
        MenusHost.Frames(10);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal("MapScene", MenusHost.ActiveScene);

        // Told once: the next visit to the map does not show it again.
        popup = Map();
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void TheDaysDailyIsAlwaysAnOpenOne_WithNoneOpenNoneIsNew()
    {
        AppModel model = MenusHost.Start();
        Assert.False(DailySceneManager.IsNewDaily());
        Assert.False(Map().gameObject.activeSelf);

        Type[] open = { typeof(DailyMission_01_Escort_01), typeof(DailyMission_03_Defence), typeof(DailyMission_04_Assault) };
        foreach (Type logic in open)
        {
            model.GetLevelItem(logic).Status = LevelStatus.Completed;
        }
        Daily daily = DailySceneManager.GetDaily();
        Assert.Contains(daily.Logic, open);
        Assert.Same(daily, DailySceneManager.GetDaily());
        Assert.True(DailySceneManager.IsNewDaily());

        // Each daily plays on its own map.
        Assert.Equal(daily.Logic.Name.Substring(0, "DailyMission_0x".Length), daily.Geometry.Name);
    }

    [Fact]
    public void TheSlideAwayEndsThePopupOnce_OnUnscaledTime_AndAPopupShownAgainStays()
    {
        AppModel model = MenusHost.Start();
        model.GetLevelItem(typeof(DailyMission_02_Defence)).Status = LevelStatus.Unlocked;
        PopupNewDailyMissionController popup = Map();
        MenusHost.Frames(11);

        // Paused: the slide away still runs, and it ends the popup only after its delay and time.
        Time.timeScale = 0f;
        popup.HidePopUp();
        MenusHost.Frames(9);
        Assert.True(popup.gameObject.activeSelf);
        MenusHost.Frames(2);
        Assert.False(popup.gameObject.activeSelf);

        popup.ShowPopUp();
        MenusHost.Frames(20);
        Assert.True(popup.gameObject.activeSelf);
    }
}

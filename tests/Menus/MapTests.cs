using Mivezo.App;
using Mivezo.Domain.Game.UI;
using Mivezo.Scene;
using Mivezo.Scene.Game;
using Mivezo.UI.MapMenu;
using Mivezo.UI.Popup;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MapTests
{
    // A level of the map as the map scene holds it: its controller and view, its name and button.
    private static LevelItemController Level(string levelName)
    {
        GameObject go = MenusHost.Object("Level " + levelName, typeof(LevelItemView), typeof(LevelItemController));
        Scene.Set(go.GetComponent<LevelItemController>(), "_levelName", levelName);
        Scene.Set(go.GetComponent<LevelItemView>(), "_levelButton", MenusHost.Child(go, "btnLevel").AddComponent<tk2dButton>());
        Scene.Set(go.GetComponent<LevelItemView>(), "_lockedState", MenusHost.Child(go, "Locked"));
        go.SetActive(true);
        return go.GetComponent<LevelItemController>();
    }

    private static void Click(LevelItemController level)
    {
        level.gameObject.SendMessage("OnBtnLevelClick", level.View.LevelButton);
        MenusHost.Frames(3);
    }

    [Fact]
    public void AnOpenLevelStartsWithItsMissionSet_ALockedOneDoesNot()
    {
        AppModel model = MenusHost.Start();
        model.GetLevelItemByLevelName("2.3").Status = LevelStatus.Unlocked;
        MenusHost.Go<MapSceneController>();
        LevelItemController locked = Level("2.4");
        LevelItemController open = Level("2.3");
        MenusHost.Frames(1);
        Assert.True(locked.transform.Find("Locked").gameObject.activeSelf);
        Assert.False(open.transform.Find("Locked").gameObject.activeSelf);

        Click(locked);
        Assert.Equal("MapScene", MenusHost.ActiveScene);
        Assert.NotEqual(typeof(QuietLawn_2_4), model.MissionSetting.Mission);
        Assert.NotSame(locked, LevelItemController.SelectedLevel);

        Click(open);
        Assert.Equal(typeof(QuietLawn_2_3), model.MissionSetting.Mission);
        Assert.Equal(new[] { "BaseLoadingScene", "BackpackScene" }, MenusHost.Loaded.GetRange(MenusHost.Loaded.Count - 2, 2).ToArray());
        Assert.Same(open.Model, LevelItemController.SelectedLevel.Model);
    }

    [Fact]
    public void WhileNewContentDownloads_TheLevelsTakeNoClick_AndTakeThemAgainAfter()
    {
        AppModel model = MenusHost.Start();
        model.GetLevelItemByLevelName("2.3").Status = LevelStatus.Completed;
        MenusHost.Go<MapSceneController>();
        LevelItemController level = Level("2.3");
        level.View.LevelButton.gameObject.AddComponent<BoxCollider>();
        GameObject go = MenusHost.Object("PopupLoadingNewContent", typeof(PopupLoadingNewContentView));
        PopupLoadingNewContentView download = go.GetComponent<PopupLoadingNewContentView>();
        download.progressBar = MenusHost.Child(go, "progress").AddComponent<tk2dUIProgressBar>();
        go.SetActive(true);
        MenusHost.Frames(1);

        download.Show();
        Assert.False(level.View.enabled);
        Assert.False(level.View.LevelButton.GetComponent<BoxCollider>().enabled);
        Click(level);
        Assert.Equal("MapScene", MenusHost.ActiveScene);

        // Nothing is downloading, so the popup hides itself on its next frame.
        MenusHost.Frames(1);
        Assert.False(go.activeSelf);
        Assert.True(level.View.enabled);
        Click(level);
        Assert.Equal("BackpackScene", MenusHost.LastLoaded);
    }
}

/*
 * Tests the map scene's levels as the remote and the download popup see them. Level builds an
 * inactive level with its view, controller, button and remote element, wires the private fields by
 * name and activates it. Click and Press drive a level by a button click or a key, each followed
 * by frames so the scene can react. The first test moves the focus over a completed, an unlocked
 * and a locked level, checking that the rewards label and the camera follow, and that Return goes
 * on only from an open level. The second test checks that the levels ignore clicks while the
 * download popup is shown.
 */
using System.Collections.Generic;
using CytaVan.Core.Input.Window;
using Mivezo.App;
using Mivezo.Domain.Game.UI;
using Mivezo.Scene;
using Mivezo.Scene.Game;
using Mivezo.UI.Game;
using Mivezo.UI.MapMenu;
using Mivezo.UI.Popup;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MapTests
{
    // A level of the map as the map scene holds it: its controller and view, its name, its button
    // (sending its click to the level) and the remote's element on it.
    internal static LevelItemController Level(string levelName, int order = 0)
    {
        GameObject go = MenusHost.Object("Level " + levelName, typeof(LevelItemView), typeof(LevelItemController), typeof(InputWindowLevelElement));
        LevelItemView view = go.GetComponent<LevelItemView>();
        Scene.Set(go.GetComponent<LevelItemController>(), "_levelName", levelName);
        tk2dButton button = MenusHost.Child(go, "btnLevel").AddComponent<tk2dButton>();
        // The button sends OnBtnLevelClick to the level's own object, so a simulated click reaches
        // the handler of that name there.
        button.targetObject = go;
        button.messageName = "OnBtnLevelClick";
        Scene.Set(view, "_levelButton", button);
        Scene.Set(view, "_lockedState", MenusHost.Child(go, "Locked"));
        InputWindowLevelElement element = go.GetComponent<InputWindowLevelElement>();
        Scene.Set(element, "_button", button);
        Scene.Set(element, "_levelItemView", view);
        // order sets the element's place for the remote. The first test passes 0, 1 and 2, so Down
        // goes from 1.1 to 2.1 to 3.1.
        Scene.Set(element, "_orderID", order);
        Scene.Set(element, "_glows", new List<GameObject>());
        go.SetActive(true);
        return go.GetComponent<LevelItemController>();
    }

    internal static void Click(LevelItemController level)
    {
        level.View.LevelButton.SimulateClick();
        MenusHost.Frames(3);
    }

    private static void Press(KeyCode key)
    {
        EngineHost.PressKey(key);
        MenusHost.Frames(1);
        EngineHost.ReleaseKey(key);
        MenusHost.Frames(1);
    }

    [Fact]
    public void TheRemoteBrowsesTheLevelsAndTheirRewards_EnterGoesOnFromAnOpenLevelOnly()
    {
        AppModel model = MenusHost.Start();
        model.GetLevelItemByLevelName("1.1").Status = LevelStatus.Completed;
        model.GetLevelItemByLevelName("2.1").Status = LevelStatus.Unlocked;
        new GameObject("InputWindowController").AddComponent<InputWindowController>();
        MenusHost.Go<MapSceneController>();
        GameObject rewards = MenusHost.Object("Rewards", typeof(RewardsView), typeof(RewardsController));
        TextMesh coins = MenusHost.Child(rewards, "lblCoins").AddComponent<TextMesh>();
        Scene.Set(rewards.GetComponent<RewardsView>(), "_coins", coins);
        Scene.Set(rewards.GetComponent<RewardsView>(), "_gems", MenusHost.Child(rewards, "lblGems").AddComponent<TextMesh>());
        rewards.SetActive(true);
        LevelItemController first = Level("1.1", 0);
        LevelItemController open = Level("2.1", 1);
        // Placed at x = 5 so the camera check below can see the camera move over this level.
        open.transform.position = new Vector3(5f, 0f, 0f);
        LevelItemController locked = Level("3.1", 2);
        InputWindowView map = MenusHost.Object("Map", typeof(InputWindowView)).GetComponent<InputWindowView>();
        Scene.Set(map, "_elements", new List<InputWindowElement> { first.GetComponent<InputWindowLevelElement>(), open.GetComponent<InputWindowLevelElement>(), locked.GetComponent<InputWindowLevelElement>() });
        map.gameObject.SetActive(true);
        MenusHost.Frames(1);
        // 3.1 has no status set and shows its locked state; 2.1 is unlocked and does not.
        Assert.True(locked.transform.Find("Locked").gameObject.activeSelf);
        Assert.False(open.transform.Find("Locked").gameObject.activeSelf);

        // The focus comes on the first level and its rewards are shown; the focus moves, the
        // rewards follow and the camera comes over the level, and the player stays on the map.
        Assert.Same(first, LevelItemController.SelectedLevel);
        Assert.Equal("250", coins.text);
        // After Down the focus is on 2.1, its rewards read 300 and the camera's x matches the
        // level's 5.
        Press(KeyCode.DownArrow);
        Assert.Same(open, LevelItemController.SelectedLevel);
        Assert.Equal("300", coins.text);
        Assert.Equal(5f, Camera.main.transform.position.x);
        Press(KeyCode.DownArrow);
        // Return on the locked level does nothing. The focus and the scene stay, and that level's
        // rewards read 0.
        Press(KeyCode.Return);
        Assert.Same(locked, LevelItemController.SelectedLevel);
        Assert.Equal("0", coins.text);
        Press(KeyCode.UpArrow);
        Assert.Same(open, LevelItemController.SelectedLevel);
        Assert.Equal("MapScene", MenusHost.ActiveScene);

        Press(KeyCode.Return);
        MenusHost.Frames(2);
        Assert.Equal(typeof(QuietLawn_2_1), model.MissionSetting.Mission);
        // Going on from the open level sets the model's mission, then loads the loading scene
        // followed by the backpack scene.
        Assert.Equal(new[] { "BaseLoadingScene", "BackpackScene" }, MenusHost.Loaded.GetRange(MenusHost.Loaded.Count - 2, 2).ToArray());
    }

    [Fact]
    public void WhileNewContentDownloads_TheLevelsTakeNoClick_AndTakeThemAgainAfter()
    {
        AppModel model = MenusHost.Start();
        model.GetLevelItemByLevelName("2.3").Status = LevelStatus.Completed;
        MenusHost.Go<MapSceneController>();
        LevelItemController level = Level("2.3");
        // The collider lets the test check that the download popup turns the button's collider
        // off.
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
        // Once the popup has hidden itself, clicks reach the level again and lead on to the
        // backpack scene.
        Click(level);
        Click(level);
        Assert.Equal("BackpackScene", MenusHost.LastLoaded);
    }
}

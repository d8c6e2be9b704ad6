/*
 * Drives game start-up through EngineHost on fresh temporary data folders and checks the scene
 * order, launch counting, sign-in, the tutorial achievement and back-key handling. Launch records
 * each scene name the host hands to its loader callback before the scene is filled, so tests
 * compare _loaded with the expected order. Tests that need the tutorial marked done first start
 * the host without resources to write that PlayerPrefs key, then launch on the same folder.
 */
using System.Collections.Generic;
using System.IO;
using CytaVan.UI;
using Mivezo.Scene;
using Mivezo.UI.Popup;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in the "Engine" collection do not run in parallel with each other, which matters because
/// they share the static EngineHost and PlayerPrefs.
/// </summary>
[Collection("Engine")]
public class StartTests
{
    /// <summary>
    /// Cleared at the start of each Launch, so it holds only the scenes of the latest launch.
    /// </summary>
    private readonly List<string> _loaded = new List<string>();

    private static string NewDataFolder()
    {
        // A random name gives each test its own folder, so PlayerPrefs carry over only when a test
        // reuses the folder itself.
        return Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
    }

    // Starts the game as the host does, on the given data folder, and runs two seconds of frames.
    private void Launch(string dataPath)
    {
        _loaded.Clear();
        EngineHost.Start(Program.FindResources(), dataPath, name =>
        {
            _loaded.Add(name);
            Program.FillScene(name);
        });
        EngineHost.SetPlatform(Program.Platform);
        EngineHost.LoadScene(Program.FirstScene);
        // 60 frames of 1/30 s each make the two seconds.
        EngineHost.RunFrames(60, 1f / 30f);
        EngineHost.Quit();
    }

    [Fact]
    public void FirstLaunchSignsInCountsOneAndGoesToTheTutorial_TheNextCountsTwo()
    {
        string data = NewDataFolder();
        Launch(data);
        Assert.Equal(new[] { "SplashScene", "BaseLoadingScene", "0_1_ShaneTutor" }, _loaded);
        Assert.Equal(1, PlayerPrefs.GetInt("LaunchCount"));
        Assert.True(PlayFab.PlayFabClientAPI.IsClientLoggedIn());
        Assert.Equal(100.0, GooglePlayGames.PlayGamesHost.Achievements["ACHIEVEMENT_ID_TUTORIAL"]);

        // Same folder, so the stored LaunchCount goes from 1 to 2.
        Launch(data);
        Assert.Equal(2, PlayerPrefs.GetInt("LaunchCount"));
    }

    [Fact]
    public void WithTheTutorialKeyTheMainSceneIsNext()
    {
        string data = NewDataFolder();
        EngineHost.Start(null, data, null);
        // The key is the tutorial class's type name, and any launch on this folder reads it as
        // already done.
        PlayerPrefs.SetInt(typeof(Mivezo.Scene.Game.ShaneTutor_0_1).Name, 1);
        PlayerPrefs.Save();

        Launch(data);
        Assert.Equal("MainScene", _loaded[_loaded.Count - 1]);
    }

    [Fact]
    public void BackInTheMainSceneAsksToQuit_AndAnOpenPopupTakesTheNextBack()
    {
        string data = NewDataFolder();
        EngineHost.Start(null, data, null);
        PlayerPrefs.SetInt(typeof(Mivezo.Scene.Game.ShaneTutor_0_1).Name, 1);
        PlayerPrefs.Save();
        Launch(data);
        PopupConfirmView popup = new GameObject("PopupConfirm").AddComponent<PopupConfirmView>();
        int backEvents = 0;
        System.Action count = () => backEvents++;
        MivezoSceneController.OnBackEvent += count;

        // The first back raises OnBackEvent and opens the confirm popup; the second is taken by
        // the open popup, so the count stays at 1 and the popup closes.
        PressBack();
        Assert.Equal(1, backEvents);
        Assert.True(popup.gameObject.activeSelf);
        Assert.True(PopupManager.Instance.IsShowing);

        PressBack();
        Assert.Equal(1, backEvents);
        Assert.False(popup.gameObject.activeSelf);
        Assert.False(PopupManager.Instance.IsShowing);
        // The event is reached through the type, so the handler would keep counting in later tests
        // if left attached.
        MivezoSceneController.OnBackEvent -= count;
    }

    private static void PressBack()
    {
        // Press and release each get their own frame, so the game sees one whole press.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrames(1, 1f / 30f);
        EngineHost.ReleaseKey(KeyCode.Escape);
        EngineHost.RunFrames(1, 1f / 30f);
    }
}

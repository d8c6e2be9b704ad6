/*
 * Drives the input manager with real key presses and records each event it raises, in order, as a
 * short string in one list. Tap holds a key for one frame and releases it the next. Each test then
 * compares the recorded list with the sequence it expects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CytaVan.Core.Input;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class KeyboardInputTests
{
    private readonly List<string> _heard = new List<string>();

    public KeyboardInputTests()
    {
        EngineHost.Start(Scene.ResourcesFolder, Path.Combine(Path.GetTempPath(), "input-" + Guid.NewGuid().ToString("N")), null);
        InputManager input = InputManager.Instance;
        // Each entry joins the event kind and its argument, such as "down Up" or "move 0,1", which
        // are the exact strings the assertions compare.
        input.OnButtonDownEvent += e => _heard.Add("down " + e);
        input.OnButtonUpEvent += e => _heard.Add("up " + e);
        input.OnJoysticOnMove_movement += axis => _heard.Add("move " + axis.x + "," + axis.y);
        input.OnJoysticOnMoveEnd_movement += () => _heard.Add("stop");
        input.SkipTutorEvent += () => _heard.Add("skip");
    }

    private void Tap(KeyCode key)
    {
        EngineHost.PressKey(key);
        Scene.Frames(1);
        EngineHost.ReleaseKey(key);
        Scene.Frames(1);
    }

    [Fact]
    public void ArrowKeyMovesAndIsAButtonThenEscapeSkipsTheTutorial()
    {
        Tap(KeyCode.UpArrow);
        Tap(KeyCode.Escape);

        // A tap spans two frames. The axis is reported twice before the button-up and the end of
        // movement.
        Assert.Equal(new[] { "down Up", "move 0,1", "move 0,1", "up Up", "stop", "skip" }, _heard);
    }

    [Fact]
    public void DisabledSceneGetsButtonsButNoMovementUntilEnabledAgain()
    {
        Type cutScene = typeof(KeyboardInputTests);
        // Turning events off for a type holds back only movement. Button events still come
        // through, as the first assertion shows.
        InputManager.Instance.DisableInputEvents(cutScene);
        Tap(KeyCode.LeftArrow);

        Assert.Equal(new[] { "down Left", "up Left" }, _heard);

        _heard.Clear();
        InputManager.Instance.EnableInputEvents(cutScene);
        Tap(KeyCode.LeftArrow);

        Assert.Equal(new[] { "down Left", "move -1,0", "move -1,0", "up Left", "stop" }, _heard);
    }

    [Fact]
    public void TwoArrowKeysDownTogether_EachIsReleasedInTurn()
    {
        EngineHost.PressKey(KeyCode.UpArrow);
        EngineHost.PressKey(KeyCode.DownArrow);
        Scene.Frames(1);
        EngineHost.ReleaseKey(KeyCode.UpArrow);
        Scene.Frames(2);
        EngineHost.ReleaseKey(KeyCode.DownArrow);
        Scene.Frames(1);

        Assert.Contains("up Up", _heard);
        Assert.Contains("up Down", _heard);
    }
}

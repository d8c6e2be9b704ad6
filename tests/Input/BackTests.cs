/*
 * Checks that on tvOS the controller's menu button works as the remote's Back when popups are
 * open. With two popups shown, each press closes the one on top. Over the two presses the
 * skip-tutorial event fires once.
 */
using System;
using System.IO;
using CytaVan.Core.Input;
using CytaVan.UI;
using EasyInput.Core;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class BackTests
{
    public BackTests()
    {
        // Each test gets its own temporary folder named by a fresh GUID, so files saved by an
        // earlier test are not read back.
        EngineHost.Start(Scene.ResourcesFolder, Path.Combine(Path.GetTempPath(), "back-" + Guid.NewGuid().ToString("N")), null);
        // tvOS is chosen so that the menu button counts as the Back press this test is about.
        EngineHost.SetPlatform(RuntimePlatform.tvOS);
    }

    private static PopupView Show(string name)
    {
        PopupView popup = Scene.Inactive<PopupView>(name);
        popup.gameObject.SetActive(true);
        return popup;
    }

    [Fact]
    public void RemotesMenuButtonClosesThePopupOnTopFirst()
    {
        int skips = 0;
        InputManager.Instance.SkipTutorEvent += () => skips++;
        // The scene's back, as MivezoSceneController wires it: an open popup takes it first.
        InputManager.Instance.BackBtnEvent += PopupManager.Instance.CloseCurrentPopup;
        PopupView shop = Show("shop");
        // Shown after shop, so confirm is the popup on top and is the one the first press must
        // close.
        PopupView confirm = Show("confirm");

        EasyInputHelper.Click(EasyInputConstants.CONTROLLER_BUTTON.MenuButton);

        Assert.True(shop.gameObject.activeSelf);
        Assert.False(confirm.gameObject.activeSelf);
        Assert.Same(shop, PopupManager.Instance.GetCurrentPopup());

        EasyInputHelper.Click(EasyInputConstants.CONTROLLER_BUTTON.MenuButton);

        Assert.False(PopupManager.Instance.IsShowing);
        Assert.Equal(1, skips);
    }
}

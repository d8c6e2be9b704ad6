/*
 * Tests focus and clicks on menus built at run time, driven by the arrow keys and Return. Menu
 * builds an inactive view whose buttons each forward a click to their own MessageReceiver, and the
 * receivers are kept in creation order so Opened can read how many times each button was clicked.
 * The view's private fields are set before it is activated, so it wakes with its elements in
 * place. The second test checks that a popup's menu takes the focus and that closing the popup
 * returns focus to the scene's menu where it was.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CytaVan.Core.Input;
using CytaVan.Core.Input.Window;
using CytaVan.UI;
using Mivezo.Scene;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class RemoteNavigationTests
{
    private readonly List<MessageReceiver> _receivers = new List<MessageReceiver>();

    public RemoteNavigationTests()
    {
        EngineHost.Start(Scene.ResourcesFolder, Path.Combine(Path.GetTempPath(), "remote-" + Guid.NewGuid().ToString("N")), null);
        InputManager input = InputManager.Instance;
        InputWindowController controller = InputWindowController.Instance;
        // What a scene controller does once its scene has loaded.
        SceneLoader.OnSceneChanged();
    }

    // A menu of buttons, one under another, each opening its own door when clicked.
    private InputWindowView Menu(string name, int buttons, Transform parent = null)
    {
        InputWindowView view = Scene.Inactive<InputWindowView>(name);
        view.transform.SetParent(parent, false);
        List<InputWindowElement> elements = new List<InputWindowElement>();
        for (int i = 0; i < buttons; i++)
        {
            GameObject item = Scene.Object(name + " button " + i);
            item.transform.SetParent(view.transform, false);
            InputWindowElement element = item.AddComponent<InputWindowElement>();
            // Using i makes the element order match creation order, so one Down moves focus from
            // button 0 to button 1.
            Scene.Set(element, "_orderID", i);
            Scene.Set(element, "_glows", new List<GameObject>());
            MessageReceiver door = Scene.Object("door").AddComponent<MessageReceiver>();
            _receivers.Add(door);
            tk2dButton button = item.AddComponent<tk2dButton>();
            button.targetObject = door.gameObject;
            button.messageName = "OpenDoor";
            elements.Add(element);
        }
        Scene.Set(view, "_elements", elements);
        return view;
    }

    private static void Press(KeyCode key)
    {
        EngineHost.PressKey(key);
        Scene.Frames(1);
        EngineHost.ReleaseKey(key);
        Scene.Frames(1);
    }

    private int[] Opened()
    {
        // There is one count per button across every menu built in the test, in creation order:
        // the scene's buttons come first, then the popup's.
        return _receivers.ConvertAll(r => r.Received).ToArray();
    }

    [Fact]
    public void DownMovesFocusToTheNextButtonAndEnterClicksIt()
    {
        InputWindowView menu = Menu("menu", 3);
        menu.gameObject.SetActive(true);
        Assert.True(menu.OrderedElements.First.Value.IsSelected);

        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);

        Assert.True(menu.GetLastSelectedElement().Value.IsSelected);
        Assert.Equal(1, menu.GetLastSelectedElement().Value.OrderID);
        // Down moved the focus to button 1 and Return clicked it once; the other two doors were
        // not clicked.
        Assert.Equal(new[] { 0, 1, 0 }, Opened());
    }

    [Fact]
    public void PopupsViewTakesTheFocusAndGivesItBackWhenClosed()
    {
        InputWindowView scene = Menu("scene", 2);
        scene.gameObject.SetActive(true);
        Press(KeyCode.DownArrow);

        PopupView popup = Scene.Inactive<PopupView>("popup");
        Menu("popup menu", 1, popup.transform).gameObject.SetActive(true);
        popup.gameObject.SetActive(true);
        Press(KeyCode.Return);
        popup.Close();
        Press(KeyCode.Return);

        // The receivers are scene button 0, scene button 1 and the popup's button. Return inside
        // the popup clicks its only button. After Close, Return reaches scene button 1 again,
        // where Down left the focus, so the counts are 0, 1, 1.
        Assert.Equal(new[] { 0, 1, 1 }, Opened());
    }
}

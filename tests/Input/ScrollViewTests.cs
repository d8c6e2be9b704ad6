/*
 * Checks the scroll view with a ten-row level list whose rows record the index they were last
 * given. With a one-by-one visible area and top-left alignment, the list should lay out five rows
 * down the view. After scrolling to row 7, the active rows should show levels 6 to 9.
 */
using System;
using System.IO;
using System.Linq;
using CytaVan.UI.View.ScrollView;
using UnityEngine;
using Xunit;

// A list of levels as a screen would make it: the row count and what each row shows.
public class LevelList : ScrollViewController<LevelRow>
{
    public int Levels = 10;

    protected override int Count
    {
        get { return Levels; }
    }

    protected override void OnItemChanged(LevelRow item, int index)
    {
        item.Level = index;
    }
}

public class LevelRow : MonoBehaviour
{
    public int Level = -1;
}

[Collection("Engine")]
public class ScrollViewTests
{
    public ScrollViewTests()
    {
        EngineHost.Start(Scene.ResourcesFolder, Path.Combine(Path.GetTempPath(), "scroll-" + Guid.NewGuid().ToString("N")), null);
    }

    [Fact]
    public void ListLaysOutItsRowsAndScrollsToAGivenOne()
    {
        LevelList list = Scene.Inactive<LevelList>("levels");
        Scene.Set(list, "_alignment", Alignment.TopLeft);
        Scene.Set(list, "_visibleWidth", 1f);
        Scene.Set(list, "_visibleHeigh", 1f);
        Scene.Set(list, "_itemPrefab", Scene.Object("row").AddComponent<LevelRow>().gameObject);
        list.gameObject.SetActive(true);

        list.Rebuild();
        LevelRow[] rows = list.GetComponentsInChildren<LevelRow>();

        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, rows.Select(r => r.Level));
        // Rows step 0.25 down from the top, so y is -0.25 times the row's place: the fifth row
        // sits at -1.
        Assert.Equal(new[] { 0f, -0.25f, -0.5f, -0.75f, -1f }, rows.Select(r => r.transform.position.y));

        list.SetCurrentItem(7);
        list.Rebuild();
        Scene.Frames(2);

        // Only the rows still active are checked. After the scroll they show 6 to 9, the last four
        // of the ten levels.
        Assert.Equal(new[] { 6, 7, 8, 9 }, rows.Where(r => r.gameObject.activeSelf).Select(r => r.Level));
        Assert.Equal(0.125f, rows[0].transform.position.x);
    }
}

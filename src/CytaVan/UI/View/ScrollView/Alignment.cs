namespace CytaVan.UI.View.ScrollView
{
    /// <summary>
    /// Where a scroll view's transform sits on its visible area.
    /// </summary>
    public enum Alignment
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}

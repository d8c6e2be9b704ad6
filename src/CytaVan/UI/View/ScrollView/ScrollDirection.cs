namespace CytaVan.UI.View.ScrollView
{
    public enum ScrollDirection
    {
        Vertical,
        Horizontal
    }
}

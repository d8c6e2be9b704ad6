namespace CytaVan.Utils
{
    /// <summary>
    /// The screen's shape: 4:3 (iPad), 3:2 (older iPhone) or 16:9.
    /// </summary>
    public enum AspectRation
    {
        e16x9,
        e4x3,
        e3x2
    }
}

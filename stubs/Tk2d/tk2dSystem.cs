// Stand-in for 2D Toolkit's system settings: the asset platform ("1x", "2x", ...) that sprites load for.
public class tk2dSystem
{
    public static string CurrentPlatform { get; set; } = "";
}

// Stand-in for 2D Toolkit (tk2d): the system settings; the platform names which asset set (1x, 2x) sprites load.
public class tk2dSystem
{
    private static string _currentPlatform = string.Empty;

    public static string CurrentPlatform
    {
        get { return _currentPlatform; }
        set { _currentPlatform = value ?? string.Empty; }
    }
}

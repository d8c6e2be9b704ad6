// Stand-in for Master Audio (DarkTonic.MasterAudio): only its namespace, which the game names in a using and takes nothing from.
namespace DarkTonic.MasterAudio
{
    // An empty namespace would not reach another assembly.
    internal static class NamespaceMarker
    {
    }
}

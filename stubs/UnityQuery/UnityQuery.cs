// Stand-in for unityQuery: only its namespace, which the game names in a using and takes nothing from.
namespace unityQuery
{
    // An empty namespace would not reach another assembly.
    internal static class NamespaceMarker
    {
    }
}

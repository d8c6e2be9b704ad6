// Stand-in for 2D Toolkit (tk2d): its runtime namespaces, which the game names in a using.
namespace tk2dRuntime
{
    // An empty namespace would not reach another assembly.
    internal static class NamespaceMarker
    {
    }
}

namespace tk2dRuntime.TileMap
{
    internal static class NamespaceMarker
    {
    }
}

// Stand-in for the Prime31 plugins: only their namespace, which the game names in a using.
namespace Prime31
{
    // An empty namespace would not reach another assembly.
    internal static class NamespaceMarker
    {
    }
}

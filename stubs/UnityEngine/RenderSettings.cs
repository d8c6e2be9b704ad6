// Stand-in for the Unity engine: the scene's render settings. Nothing is rendered; what is set is kept.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
    }
}

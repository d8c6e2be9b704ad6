// Stand-in for the Unity engine: TextMesh, a 3D text. Nothing is drawn; it keeps its text and colour.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }
}

// Stand-in for Unity's UI (UnityEngine.UI): Image. Nothing is drawn; it keeps its colour.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }
}

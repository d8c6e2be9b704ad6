// Stand-in for the Unity engine: RectTransform (a Transform of the UI) and RectTransformUtility.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return (object)cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }
}

// Stand-in for the Unity engine: AudioListener. Nothing is heard; the volume is kept.
namespace UnityEngine
{
    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }
}

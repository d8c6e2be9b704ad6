// Stand-in for the Unity engine: AudioClip and AudioSource. No sound is played: a source keeps its clip and
// whether it was told to play.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}

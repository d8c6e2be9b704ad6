// Stand-in for the Unity engine: the legacy Animation component and AnimationClip. Clips are not
// sampled: Play only records that the current clip, or the named one, is playing, and Stop that none is.
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public sealed class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }

        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = (object)clip != null;
            return isPlaying;
        }

        public bool Play(string animation)
        {
            isPlaying = !string.IsNullOrEmpty(animation);
            return isPlaying;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}

// Stand-in for the Unity engine: the legacy Animation component and AnimationClip. Clips are not
// sampled: Play only records that the current clip is playing.
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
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
    }
}

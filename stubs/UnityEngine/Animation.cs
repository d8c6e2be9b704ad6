// Stand-in for the Unity engine: the legacy Animation component and AnimationClip. Clips are not
// sampled: Play only records which clip is playing.
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
    }

    public sealed class Animation : Behaviour
    {
        private readonly System.Collections.Generic.Dictionary<string, AnimationClip> _clips = new System.Collections.Generic.Dictionary<string, AnimationClip>();

        public AnimationClip clip { get; set; }

        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = (object)clip != null;
            return isPlaying;
        }

        // Plays the clip of that name among the component's clips; with none of that name, nothing plays.
        public bool Play(string animation)
        {
            AnimationClip named;
            if (animation == null || !_clips.TryGetValue(animation, out named))
            {
                return false;
            }
            clip = named;
            return Play();
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            _clips[newName] = clip;
        }
    }
}

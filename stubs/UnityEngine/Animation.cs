// Stand-in for the Unity engine: the legacy Animation component and AnimationClip. Clips are not
// sampled: Play only records that the current clip, or the named one, is playing, and Stop that none is.
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AnimationState
    {
        public float speed { get; set; } = 1f;
    }

    public sealed class Animation : Behaviour
    {
        private readonly System.Collections.Generic.Dictionary<string, AnimationClip> _clips = new System.Collections.Generic.Dictionary<string, AnimationClip>();
        private readonly System.Collections.Generic.Dictionary<string, AnimationState> _states = new System.Collections.Generic.Dictionary<string, AnimationState>();

        // The scene's clips are not loaded, so a clip's state is made when it is first named; it keeps its speed.
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!_states.TryGetValue(name, out state))
                {
                    state = new AnimationState();
                    _states[name] = state;
                }
                return state;
            }
        }

        public AnimationClip clip { get; set; }

        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = (object)clip != null;
            return isPlaying;
        }

        // A clip of that name among the component's clips becomes its current clip.
        public bool Play(string animation)
        {
            AnimationClip named;
            if (animation != null && _clips.TryGetValue(animation, out named))
            {
                clip = named;
            }
            isPlaying = !string.IsNullOrEmpty(animation);
            return isPlaying;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            _clips[newName] = clip;
        }
    }
}

// Stand-in for the Unity engine: Light. Nothing is lit; the light keeps what is set.
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }
}

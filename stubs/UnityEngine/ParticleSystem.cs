// Stand-in for the Unity engine: particle systems and gradients. Nothing is emitted or drawn; they keep what
// is set and whether they are playing.
namespace UnityEngine
{
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; set; } = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys { get; set; } = new GradientAlphaKey[0];

        /// <summary>
        /// This stub keeps the caller's arrays, so later changes to them show here, while Unity
        /// copies the keys.
        /// </summary>
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
    }

    public class ParticleSystem : Component
    {
        private bool _isPlaying = true;
        private readonly ColorOverLifetimeModule _colorOverLifetime = new ColorOverLifetimeModule();

        public int maxParticles { get; set; } = 1000;

        public bool loop { get; set; } = true;

        public ColorOverLifetimeModule colorOverLifetime
        {
            get { return _colorOverLifetime; }
        }

        /// <summary>
        /// Only sets the flag and emits nothing, while Unity starts emitting particles.
        /// </summary>
        public void Play()
        {
            _isPlaying = true;
        }

        public void Stop()
        {
            _isPlaying = false;
        }

        public struct MinMaxGradient
        {
            public Gradient gradient;

            public MinMaxGradient(Gradient gradient)
            {
                this.gradient = gradient;
            }
        }

        public class ColorOverLifetimeModule
        {
            public MinMaxGradient color { get; set; }
        }
    }
}

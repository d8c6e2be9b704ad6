using UnityEngine;

namespace CytaVan.Core.Sound
{
    /// <summary>
    /// One sound being played, on an object of its own that goes when the sound ends.
    /// </summary>
    public class SoundItem : MonoBehaviour
    {
        public void Play(float length)
        {
            Destroy(gameObject, length);
        }
    }
}

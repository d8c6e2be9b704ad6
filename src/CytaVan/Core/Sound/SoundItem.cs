using UnityEngine;

namespace CytaVan.Core.Sound
{
    /// <summary>
    /// One sound being played, on an object of its own that goes when the sound ends.
    /// </summary>
    public class SoundItem : MonoBehaviour
    {
        private string _soundName;

        public string SoundName
        {
            get { return _soundName; }
        }

        public void Play(string soundName, float length)
        {
            _soundName = soundName;
            Destroy(gameObject, length);
        }
    }
}

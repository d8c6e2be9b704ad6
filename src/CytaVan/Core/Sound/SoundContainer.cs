using UnityEngine;

namespace CytaVan.Core.Sound
{
    /// <summary>
    /// A named sound that a scene gives to a unit or an object; it plays through the SoundManager once
    /// registered there.
    /// </summary>
    public class SoundContainer : MonoBehaviour
    {
        [SerializeField]
        private string _soundName;
        [SerializeField]
        private float _length = 1f;

        public string SoundName
        {
            get { return string.IsNullOrEmpty(_soundName) ? name : _soundName; }
        }

        public float Length
        {
            get { return _length; }
        }

        public void RegisterInSoundManager()
        {
            MonoSingleton<SoundManager>.Instance.Register(this);
        }

        public SoundItem Play()
        {
            return MonoSingleton<SoundManager>.Instance.Play(SoundName);
        }
    }
}

/*
 * Keeps the music and effects volumes as observable state: each setter stores the value and then
 * calls CommitAndNotify, even when the value is unchanged.
 */
using CytaVan.Domain;

namespace Mivezo.Domain.App.Settings
{
    /// <summary>
    /// The player's sound settings, from 0 (off) to 1.
    /// </summary>
    public class GameSetting : DomainObject
    {
        private float _musicVolume;
        private float _soundFxVolume;

        public float MusicVolume
        {
            get { return _musicVolume; }
            set
            {
                // The field is set before CommitAndNotify, so observers read the new volume.
                _musicVolume = value;
                CommitAndNotify();
            }
        }

        public float SoundFxVolume
        {
            get { return _soundFxVolume; }
            set
            {
                _soundFxVolume = value;
                CommitAndNotify();
            }
        }
    }
}

/*
 * Keeps SoundContainers by their sound name and, when a name is played, spawns a short-lived
 * SoundItem object at that container's position that lasts the container's length.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CytaVan.Core.Sound
{
    /// <summary>
    /// Plays the sounds registered with it by name; a name not registered plays nothing.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        private readonly Dictionary<string, SoundContainer> _sounds = new Dictionary<string, SoundContainer>();

        public void Register(SoundContainer container)
        {
            // A later container with the same sound name replaces the earlier one, so each name
            // plays exactly one container.
            _sounds[container.SoundName] = container;
        }

        public SoundItem Play(string soundName)
        {
            SoundContainer container;
            // The container == null check catches a registered container whose object has since
            // been destroyed; both misses return null.
            if (!_sounds.TryGetValue(soundName, out container) || container == null)
            {
                return null;
            }
            // The new object is named after the sound and is destroyed after container.Length
            // seconds, 1 by default.
            SoundItem item = new GameObject(soundName).AddComponent<SoundItem>();
            item.transform.position = container.transform.position;
            item.Play(container.Length);
            return item;
        }
    }
}

using System;
using UnityEngine;

namespace Mivezo.Game.Wave
{
    /// <summary>
    /// One wave of a level: the units it brings, and how long after the last wave is beaten it
    /// comes.
    /// </summary>
    [Serializable]
    public class WaveSettings
    {
        public GameObject[] units;

        public float delay;
    }
}

using CytaVan.Scene;
using UnityEngine;

namespace Mivezo.Scene.Game
{
    /// <summary>
    /// Story level 4-1.
    /// </summary>
    [SceneName("4_1_Deadweed")]
    public class Deadweed_4_1 : MivezoSceneController
    {
        // The ghosts that the level's triggers switch on and off as the player walks through.
        [SerializeField]
        private GameObject[] _mobs;

        public void EnableMobs()
        {
            SetMobsActive(true);
        }

        public void DisableMobs()
        {
            SetMobsActive(false);
        }

        private void SetMobsActive(bool active)
        {
            if (_mobs == null)
                return;
            foreach (var mob in _mobs)
            {
                if (mob != null)
                    mob.SetActive(active);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using Mivezo.Configuration;
using UnityEngine;

namespace Mivezo.Game.Units.Player
{
    /// <summary>
    /// The player's figure: of its armour models, only the one worn is shown.
    /// </summary>
    public class PlayerView : MonoBehaviour
    {
        [Serializable]
        public class ArmorView
        {
            public ArmorType Type;
            public GameObject View;
        }

        [SerializeField]
        private List<ArmorView> _armors = new List<ArmorView>();

        public void SetArmor(ArmorType type)
        {
            foreach (ArmorView armor in _armors)
            {
                if (armor.View != null)
                {
                    armor.View.SetActive(armor.Type == type);
                }
            }
        }
    }
}

/*
 * Serializable holder for a parent object and the coin and gem text meshes.
 */
using System;
using UnityEngine;

namespace Mivezo.UI.Multiplayer
{
    [Serializable]
    public class MissionRewards
    {
        public GameObject _parent;
        public TextMesh _coins;
        public TextMesh _gems;
    }
}

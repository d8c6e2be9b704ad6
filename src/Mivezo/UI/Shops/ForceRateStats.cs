/*
 * Holds two TextMesh references for the inspector and has no behaviour of its own.
 */
using UnityEngine;
using DG.Tweening;

namespace Mivezo.UI.Shops
{
    [System.Serializable]
    public class ForceRateStats : MonoBehaviour
    {
        public TextMesh TM;
        public TextMesh NewTM;
    }
}

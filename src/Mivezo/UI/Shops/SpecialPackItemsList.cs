/*
 * Holds the ordered element slots that SpecialPackItemView fills by index when it shows a pack.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    public class SpecialPackItemsList : MonoBehaviour
    {
        [SerializeField]
        public List<SpecialPackItemElementView> list = new List<SpecialPackItemElementView>();
    }
}

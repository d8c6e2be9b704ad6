using UnityEngine;

namespace Mivezo.Game.Item
{
    /// <summary>
    /// The show of what an item gave when it was picked up: its amount written over it.
    /// </summary>
    public class ItemShowAmountEvent : MonoBehaviour
    {
        public TextMesh _TextMesh;
    }
}

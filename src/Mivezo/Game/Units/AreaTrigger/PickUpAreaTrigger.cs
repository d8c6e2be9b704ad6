using System.Collections.Generic;
using Mivezo.Game.Item;
using UnityEngine;

namespace Mivezo.Game.Units.AreaTrigger
{
    /// <summary>
    /// The items within the player's reach: an item not yet picked up that enters the trigger is
    /// held until it leaves or is taken; Pop takes the nearest to the base transform.
    /// </summary>
    public class PickUpAreaTrigger : MonoBehaviour
    {
        private readonly List<Transform> _items = new List<Transform>();
        private Transform _baseTransform;

        public List<Transform> Items
        {
            get
            {
                _items.RemoveAll(IsGone);
                return _items;
            }
        }

        public void SetBaseTransform(Transform baseTransform)
        {
            _baseTransform = baseTransform;
        }

        /// <summary>
        /// The nearest item in reach, taken off the list; null when there is none.
        /// </summary>
        public Transform Pop()
        {
            List<Transform> items = Items;
            if (items.Count == 0)
            {
                return null;
            }
            Vector3 origin = _baseTransform != null ? _baseTransform.position : transform.position;
            Transform nearest = items[0];
            foreach (Transform item in items)
            {
                if ((item.position - origin).sqrMagnitude < (nearest.position - origin).sqrMagnitude)
                {
                    nearest = item;
                }
            }
            items.Remove(nearest);
            return nearest;
        }

        private static bool IsGone(Transform item)
        {
            if (item == null)
            {
                return true;
            }
            ItemController controller = item.GetComponentInChildren<ItemController>();
            return controller == null || controller.IsPickedUp;
        }

        private void OnTriggerEnter(Collider other)
        {
            Transform item = other.transform;
            if (!_items.Contains(item) && !IsGone(item))
            {
                _items.Add(item);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            _items.Remove(other.transform);
        }
    }
}

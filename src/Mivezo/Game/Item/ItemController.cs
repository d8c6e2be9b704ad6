using CytaVan.Core;
using Mivezo.Domain.Game.Units;
using UnityEngine;

namespace Mivezo.Game.Item
{
    /// <summary>
    /// An item lying in a level that a unit picks up once; it is gone once picked up.
    /// </summary>
    public abstract class ItemController : BaseMonoBehaviour
    {
        [SerializeField]
        private Transform _baseTransform;

        private bool _isPickedUp;

        /// <summary>
        /// The item's object in the level (the item's own, unless the scene names another).
        /// </summary>
        public Transform BaseTransform
        {
            get { return _baseTransform != null ? _baseTransform : Transform; }
        }

        public bool IsPickedUp
        {
            get { return _isPickedUp; }
        }

        public void PickUp(Unit unit)
        {
            if (_isPickedUp)
            {
                return;
            }
            _isPickedUp = true;
            OnPickUp(unit);
            Destroy(BaseTransform.gameObject);
        }

        protected abstract void OnPickUp(Unit unit);
    }
}

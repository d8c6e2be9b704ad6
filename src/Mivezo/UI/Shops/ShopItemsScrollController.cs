using System;
using System.Collections.Generic;
using CytaVan.UI;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// A shop tab's list of items, one under another, scrolled by its scroll controller: the item
    /// at the scroll's current row is the selected one, and clicking an item scrolls to it. The
    /// list tells its tab each time another item is selected; while the list is disabled the
    /// selection stays where it is.
    /// </summary>
    public class ShopItemsScrollController : MonoBehaviour
    {
        [SerializeField]
        private ScrollController _controller;

        /// <summary>
        /// The distance between two items of the list.
        /// </summary>
        [SerializeField]
        private float _itemHeight = 1f;

        private List<ShopItemController> _items = new List<ShopItemController>();

        private int _selectedIndex = -1;

        public event Action<ShopItemController> OnObjectSelected;

        public ScrollController Controller
        {
            get { return _controller; }
        }

        public List<ShopItemController> Items
        {
            get { return _items; }
        }

        private void Awake()
        {
            if (_controller == null)
            {
                _controller = GetComponent<ScrollController>();
            }
        }

        /// <summary>
        /// Shows these items in this order in place of the ones shown before, which are
        /// destroyed, and selects the item at the scroll's current row.
        /// </summary>
        public void ApplyModel(List<ShopItemController> items)
        {
            foreach (ShopItemController old in _items)
            {
                if (old != null && !items.Contains(old))
                {
                    old.OnClickEvent -= OnItemClick;
                    Destroy(old.gameObject);
                }
            }

            _items = new List<ShopItemController>(items);
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].transform.parent = transform;
                _items[i].OnClickEvent -= OnItemClick;
                _items[i].OnClickEvent += OnItemClick;
            }

            _controller.MaxValue = new Vector2(0f, Mathf.Max(0, _items.Count - 1));
            _selectedIndex = -1;
            Layout();
            Select(CurrentRow());
        }

        private void Update()
        {
            Layout();

            int row = CurrentRow();
            if (row != _selectedIndex)
            {
                Select(row);
            }
        }

        /// <summary>
        /// The row under the scroll's current value, within the list.
        /// </summary>
        private int CurrentRow()
        {
            return Mathf.Clamp(Mathf.RoundToInt(_controller.CurrentValue.y), 0, Mathf.Max(0, _items.Count - 1));
        }

        /// <summary>
        /// The item at the scroll's row sits at the list's origin, the others above and below it.
        /// </summary>
        private void Layout()
        {
            float scrolled = _controller.SmoothValue.y;
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].transform.localPosition = new Vector3(0f, (scrolled - i) * _itemHeight, 0f);
            }
        }

        private void Select(int index)
        {
            if (_items.Count == 0)
            {
                _selectedIndex = -1;
                return;
            }

            _selectedIndex = index;
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].IsSelected = i == index;
            }

            if (OnObjectSelected != null)
            {
                OnObjectSelected(_items[index]);
            }
        }

        /// <summary>
        /// A clicked item is scrolled to and selected at once, unless the list is disabled.
        /// </summary>
        private void OnItemClick(ShopItemController item)
        {
            int index = _items.IndexOf(item);
            if (!enabled || index < 0)
            {
                return;
            }

            _controller.FastGoto(new Vector2(0f, index));
            if (index != _selectedIndex)
            {
                Select(index);
            }
        }
    }
}

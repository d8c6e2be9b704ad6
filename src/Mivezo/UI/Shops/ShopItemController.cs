using System;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// One item of a shop tab's list. It holds its item of the shop model, tells the list when it
    /// is clicked, and knows whether it is the list's selected item. The kind of item it shows is
    /// told by its class, which tabs read to pick the panel that details it.
    /// </summary>
    public abstract class ShopItemController : MonoBehaviour
    {
        private object _model;

        private bool _isSelected;

        public event Action<ShopItemController> OnClickEvent;

        public object Model
        {
            get { return _model; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        /// <summary>
        /// Makes an item of the kind T showing the model, as a child of the parent (the tab's
        /// list), which lays it out; its button sends the click to it.
        /// </summary>
        public static T Create<T>(object model, Transform parent) where T : ShopItemController
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;

            tk2dButton button = go.AddComponent<tk2dButton>();
            button.targetObject = go;
            button.messageName = "OnClick";

            T item = go.AddComponent<T>();
            item.ApplyModel(model);
            return item;
        }

        public void ApplyModel(object model)
        {
            _model = model;
        }

        /// <summary>
        /// The item's button sends this message when it is clicked.
        /// </summary>
        private void OnClick()
        {
            if (OnClickEvent != null)
            {
                OnClickEvent(this);
            }
        }
    }
}

/*
 * Keeps a shop tab's scroll position across disable and enable. OnDisable saves where the scroll
 * controller was, and GotoLastScrollValue later jumps back there, unless a non-zero
 * LastUnlockedValue was set, in which case it scrolls to that value once.
 */
using UnityEngine;
using tk2dRuntime.TileMap;
using tk2dRuntime;
 
using CytaVan.Core.Managers.Google;
using Mivezo.App;
using Mivezo.UI.Popup;
using Mivezo.UI.Common;
using CytaVan.Core.Input;
using Mivezo.Configuration;
using Mivezo.Domain.Configuration;
using Mivezo.Scene;
using Mivezo.Domain;
using Mivezo.Domain.Shops;
using Mivezo.Domain.Inventory;
using CytaVan;
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.Domain.Game.UI;

namespace Mivezo.UI.Shops
{
    public class ShopTabView : UIView
    {
        [SerializeField]
        private ShopItemsScrollController _shopItemsScroll;

		/// <summary>
		/// When non-zero, the next GotoLastScrollValue uses it as the y scroll position in place of
		/// the saved one.
		/// </summary>
		private int _lastUnlockedValue;
        public ShopItemsScrollController ShopItemsScrollScontroller
        {
            get { return _shopItemsScroll; }
        }
		
 		private Vector2 _lastScrollValue = Vector2.zero;
        public Vector2 LastScrollValue
        {
            get { return _lastScrollValue; }
            set
            {
                _lastScrollValue = value;
            }
        }
        public int LastUnlockedValue
        {
            get { return _lastUnlockedValue; }
            set
            {
                _lastUnlockedValue = value;
            }
        }
        protected virtual void OnDisable()
        {
            if (_shopItemsScroll != null)
            {
                // Records the scroll position at the moment the tab is hidden.
                _lastScrollValue = _shopItemsScroll.Controller.CurrentValue;
            }
        }
        public void GotoLastScrollValue()
        {
            if (_shopItemsScroll != null)
            {
				// The unlocked value is used once and then cleared. For example, with
				// LastUnlockedValue = 3 the scroll is set to (0, 3), and the next call returns to
				// the saved position through FastGoto.
				if (_lastUnlockedValue != 0)
				{
					_shopItemsScroll.Controller.CurrentValue = new Vector2(0f, _lastUnlockedValue);
					_lastUnlockedValue = 0;
				}else{
                	_shopItemsScroll.Controller.FastGoto(_lastScrollValue);
				}
            }
        }
		
		[SerializeField]
        private GameObject _badge;
		
		public GameObject Badge { get {return _badge;} }
    }
}

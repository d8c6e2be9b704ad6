/*
 * Builds a centered horizontal row of purchase cards when it is created. It clones the item prefab
 * `_count` times, spaces the copies `_itemWidth` apart and gives each card the next product of the
 * configured category.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using CytaVan.Core;
using CytaVan.UI;
using DG.Tweening;
using CytaVan.InAppPurchases;
namespace Mivezo.UI.Shops {
	public class InAppLineController : UIController<UIView>
	{
		[SerializeField]
		int _count = 1;
		[SerializeField]
		GameObject _itemPrefab;
		[SerializeField]
		float _itemWidth;
		[SerializeField]
		InAppPurchase.InAppCategory _category;
		
		List<InAppItemController> _items;
		
		protected override void OnCreate()
		{
			// Without a prefab the list is never created, so `GetItem` cannot be called on this
			// row.
			if (_itemPrefab == null) return;
			_items = new List<InAppItemController>();
			// The row's cards show the products of its category, in the order InApps lists them.
			List<InAppPurchase> inapps = InApps.ALL_INAPPS.FindAll(obj => obj.Category == _category);
			for(int i = 0; i < _count; i++)
			{
				var item = GameObject.Instantiate(_itemPrefab) as GameObject;
				item.transform.parent = transform;
				// The offset centers the row: with `_count` 3 and width 2, the x positions are -2,
				// 0 and 2.
				item.transform.localPosition = new Vector3(_itemWidth * (i - _count / 2f + 0.5f), 0, 0);
				_items.Add(item.GetComponent<InAppItemController>());
				// The category must hold at least `_count` products, or indexing `inapps` throws.
				GetItem(i).ApplyModel(inapps[i]);
			}
		}
		
		public InAppItemController GetItem(int index)
		{
			return _items[index];
		}
	}
}

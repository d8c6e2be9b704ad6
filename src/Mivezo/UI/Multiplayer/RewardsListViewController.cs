/*
 * Scrollable rewards list. On start it creates four reward items from a prefab and stacks them
 * vertically inside the scroll area's content container.
 */
using System.Collections.Generic;
using UnityEngine;
using CytaVan.UI;
using Mivezo.Configuration;
using Mivezo.UI.MapMenu;
using Mivezo.Domain.App;
using CytaVan.Core;
using Mivezo.App;

namespace Mivezo.UI.Multiplayer  {
	public class RewardsListViewController : UIView 
	{
		[SerializeField]
		private tk2dUIScrollableArea _scrollArea;

		[SerializeField]
		private RewardItemController _rewardItemPrefab;

		protected override void OnStart()
		{
			base.OnStart();

			// Four separate instances of the same prefab are made, and no model is applied to any
			// of them here.
			var list = new List<RewardItemController>();
			list.Add(UnityEngine.Object.Instantiate(_rewardItemPrefab));
			list.Add(UnityEngine.Object.Instantiate(_rewardItemPrefab));
			list.Add(UnityEngine.Object.Instantiate(_rewardItemPrefab));
			list.Add(UnityEngine.Object.Instantiate(_rewardItemPrefab));

			AddItems(list);

		}

		private void AddItems(List<RewardItemController> items)
		{
			for (int i = 0; i < items.Count; i++) 
			{
				var item = items[i];
				item.transform.parent = _scrollArea.contentContainer.transform;
				// Items sit one unit apart going down, so item i = 2 is at y = -2.
				item.transform.localPosition = new Vector3(0f, i * -1, 0f);
			}

			// The scroll length equals the item count to match that spacing, e.g. 4 for four
			// items.
			_scrollArea.ContentLength = items.Count*1f;
		}
	}
}

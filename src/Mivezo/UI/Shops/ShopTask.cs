/*
 * Opens the equipment shop at a given item. If an EquipStoreController is already in the scene, it
 * jumps straight to the item. Otherwise it creates a persistent ShopTask that holds the item and
 * loads the shop scene on Start.
 */
using UnityEngine;
using Mivezo.Scene;
using Mivezo.Domain.Shops;

namespace Mivezo.UI.Shops
{
	public class ShopTask : MonoBehaviour
	{
		public object ItemValue;

		public ShopTask()
		{
		}

		private void Start()
		{
			SceneLoader.LoadScene<ShopSceneController>(false);
		}

		public static void ShowItem(object itemValue)
		{
			var controller = GameObject.FindObjectOfType<EquipStoreController>();

			if(controller != null)
			{
				controller.OpenTabAtItem(itemValue);
				return;
			}

			ShopTask task = new GameObject("ShopTask").AddComponent<ShopTask>();
			// The object is kept across scene loads so that it still exists, along with ItemValue,
			// once the shop scene is loaded.
			DontDestroyOnLoad(task.gameObject);
			task.ItemValue = itemValue;
		}
	}
}

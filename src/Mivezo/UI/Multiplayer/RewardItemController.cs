/*
 * Controller bound to RewardItemView; it adds nothing beyond the UIController base.
 */
using UnityEngine;
using CytaVan.UI;
using Mivezo.Scene;
using Mivezo.Configuration;
using Mivezo.UI.MapMenu;
using Mivezo.Scene.Missions;
using Mivezo.Domain.App.Settings;
using Mivezo.App;
using CytaVan.Core;

namespace Mivezo.UI.Multiplayer  {
	public class RewardItemController : UIController<RewardItemView> 
	{
		
	}
}

/*
 * Controller bound to PopupAdsFeedBackView; it adds nothing beyond the UIController base.
 */
using UnityEngine;
using CytaVan.UI;
using CytaVan.Core;
using CytaVan.Core.Ads;
using CytaVan.UI.Popup;
using Mivezo.App;
using Mivezo.Configuration;
using CytaVan.Utils;
using Mivezo.Scene;
using CytaVan.Core.Lang;
using CytaVan.Core.Utils;
using Mivezo.UI.MapMenu;
using Mivezo.Utils;

namespace Mivezo.UI.Popup {
	public class PopupAdsFeedBackController : UIController<PopupAdsFeedBackView> 
	{
	
	}
}

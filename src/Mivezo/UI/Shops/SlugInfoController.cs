/*
 * Forwards a model to its SlugInfoView only when the model is a SlugItem, keeping it in _model.
 * Any other model is ignored, so the view keeps showing what it had.
 */
using CytaVan.UI;
using Mivezo.Configuration;
using Mivezo.Domain.Player;
using Mivezo.Domain.Shops;
using Mivezo.UI.Utils;
using Mivezo.App;
using CytaVan.Core;
using Mivezo.Domain.App.Settings;

namespace Mivezo.UI.Shops
{
	public class SlugInfoController : UIController<SlugInfoView>
	{
		private SlugItem _model;

		public SlugInfoController()
		{
		}

		private void OnEnable()
		{
		}

		private void OnDisable()
		{
		}

		public void ApplyModel(object model)
		{
			if(model is SlugItem)
			{
				_model = model as SlugItem;
				View.ApplyModel(_model);
			}
		}
	}
}

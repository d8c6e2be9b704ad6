/*
 * Registers this controller as the DownloadManager singleton's DownloadingController when enabled.
 */
using UnityEngine;

using CytaVan.UI;
using CytaVan.Core;
using CytaVan.Utils;
using Mivezo.Core.DataAccess;

namespace Mivezo.UI.Downloading
{
	public class DownloadingController : UIController<DownloadingView>
	{
		protected override void OnStart()
		{
		}

		protected override void _OnEnable ()
		{
			DownloadManager.Instance.DownloadingController = this;
		}

		protected override void _OnDisable ()
		{
		}

		protected override void OnReleaseResource ()
		{
			base.OnReleaseResource();
			// Checks IsAlive before touching Instance, so the manager's reference is cleared only
			// while the manager still exists.
			if (DownloadManager.IsAlive)
			{
				DownloadManager.Instance.DownloadingController = null;
			}
		}
	}
}

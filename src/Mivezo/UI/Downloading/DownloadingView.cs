using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using AssetBundles;

using CytaVan.UI;
using CytaVan.Core;
using CytaVan.Loaders;
using CytaVan.Utils;

using Mivezo.Core.Save;
using Mivezo.Core.DataAccess;

namespace Mivezo.UI.Downloading
{
	/// <summary>
	/// Loading screen: shows bundle download progress, a percentage, rotating tips and a connection
	/// warning.
	/// </summary>
	public class DownloadingView : UIView
	{
		public static Action OnBtnRetryEvent;

		//references to important Game Objects
		[SerializeField]
		private tk2dUIProgressBar progressBar = null;
		[SerializeField]
		private GameObject loadingContent = null;
		[SerializeField]
		private TextMesh lblTitle = null;
		[SerializeField]
		private TextMesh lblTitleShadow = null;
		[SerializeField]
		private TextMesh lblDescription = null;
		[SerializeField]
		private TextMesh lblDescriptionShadow = null;
		[SerializeField]
		private TextMesh lblFailDescription = null;
		[SerializeField]
		private TextMesh lblFailDescriptionShadow = null;

		[SerializeField]
		private string[] loadingTexts = null;

		//references to Game Objects that should be activated and deactivated
		public GameObject dataObject = null;
		public GameObject failObject = null;

		//store how much we have downloaded for each bundle
		private Dictionary<int, float> _bundlesDownloadProgress = new Dictionary<int, float>();

		//store base color of text field for data at the end
		private Color descBaseColor = new Color();
		/// <summary>
		/// Yellow, used for the connection error message.
		/// </summary>
		private Color descErrorColor = new Color(1, 1, 0);

		//flag to check if there was some internet error
		private Boolean internetError = false;

		protected override void OnStart()
		{
			lblTitle.text = Localization.Instance.GetValueByKey("loading_words_00");
			lblTitleShadow.text = Localization.Instance.GetValueByKey("loading_words_00");
			descBaseColor = lblDescription.color;
			lblDescription.gameObject.SetActive(false);

			dataObject.gameObject.SetActive(true);
			failObject.gameObject.SetActive(false);

		}

		private void OnEnable()
		{
			// infinite screen active time while downloading data
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}

		private void OnDisable()
		{
			// restore the system screen sleep setting
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}

		private void Update()
		{
			// When this preference is 1, progress updates are skipped entirely.
			if (PlayerPrefs.GetInt("LoadBundlesEnable", 0) == 1)
			{
				return;
			}
			//if there is some item to download and no internet error occured
			if (AssetBundleManager.Instance.itemsProgress.Count > 0 && !internetError)
			{
				//take all item progress
				foreach (KeyValuePair<string, float> kvp in AssetBundles.AssetBundleManager.Instance.itemsProgress)
				{
					//skip all bundle listing downloads
					if (kvp.Key.Contains("Android") || kvp.Key.Contains("iOS") || kvp.Key.Contains("WebGL"))
					{
						continue;
						
					}
					
					//set progress for data manager with a ready file
					SetProgress(kvp.Value/100);
				}
			}
		}

		private void UpdateItems()
		{
			// The view only updates while there is something to download.
			this.enabled = AssetBundleManager.Instance.itemsProgress.Count > 0;
		}

		private void OnBtnRetryClick()
		{
			if (OnBtnRetryEvent != null)
			{
				OnBtnRetryEvent();
			}

			// Cleared after the retry event is raised so progress updates resume.
			internetError = false;
		}

		public void InternetConnectionLost()
		{
			
			// Same switch as in Update; when it is set the warning is never shown.
			if (PlayerPrefs.GetInt("LoadBundlesEnable", 0) == 1)
			{
				return;
			}
			lblDescription.gameObject.SetActive(true);

			lblDescription.color = descErrorColor;
			lblDescription.text = Localization.Instance.GetValueByKey("alert_internet_error_short");
			lblDescriptionShadow.text = Localization.Instance.GetValueByKey("alert_internet_error_short");

			// Stops Update from overwriting the warning with progress text until the error is
			// cleared.
			internetError = true;
		}

		public void RemoveInternetError()
		{
			internetError = false;
		}

		/// <summary>
		/// Progress is between 0 and 1 for the current bundle. Each bundle's share is stored under
		/// its index and the shares are summed, e.g. 3 bundles, 2 done, current at 0.5: 1/3 + 1/3 +
		/// 0.5/3 = 0.83. Nothing happens while bundlesToDownload is zero, which also keeps the
		/// division safe.
		/// </summary>
		public void SetProgress(float progress)
		{
			//we should divide progress by the number of downloaded bundles total
			if (DownloadManager.Instance.bundlesToDownload > 0)
			{
				if (!_bundlesDownloadProgress.ContainsKey(DownloadManager.Instance.numberOfDownloadedBundles))
				{
					_bundlesDownloadProgress.Add(DownloadManager.Instance.numberOfDownloadedBundles, progress / DownloadManager.Instance.bundlesToDownload);
				}

				
				if (_bundlesDownloadProgress.Count > 0)
				{
					// Overwrites the entry for the bundle in progress so its share grows as it
					// downloads instead of keeping its first value.
					_bundlesDownloadProgress[DownloadManager.Instance.numberOfDownloadedBundles] = progress / DownloadManager.Instance.bundlesToDownload;
					List<float> tempBundleValues = new List<float>(_bundlesDownloadProgress.Values);
					float tempNumberToDivide = 0;
					for (int i = 0 ; i < tempBundleValues.Count; i++)
					{
						tempNumberToDivide += tempBundleValues[i];
					}
					
					if (!loadingContent.gameObject.activeSelf)
					{
						loadingContent.gameObject.SetActive(true);
					}
					
					//set ProgressBar value
					tempNumberToDivide = tempNumberToDivide > 1 ? 1 : tempNumberToDivide;
					// The sum is capped at 1 so the bar and percentage never exceed 100%.
					progressBar.Value = tempNumberToDivide;

					//get loading text index
					int index = Mathf.Clamp((int)((loadingTexts.Length - 1) * tempNumberToDivide), 0, loadingTexts.Length - 1);

					//change title text
					lblTitle.text = Localization.Instance.GetValueByKey("loading_title") + (tempNumberToDivide*100).ToString("#") + "%";
					// With format "#" a value of zero prints nothing, so 0% shows as just "%".
					lblTitleShadow.text = Localization.Instance.GetValueByKey("loading_title") + (tempNumberToDivide*100).ToString("#") + "%";

					//change description text
					if (!lblDescription.gameObject.activeSelf)
					{
						lblDescription.gameObject.SetActive(true);
					}
					lblDescription.color = descBaseColor;
					// The tip moves through loadingTexts as the total rises: with 5 tips, 0.6
					// gives index (int)(4 * 0.6) = 2. The array must not be empty, since the clamp
					// upper bound becomes -1.
					lblDescription.text = Localization.Instance.GetValueByKey(loadingTexts[index]);
					lblDescriptionShadow.text = Localization.Instance.GetValueByKey(loadingTexts[index]);
				}
			}
			
		}

			
	}
}

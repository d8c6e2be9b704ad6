/*
 * Loads this title's PlayFab catalog and platform store, turns the store's virtual-currency prices
 * into a shared map from item id to ItemDesc, and checks in-app purchase receipts. GetCatalogData
 * starts the chain: its success handler calls GetStoreData, whose success handler calls OnSuccess,
 * which rebuilds the map and raises OnPlayFabStoreItemsGetSuccess. Any PlayFab error on that
 * chain, and any failed iOS or Google Play check, goes through OnPlayFabCallbackError to
 * OnPlayFabError. The AppsFlyer path keeps its callbacks in static fields until
 * onInAppBillingSuccess or onInAppBillingFailure runs them and clears them. Awake must run before
 * these calls, since it sets the catalog and store names.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using Mivezo.Configuration;
using UnityEngine;

namespace CytaVan.Core.PlayFab
{
	public class PlayFabStore : MonoBehaviour
	{
		/// <summary>
		/// Returns the static map, so every instance sees the same entries; it stays empty until a
		/// store load succeeds.
		/// </summary>
		public Dictionary<string, ItemDesc> GoldForItems
		{
			get
			{
				return _goldForItems;
			}
		}
		public int BonusGoldForComplete
		{
			get
			{
				return this._bonusGoldForComplete;
			}
		}
		public int BonusGoldForFail
		{
			get
			{
				return this._bonusGoldForFail;
			}
		}
		public int BonusGemsForComplete
		{
			get
			{
				return this._bonusGemsForComplete;
			}
		}
		public int BonusGemsForFail
		{
			get
			{
				return this._bonusGemsForFail;
			}
		}
		/// <summary>
		/// CatalogName is always replaced with the app version, e.g. version "2.0" gives
		/// "Mivezo_v2.0". StoreName changes only on Android, iOS and tvOS; other platforms keep the
		/// serialized value. The bonus values are set to the same numbers as the field
		/// initializers.
		/// </summary>
		private void Awake()
		{
			this.CatalogName = "Mivezo_v" + AppConfiguration.Version;
			if (Application.platform == RuntimePlatform.Android)
			{
				this.StoreName = "Main_Android";
			}
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				this.StoreName = "Main_iOS";
			}
			if (Application.platform == RuntimePlatform.tvOS)
			{
				this.StoreName = "Main_tvOS";
			}
			this._bonusGoldForComplete = 200;
			this._bonusGoldForFail = 100;
			this._bonusGemsForComplete = 3;
			this._bonusGemsForFail = 1;
		}
		/// <summary>
		/// Fetches at most five news entries and only logs them; no field of the class is changed.
		/// </summary>
		public void UpdateTitleNews()
		{
			GetTitleNewsRequest getTitleNewsRequest = new GetTitleNewsRequest();
			getTitleNewsRequest.Count = new int?(5);
			PlayFabClientAPI.GetTitleNews(getTitleNewsRequest, delegate(GetTitleNewsResult result)
			{
				string str = string.Empty;
				if (result.News != null)
				{
					for (int i = 0; i < result.News.Count; i++)
					{
						// Index {0} appears twice, so each line starts with the index and repeats
						// it in brackets.
						str += string.Format("{0}. TitleNews[{0}] : timeStamp = {1}; title = {2}; body = {3}; newsId = {4};\n", new object[]
						{
							i,
							result.News[i].Timestamp.ToString(),
							result.News[i].Title,
							result.News[i].Body,
							result.News[i].NewsId
						});
					}
				}
				UnityEngine.Debug.LogWarning("PlayFabStore::GetTitleNews. TitleNews =  \n" + str);
			}, delegate(PlayFabError error)
			{
				string text = string.Empty;
				string text2 = string.Empty;
				// Flattens the details into one line per key, with that key's messages joined by
				// trailing spaces.
				if (error.ErrorDetails != null)
				{
					foreach (KeyValuePair<string, List<string>> current in error.ErrorDetails)
					{
						text2 = string.Empty;
						for (int i = 0; i < current.Value.Count; i++)
						{
							text2 = text2 + current.Value[i] + " ";
						}
						text = string.Concat(new string[]
						{
							text,
							" key: ",
							current.Key,
							" value: ",
							text2,
							"\n"
						});
					}
				}
				Debug.LogWarningFormat("<b><color=red>{0}</color></b>", new object[]
				{
					"PlayFabStore::GetTitleNews Error. Details = " + text
				});
			}, null);
		}
		/// <summary>
		/// catalogItems is only stored and counted here; the price map is built from the store
		/// items alone. An empty StoreName stops the chain after the catalog.
		/// </summary>
		public void GetCatalogData()
		{
			GetCatalogItemsRequest getCatalogItemsRequest = new GetCatalogItemsRequest
			{
				CatalogVersion = this.CatalogName
			};
			PlayFabClientAPI.GetCatalogItems(getCatalogItemsRequest, delegate(GetCatalogItemsResult catResult)
			{
				this.catalogItems = catResult.Catalog;
				UnityEngine.Debug.Log("PlayFabStore::GetCatalogData " + this.catalogItems.Count);
				if (!string.IsNullOrEmpty(this.StoreName))
				{
					this.GetStoreData();
				}
			}, new ErrorCallback(this.OnPlayFabCallbackError), null);
		}
		public void GetStoreData()
		{
			GetStoreItemsRequest getStoreItemsRequest = new GetStoreItemsRequest
			{
				CatalogVersion = this.CatalogName,
				StoreId = this.StoreName
			};
			PlayFabClientAPI.GetStoreItems(getStoreItemsRequest, delegate(GetStoreItemsResult storeResult)
			{
				// Must be set before OnSuccess, which reads storeItems.
				this.storeItems = storeResult.Store;
				UnityEngine.Debug.Log("PlayFabStore::GetStoreData " + this.storeItems.Count);
				this.OnSuccess();
			}, new ErrorCallback(this.OnPlayFabCallbackError), null);
		}
		/// <summary>
		/// The validation request is sent right after LogIn is called. On failure, OnPlayFabError
		/// is raised before onFail runs.
		/// </summary>
		public void ValidateIOSReceipt(string receiptData, string currencyCode, int price, Action onSuccess, Action onFail)
		{
			if (!PlayFabClientAPI.IsClientLoggedIn())
			{
				DonDestroyMonoSingleton<PlayFabManager>.Instance.LogIn();
			}
			ValidateIOSReceiptRequest validateIOSReceiptRequest = new ValidateIOSReceiptRequest
			{
				ReceiptData = receiptData,
				CurrencyCode = currencyCode,
				PurchasePrice = price
			};
			PlayFabClientAPI.ValidateIOSReceipt(validateIOSReceiptRequest, delegate(ValidateIOSReceiptResult successResult)
			{
				UnityEngine.Debug.Log("PlayFabStore::ValidateIOSReceipt Validate Success ");
				if (onSuccess != null)
				{
					onSuccess();
				}
			}, delegate(PlayFabError failResult)
			{
				UnityEngine.Debug.Log("PlayFabStore::ValidateIOSReceipt Validate Failed");
				this.OnPlayFabCallbackError(failResult);
				if (onFail != null)
				{
					onFail();
				}
			}, null);
		}
		/// <summary>
		/// Stores the callbacks in static fields, so a second call before a result replaces the
		/// first pair. The result is delivered through onInAppBillingSuccess or
		/// onInAppBillingFailure.
		/// </summary>
		public void AppsFlyerValidatePurchase(string publicKey, string originalJSON, string signature, string price, string currency, Dictionary<string, string> extraParams, Action validateSuccess, Action<string> validateFailed)
		{
			PlayFabStore._validateSuccess = validateSuccess;
			PlayFabStore._validateFailed = validateFailed;
			AppsFlyer.validateReceipt("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY", originalJSON, signature, price, currency, null);
		}
		public void ValidateGooglePlayPurchase(string receiptData, string currencyCode, string signature, int price, Action onSuccess, Action onFail)
		{
			UnityEngine.Debug.Log("PlayFabStore::ValidateGooglePlayPurchase currencyCode: " + currencyCode + " price: " + price);
			ValidateGooglePlayPurchaseRequest validateGooglePlayPurchaseRequest = new ValidateGooglePlayPurchaseRequest
			{
				ReceiptJson = receiptData,
				Signature = signature,
				CurrencyCode = currencyCode,
				PurchasePrice = new uint?((uint)price)
			};
			PlayFabClientAPI.ValidateGooglePlayPurchase(validateGooglePlayPurchaseRequest, delegate(ValidateGooglePlayPurchaseResult successResult)
			{
				UnityEngine.Debug.Log("PlayFabStore::ValidateGooglePlayPurchase Validate Success ");
				if (onSuccess != null)
				{
					onSuccess();
				}
			}, delegate(PlayFabError failResult)
			{
				UnityEngine.Debug.Log("PlayFabStore::ValidateGooglePlayPurchase Validate Failed");
				this.OnPlayFabCallbackError(failResult);
				if (onFail != null)
				{
					onFail();
				}
			}, null);
		}
		/// <summary>
		/// Subscribers of OnPlayFabError receive only ErrorMessage, not the error details.
		/// </summary>
		private void OnPlayFabCallbackError(PlayFabError error)
		{
			string text = error.ErrorMessage;
			Debug.LogWarningFormat("<b><color=red>{0}</color></b>", new object[]
			{
				"PlayFabStore::OnPlayFabCallbackError " + text
			});
			if (this.OnPlayFabError != null)
			{
				this.OnPlayFabError(text);
			}
		}
		private void OnSuccess()
		{
			// Clearing first drops items that the store no longer lists, so the map mirrors only
			// the latest store.
			if (PlayFabStore._goldForItems.Count > 0)
			{
				PlayFabStore._goldForItems.Clear();
			}
			for (int i = 0; i < this.storeItems.Count; i++)
			{
				StoreItem storeItem = this.storeItems[i];
				ItemDesc itemDesc = new ItemDesc();
				// When an ItemId appears twice, the first entry is kept and the later one is
				// skipped.
				if (!PlayFabStore._goldForItems.ContainsKey(storeItem.ItemId))
				{
					// A missing currency key gives -1. Example: prices {GO: 500, SF: 1} give
					// goldPrice 500, gemPrice -1 and isSale 1, while isBestSeller keeps its
					// ItemDesc default.
					if (!storeItem.VirtualCurrencyPrices.ContainsKey("GO"))
					{
						itemDesc.goldPrice = -1;
					}
					else
					{
						itemDesc.goldPrice = (int)storeItem.VirtualCurrencyPrices["GO"];
					}
					if (!storeItem.VirtualCurrencyPrices.ContainsKey("GE"))
					{
						itemDesc.gemPrice = -1;
					}
					else
					{
						itemDesc.gemPrice = (int)storeItem.VirtualCurrencyPrices["GE"];
					}
					if (storeItem.VirtualCurrencyPrices.ContainsKey("SF"))
					{
						itemDesc.isSale = (int)storeItem.VirtualCurrencyPrices["SF"];
					}
					if (storeItem.VirtualCurrencyPrices.ContainsKey("BS"))
					{
						itemDesc.isBestSeller = (int)storeItem.VirtualCurrencyPrices["BS"];
					}
					PlayFabStore._goldForItems.Add(storeItem.ItemId, itemDesc);
				}
			}
			// An empty store raises no event, so subscribers only ever get a non-empty map.
			if (PlayFabStore._goldForItems.Count > 0 && this.OnPlayFabStoreItemsGetSuccess != null)
			{
				this.OnPlayFabStoreItemsGetSuccess(PlayFabStore._goldForItems);
			}
		}
		public void onInAppBillingSuccess()
		{
			UnityEngine.Debug.Log("PlayFabStore::onInAppBillingSuccess Success");
			// Both fields are cleared afterwards, so a stored callback pair runs at most once.
			if (PlayFabStore._validateSuccess != null)
			{
				PlayFabStore._validateSuccess();
			}
			PlayFabStore._validateSuccess = null;
			PlayFabStore._validateFailed = null;
		}
		public void onInAppBillingFailure(string error)
		{
			UnityEngine.Debug.Log("PlayFabStore::onInAppBillingFailure Failure " + error);
			// The error text from the billing result is passed on unchanged.
			if (PlayFabStore._validateFailed != null)
			{
				PlayFabStore._validateFailed(error);
			}
			PlayFabStore._validateSuccess = null;
			PlayFabStore._validateFailed = null;
		}
		public Action<string> OnPlayFabError;
		public Action<Dictionary<string, ItemDesc>> OnPlayFabStoreItemsGetSuccess;
		/// <summary>
		/// Static, so one map is shared by all instances and kept for the whole app session.
		/// </summary>
		private static Dictionary<string, ItemDesc> _goldForItems = new Dictionary<string, ItemDesc>();
		private List<CatalogItem> catalogItems;
		private List<StoreItem> storeItems;
		[SerializeField]
		private string CatalogName = "Mivezo_v1.5.5";
		[SerializeField]
		private string StoreName = "Main";
		private int _bonusGoldForComplete = 200;
		private int _bonusGoldForFail = 100;
		private int _bonusGemsForComplete = 3;
		private int _bonusGemsForFail = 1;
		private static Action _validateSuccess = null;
		private static Action<string> _validateFailed = null;
	}
}

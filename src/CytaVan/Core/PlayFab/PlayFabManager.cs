/*
 * Builds the PlayFab helper components as children of a persistent singleton and starts login.
 * OnCreate sets the title id and subscribes to the push-messaging callbacks. Start creates the
 * login, store, game-service and analytics objects, wires a successful login to refresh the
 * store's news and catalog, and then calls LogIn. A push token arrives through OnGCMRegistration
 * and is sent to PlayFab later by RegisterForPushNotifications.
 */
using PlayFab;
using UnityEngine;
using CytaVan.Core.Facebook;
using CytaVan.Utils;

namespace CytaVan.Core.PlayFab
{
	public class PlayFabManager : DonDestroyMonoSingleton<PlayFabManager>
	{
		[SerializeField]
		private PlayFabLogin _playFabLogIn;

		[SerializeField]
		private PlayFabStore _playFabStore;
		/// <summary>
		/// Creates the store lazily when read before Start has run; Start then reuses that store
		/// object and keeps this reference.
		/// </summary>
		public PlayFabStore PlayFabStore
		{
			get
			{
				if (_playFabStore == null)
				{
					GameObject storeGO = new GameObject("PlayFabStore", typeof(PlayFabStore));
					storeGO.transform.parent = this.transform;
					storeGO.transform.position = Vector3.zero;

					_playFabStore = storeGO.GetComponent<PlayFabStore>();
				}

				return _playFabStore;
			}
		}

		[SerializeField]
		private PlayFabAnalytics _playFabAnalytics;
		public PlayFabAnalytics PlayFabAnalytics
		{
			// Returns the serialized reference until Start replaces it with a newly created
			// component.
			get
			{
				return _playFabAnalytics;
			}
		}

		[SerializeField]
		private PlayFabGameService _playFabGameService;

		public string PlayFabId;
		
		string _PushToken = string.Empty;

		/// <summary>
		/// Runs before Start, so TitleId is set before any login request is built.
		/// </summary>
		protected override void OnCreate()
		{
			base.OnCreate();

			PlayFabSettings.TitleId = "YOUR_TITLE_ID";
			PlayFabGoogleCloudMessaging._RegistrationReadyCallback += OnGCMReady;
			PlayFabGoogleCloudMessaging._RegistrationCallback += OnGCMRegistration;
		}

		private void Start()
		{
			PlayFabAndroidPlugin.Init("YOUR_GCM_SENDER_ID");
			
			GameObject logInGO = new GameObject("PlayFabLogin", typeof (PlayFabLogin));
			logInGO.transform.parent = this.transform;
			logInGO.transform.position = Vector3.zero;

			// Reading the property creates the store if none exists, so the store is reparented
			// here in either case.
			GameObject storeGO = PlayFabStore.gameObject;
			storeGO.transform.parent = this.transform;
			storeGO.transform.position = Vector3.zero;

			GameObject playFabGameServiceGO = new GameObject("PlayFabGameService", typeof(PlayFabGameService));
			playFabGameServiceGO.transform.parent = this.transform;
			playFabGameServiceGO.transform.position = Vector3.zero;

			GameObject analyticsGO = new GameObject("PlayFabAnalytics", typeof(PlayFabAnalytics));
			analyticsGO.transform.parent = this.transform;
			analyticsGO.transform.position = Vector3.zero;

			// The login, game-service and analytics references set in the inspector are replaced
			// by the components just created.
			_playFabLogIn = logInGO.GetComponent<PlayFabLogin>();
			_playFabStore = storeGO.GetComponent<PlayFabStore>();
			_playFabGameService = playFabGameServiceGO.GetComponent<PlayFabGameService>();
			_playFabAnalytics = analyticsGO.GetComponent<PlayFabAnalytics>();

			// Subscribed before LogIn so the first successful login already refreshes the news and
			// catalog.
			_playFabLogIn.OnLoginSuccess += data =>
			{
				_playFabStore.UpdateTitleNews();
				_playFabStore.GetCatalogData();
			};

			_playFabLogIn.LogIn();
		}

		/// <summary>
		/// The login runs only inside the CheckInternet callback; before Start, _playFabLogIn holds
		/// only its serialized value.
		/// </summary>
		public void LogIn()
		{
			DonDestroyMonoSingleton<CheckInternetService>.Instance.CheckInternet(() =>
			{
				_playFabLogIn.LogIn();
			});
		}

		public bool IsClientAuthenticated()
		{
			return PlayFabClientAPI.IsClientLoggedIn();
		} 

		/// <summary>
		/// Does nothing until OnGCMRegistration has stored a token.
		/// </summary>
		public void RegisterForPushNotifications()
		{
			if (!string.IsNullOrEmpty(_PushToken))
			{
				string proj = _PushToken;

				proj = _PushToken;

				Debug.Log("PlayFabController::RegisterForPushNotifications _PushToken " + proj);
			}
			else
			{
				Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "PlayFabController::RegisterForPushNotifications _PushToken is Null or Empty");
				return;
			}

			global::PlayFab.ClientModels.AndroidDevicePushNotificationRegistrationRequest registerRequest = new global::PlayFab.ClientModels.AndroidDevicePushNotificationRegistrationRequest();
			registerRequest.DeviceToken = _PushToken;

			PlayFabClientAPI.AndroidDevicePushNotificationRegistration(registerRequest, pushRegisterSuccess =>
			{
				Debug.Log("RegisterForPushNotifications Success" + _PushToken);

			},
			pushError =>
			{
				Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "RegisterForPushNotifications Error" + pushError.ErrorMessage);

			}
			);
		}


		void OnGCMReady(bool status)
		{
			Debug.Log("PlayFabController::OnGCMReady! status: " + status);
			// Requests the push token once messaging reports it is ready.
			PlayFabGoogleCloudMessaging.GetToken();
		}

		void OnGCMRegistration(string token, string error)
		{
			Debug.Log(string.Format("PlayFabController::OnGCMRegistration Token Recieved: {0}", token));

			// A null token keeps any earlier value; the error argument is not read.
			if(token != null)
			{
				_PushToken = token;
			}
		}

	}
}

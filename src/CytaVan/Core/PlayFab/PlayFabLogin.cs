/*
 * Signs the player in to PlayFab with a Google token on Android or a Game Center id on iPhone,
 * then loads account info and syncs the display name. LogIn subscribes to the platform sign-in
 * event, whose handler calls LogInToAccount. A failed first attempt raises OnPlayFabError, whose
 * handler added in LogIn retries once with CreateAccount true; the error handler then clears the
 * event, so a second failure goes to OnLoginFail. On success OnLoginResult clears OnPlayFabError,
 * reports the session ticket and calls GetAccountInfo, which stores LoggedInUserInfo and may push
 * the game-service alias as display name.
 */
using System;
using Mivezo.Domain.App.Statistics;
using UnityEngine;
using CytaVan.Core;
using CytaVan.Core.Facebook;
using PlayFab;
using PlayFab.ClientModels;
using TinyTeam.Debuger;

namespace CytaVan.Core.PlayFab
{
	public class PlayFabLogin : MonoBehaviour
	{
		/// <summary>
		/// Raised with the session ticket from a successful login, before account info is
		/// requested.
		/// </summary>
		public Action<string> OnLoginSuccess;
		/// <summary>
		/// Raised with a readable message once a login fails and no retry handler remains, using
		/// the mapping in OnLoginError.
		/// </summary>
		public Action<string> OnLoginFail;
		/// <summary>
		/// Raised on login and API errors; LogIn adds the retry handler here, and a successful
		/// login or a login error handler sets it to null, which drops every subscriber at once.
		/// </summary>
		public Action<string> OnPlayFabError;
		/// <summary>
		/// Raised with an empty string after account info loads and with the new name after a
		/// display-name update.
		/// </summary>
		public Action<string> OnPlayfabCallbackSuccess;

		/// <summary>
		/// Set only from the Android token event; while empty, LogInToAccount falls back to Game
		/// Center on iPhone.
		/// </summary>
		private string googlePlusToken = string.Empty;

		/// <summary>
		/// Null until GetAccountInfo succeeds; UpdateDisplayName compares against it to skip
		/// unchanged names.
		/// </summary>
		public UserAccountInfo LoggedInUserInfo;

		public void LogIn()
		{
			// Each call to LogIn adds another retry handler and another platform event
			// subscription.
			Debuger.Console.RegisterCommand("updateName", CMDUpdateName, "Update user name in PlayFab");
			// The retry passes createAccount true, so an account that does not exist yet is
			// created on the second try.
			OnPlayFabError += error =>
			{
				Debug.Log("PlayFabLogin::OnPlayFabError Second Attempt to Login");
				LogInToAccount(true);
			};

			if (Application.platform == RuntimePlatform.Android)
			{
				// The token is stored first so that LogInToAccount takes the Google branch.
				DonDestroyMonoSingleton<GameServiceContext>.Instance.OnTokenLoaded += token =>
				{
					googlePlusToken = token;
					LogInToAccount();
				};
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// The iPhone path signs in with the Game Center player id unless a Google token
				// was stored earlier.
				DonDestroyMonoSingleton<GameServiceContext>.Instance.OnPlayerAuthenticated += () =>
				{
					LogInToAccount();
				};
			}
		}

		/// <summary>
		/// A stored Google token wins even on iPhone; createAccount is false on the first attempt
		/// and true only from the retry handler.
		/// </summary>
		private void LogInToAccount(bool createAccount = false)
		{
			if (!string.IsNullOrEmpty(googlePlusToken))
			{
				var request = new LoginWithGoogleAccountRequest
				{
					AccessToken = googlePlusToken,
					CreateAccount = createAccount,
					TitleId = PlayFabSettings.TitleId
				};
				PlayFabClientAPI.LoginWithGoogleAccount(request, OnGoogleAccountLoginResult, OnGoogleLoginHasAccountError);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				var request = new LoginWithGameCenterRequest
				{
					PlayerId = DonDestroyMonoSingleton<GameServiceContext>.Instance.PlayerIdentifier(),
					CreateAccount = createAccount,
					TitleId = PlayFabSettings.TitleId
				};
				// Failures go to OnGameCenterLoginHasAccountError, which retries once through
				// OnPlayFabError and otherwise reports via OnLoginError.
				PlayFabClientAPI.LoginWithGameCenter(request, OnGameCenterLoginResult, OnGameCenterLoginHasAccountError);
			}
			else
			{
				Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "PlayFabLogin::LogInToAccount g+ Token is empty");
			}
		}

		/// <summary>
		/// True only on Android and iPhone, the two platforms LogIn subscribes for.
		/// </summary>
		public bool CheckForSupportedMobilePlatform()
		{
			if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
			{
				return false;
			}

			return true;
		}

		public void GetAccountInfo()
		{
			Debug.Log("PlayFabLogin::GetAccountInfo IsClientLoggedIn: " + PlayFabClientAPI.IsClientLoggedIn());
			// Without a PlayFab session this returns before sending anything, so it does nothing
			// before login succeeds.
			if (PlayFabClientAPI.IsClientLoggedIn() == false)
			{
				return;
			}

			var request = new GetAccountInfoRequest();
			PlayFabClientAPI.GetAccountInfo(request, OnGetAccountInfoSuccess, OnPlayFabCallbackError);
		}

		public void UpdateDisplayName(string displayName)
		{
			Debug.Log("PlayFabLogin::UpdateDisplayName displayName: " + displayName);
			var request = new UpdateUserTitleDisplayNameRequest();

			// Accepts lengths 3 to 20 inclusive: "Al" (2 characters) goes to the error branch,
			// while a 20-character name is sent.
			if (displayName.Length > 2 && displayName.Length < 21)
			{
				request.DisplayName = displayName;

				// Skips the server call when the name matches the one already loaded; before
				// account info loads, every valid name is sent.
				if (LoggedInUserInfo != null && displayName == LoggedInUserInfo.TitleInfo.DisplayName)
				{
					return;
				}

				PlayFabClientAPI.UpdateUserTitleDisplayName(request, OnUpdateDisplayNameSuccess, OnPlayFabCallbackError);
			}
			else
			{
				// After a successful login OnPlayFabError has been cleared, so only handlers added
				// later receive this message.
				if (OnPlayFabError != null)
				{
					OnPlayFabError("Display name must be between 3 and 20 characters");
				}
			}
		}

		private void LinkFacebookAccount()
		{
			Debug.Log("PlayFabLogin::LinkFacebookAccount ");
			// Does nothing unless the Facebook controller reports a login; the link result is only
			// logged.
			if (DonDestroyMonoSingleton<FacebookController>.Instance.IsLoggedIn())
			{
				Debug.Log("PlayFabLogin::LinkFacebookAccount FaceBook AccessToken received");
				var request = new LinkFacebookAccountRequest
				{
					AccessToken = DonDestroyMonoSingleton<FacebookController>.Instance.GetAccessToken()
				};
				PlayFabClientAPI.LinkFacebookAccount(request, (LinkFacebookAccountResult successResult) =>
				{
					Debug.Log("FacebookController::LinkFacebookAccount::SuccessCallback ");

				}, (PlayFabError errorResult) =>
				{
					Debug.Log("FacebookController::LinkFacebookAccount::FailedCallback " + errorResult.ErrorMessage);
				});
			}
		}


		public void ClientGetTitleData()
		{
			var request = new GetTitleDataRequest();
			// The returned key-value pairs are only logged, not stored.
			PlayFabClientAPI.GetTitleData(request, result =>
			{
				Debug.Log("PlayFabLogin::LoginWithDeviceID Got the following titleData:");
				foreach (var each in result.Data)
				{
					Debug.Log(each.Key + ": " + each.Value);
				}
			}, error =>
			{
				Debug.Log("PlayFabLogin::LoginWithDeviceID Got error getting titleData:");
				Debug.Log(error.ErrorMessage);
			});
		}


		//--------------------------------Callbacks------------------------

		private void OnGetAccountInfoSuccess(GetAccountInfoResult result)
		{
			// Stored before subscribers are notified, so they and UpdateDisplayName see the fresh
			// info.
			LoggedInUserInfo = result.AccountInfo;

			Debug.Log("PlayFabLogin::OnGetAccountInfoSuccess " + result.AccountInfo.Created);

			if (OnPlayfabCallbackSuccess != null)
			{
				OnPlayfabCallbackSuccess(string.Empty);
			}

			Debug.Log("PlayFabLogin::OnGetAccountInfoSuccess IsPlayerAuthenticated = " + DonDestroyMonoSingleton<GameServiceContext>.Instance.IsPlayerAuthenticated());
			// Pushes the game-service alias as display name after each account info load;
			// UpdateDisplayName skips it when unchanged.
			if (DonDestroyMonoSingleton<GameServiceContext>.Instance.IsPlayerAuthenticated())
			{
				Debug.Log("PlayFabLogin::OnGetAccountInfoSuccess PlayerAlias = " + DonDestroyMonoSingleton<GameServiceContext>.Instance.PlayerAlias);
				UpdateDisplayName(DonDestroyMonoSingleton<GameServiceContext>.Instance.PlayerAlias);
			}
		}

		private void OnLoginResult(global::PlayFab.ClientModels.LoginResult result)
		{
			// Clearing here drops the retry handler, and any other subscriber, so later API errors
			// cannot start another login.
			OnPlayFabError = null; // Remove all old actions


			if (OnLoginSuccess != null)
			{
				OnLoginSuccess(string.Format("{0}", result.SessionTicket));
			}

			// Account info is requested only after OnLoginSuccess subscribers have run.
			GetAccountInfo();
		}

		/// <summary>
		/// Game Center and Google successes both go through OnLoginResult.
		/// </summary>
		private void OnGameCenterLoginResult(global::PlayFab.ClientModels.LoginResult result)
		{
			OnLoginResult(result);
		}

		private void OnGoogleAccountLoginResult(global::PlayFab.ClientModels.LoginResult result)
		{
			OnLoginResult(result);
		}


		private void OnLoginError(PlayFabError error)
		{
			string message = string.Empty;
			
			// Order matters: an InvalidParams error naming Password reports "Invalid Password"
			// even if Username is also listed; any unmatched code becomes "Error <HttpCode>:
			// <ErrorMessage>".
			if (error.Error == PlayFabErrorCode.InvalidParams && error.ErrorDetails.ContainsKey("Password"))
			{
				message = "Invalid Password";
			}
			else if ((error.Error == PlayFabErrorCode.InvalidParams && error.ErrorDetails.ContainsKey("Username")) || error.Error == PlayFabErrorCode.InvalidUsername)
			{
				message = "Invalid Username";
			}
			else if (error.Error == PlayFabErrorCode.AccountNotFound)
			{
				message = "Account Not Found, you must have a linked PlayFab account. Start by registering a new account or using your device id";
			}
			else if (error.Error == PlayFabErrorCode.AccountBanned)
			{
				message = "Account Banned";
			}
			else if (error.Error == PlayFabErrorCode.InvalidUsernameOrPassword)
			{
				message = "Invalid Username or Password";
			}
			else
			{
				message = string.Format("Error {0}: {1}", error.HttpCode, error.ErrorMessage);
			}

			if (OnLoginFail != null)
			{
				OnLoginFail(message);
			}
		}

		/// <summary>
		/// Same retry-once pattern as the Game Center handler, but with no details dump and no
		/// OnLoginError call when the event is already null.
		/// </summary>
		private void OnTestDeviceIdHasAccountError(PlayFabError error)
		{
			Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "PlayFabLogin::OnTestDeviceIdHasAccountError No account matches this device id/");

			if (OnPlayFabError != null)
			{
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					OnPlayFabError("No account matches for GameCenter Account ");
				}
				else if (Application.platform == RuntimePlatform.Android)
				{
					OnPlayFabError("No account matches for Google Account ");
				}

				Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "PlayFabLogin::OnTestDeviceIdHasAccountError Error Code " + error.HttpCode);
				OnPlayFabError = null;
			}
		}

		private void OnGameCenterLoginHasAccountError(PlayFabError error)
		{
			Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "PlayFabLogin::OnGameCenterLoginHasAccountError No account matches this GameCenter id/");

			// On the first failure this still holds the retry handler, so invoking it starts
			// LogInToAccount(true); clearing it afterwards sends the retry's own failure to the
			// else branch.
			if (OnPlayFabError != null)
			{
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					OnPlayFabError("No account matches for GameCenter Account ");
				}
				else if (Application.platform == RuntimePlatform.Android)
				{
					OnPlayFabError("No account matches for Google Account ");
				}

				Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "PlayFabLogin::OnGameCenterLoginHasAccountError Error Code " + error.HttpCode);

				Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "PlayFabLogin::OnGameCenterLoginHasAccountError Error Message " + error.ErrorMessage);

				string errorInfo = string.Empty;
				string errorValue = string.Empty;
				// Flattens each detail key and its values into one log line.
				if (error.ErrorDetails != null)
				{
					foreach (var each in error.ErrorDetails)
					{
						for (int i = 0; i < each.Value.Count; i++)
						{
							errorValue = errorValue + each.Value[i] + " ";
						}

						errorInfo += " key: " + each.Key + " value: " + errorValue + "\n";
					}

					Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "PlayFabLogin::OnGameCenterLoginHasAccountError ErrorDetails " + errorInfo);
				}

				OnPlayFabError = null;
			}
			else
			{
				// Reached when no retry handler remains, so the failure reaches OnLoginFail.
				OnLoginError(error);
			}
		}
		
		/// <summary>
		/// Passes this GameObject's name and the callback method name to the Java class before
		/// starting it; the using block releases the Java class reference.
		/// </summary>
		public void StartGooglePlusLogin(string callBackMethod = "OnGoogleTokenReceived")
		{
			int authenticationType = 2;  /* Just able to get token. */

			string packageName = "com.ThugLeaf.GooglePlusForUnity.GooglePlusActivity";
		    // Attaches the current thread to the JVM before any JNI calls are made.
		    AndroidJNI.AttachCurrentThread();
		    using (AndroidJavaClass nativeActivity = new AndroidJavaClass (packageName))
		    {
				nativeActivity.SetStatic("UnityObjectName", gameObject.name);
				nativeActivity.SetStatic("OnTokenReceivedCallback", callBackMethod);
		        nativeActivity.CallStatic("Start", authenticationType);
		    }
		}

		private void OnGoogleLoginHasAccountError(PlayFabError error)
		{
			Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "PlayFabLogin::OnGoogleLoginHasAccountError No account matches this Google/");

			// The second attempt's failure lands here again, but OnPlayFabError is then null, so
			// it is reported through OnLoginFail.
			if (OnPlayFabError != null)
			{
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					OnPlayFabError("No account matches for Google Account ");
				}
				else if (Application.platform == RuntimePlatform.Android)
				{
					OnPlayFabError("No account matches for Google Account ");
				}

				Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "PlayFabLogin::OnGoogleLoginHasAccountError Error Code " + error.HttpCode);

				Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "PlayFabLogin::OnGoogleLoginHasAccountError Error Message " + error.ErrorMessage);

				string errorInfo = string.Empty;
				string errorValue = string.Empty;
				if (error.ErrorDetails != null)
				{
					foreach (var each in error.ErrorDetails)
					{
						for (int i = 0; i < each.Value.Count; i++)
						{
							errorValue = errorValue + each.Value[i] + " ";
						}

						errorInfo += " key: " + each.Key + " value: " + errorValue + "\n";
					}

					Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "PlayFabLogin::OnGoogleLoginHasAccountError ErrorDetails " + errorInfo);
				}

				OnPlayFabError = null;
			}
			else
			{
				OnLoginError(error);
			}
		}

		/// <summary>
		/// Shared error callback for the GetAccountInfo and UpdateDisplayName requests.
		/// </summary>
		private void OnPlayFabCallbackError(PlayFabError error)
		{
			string errorMessage = error.ErrorMessage;
			Debug.LogWarningFormat("<b><color=red>{0}</color></b>", "PlayFabLogin::OnPlayFabCallbackError " + errorMessage);

			if (OnPlayFabError != null)
			{
				OnPlayFabError(errorMessage);
			}
		}

		private void OnUpdateDisplayNameSuccess(UpdateUserTitleDisplayNameResult result)
		{
			if (OnPlayfabCallbackSuccess != null)
			{
				OnPlayfabCallbackSuccess(result.DisplayName);
			}
		}

		/// <summary>
		/// The console handler ignores its arguments and resubmits the game-service alias; the
		/// returned string is the command's result.
		/// </summary>
		private object CMDUpdateName(string[] args)
		{
			UpdateDisplayName(DonDestroyMonoSingleton<GameServiceContext>.Instance.PlayerAlias);
			return "updateName";
		}
	}
}

/*
 * Wraps the Facebook SDK for the game as a persistent singleton. It initializes the SDK, logs the
 * player in with publish permission, and runs the invite, link share, feed share, screenshot
 * upload and like flows. Most public actions first pass through CheckInternetService. Actions that
 * need the SDK or a session defer themselves through IsInitialized or IsLogined, which subscribe
 * the action to OnInitialized or OnLoggedIn so it reruns when that event fires. Success callbacks
 * raise static events, and the handlers here turn the first login, invite and share into a
 * one-time OnRewardSuccess using PlayerPrefs flags, while a like raises it every time.
 */
using UnityEngine;
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CytaVan.Core;
using CytaVan.Utils;
using Mivezo;
using Mivezo.UI.Popup;
using TinyTeam.Debuger;
using CytaVan.UI;
using Console = TinyTeam.Debuger.Console;

namespace CytaVan.Core.Facebook
{
    /// <summary>
    /// OnCreate destroys this object's GameObject when the singleton Instance is a different
    /// object, so a second copy placed in a scene removes itself before touching the SDK.
    /// </summary>
    public class FacebookController : DonDestroyMonoSingleton<FacebookController>
	{
        /// <summary>
        /// Reward amounts returned by GetRewardCost. CMDBrag also reuses ACTION_COST_SHARE as the
        /// score it sends.
        /// </summary>
        public const int ACTION_COST_LOGIN = 500;
        public const int ACTION_COST_SHARE = 300;
        public const int ACTION_COST_LIKE = 200;
        public const int ACTION_COST_INVITE = 500;

        private const string SHARE_PIC_URL = "https://images.example/share-picture.png";
        private const string APP_LINK = "https://link.example/game";

        /// <summary>
        /// Busy flag: set true just before an SDK dialog or request starts and reset at the start
        /// of the result callbacks, so a second tap is ignored until the first answer arrives. The
        /// internet-error path never sets it.
        /// </summary>
        private bool _isExecuting;

        private PopupConfirmView _popupConfirm;

        public bool IsExecuting { get { return _isExecuting; } }
        public bool IsAppLiked { get; private set; }
        /// <summary>
        /// The events are static, so subscribers need no instance reference. IsInitialized and
        /// IsLogined also add pending actions to OnInitialized and OnLoggedIn.
        /// </summary>
        public static event Action OnInitialized;
        public static event Action OnLoggedIn;
        public static event Action OnInviteSuccess;
        public static event Action OnShared;
        public static event Action OnUploadScreenshot;
        public static event Action OnAppLiked;
        public static event Action<FacebookRewardType> OnRewardSuccess;

        /// <summary>
        /// Localization key for the screenshot caption. TakeScreenshot resets it to "win_title"
        /// when empty and passes the key itself as the fallback text.
        /// </summary>
        public string postTitle = "win_title";

        protected override void OnCreate()
        {
            base.OnCreate();
            // When Instance is another object, this copy removes itself and returns, so the SDK is
            // not set up twice.
            if (DonDestroyMonoSingleton<FacebookController>.Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            // FB.Init completes through InitCallback, which raises OnInitialized. If the SDK is
            // already initialized, only FB.ActivateApp is called, and OnInitialized is not raised
            // from here.
            if (!FB.IsInitialized)
            {
                FB.Init(InitCallback, OnHideUnity);
            }
            else
            {
                FB.ActivateApp();
            }
        }

        void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable keeps the static events from holding
            // the handlers of a disabled object. The console commands follow the same lifetime.
            OnInitialized += OnInitializedHandler;
            OnAppLiked += OnAppLikedHandler;
            OnInviteSuccess += OnInviteSuccessHandler;
            OnLoggedIn += OnLoginHandler;
            OnShared += OnSharedHandler;
            OnUploadScreenshot += OnUploadScreenshotHandler;

            Console.RegisterCommand("recommendGame", CMDRecommendGame, "recommend game over facebook friends");
            Console.RegisterCommand("sendFbGift", CMDSendFBGift, "Send Gift");
            Console.RegisterCommand("SendBrag", CMDBrag, "Seng Game");
        }

        void OnDisable()
        {
            OnInitialized -= OnInitializedHandler;
            OnAppLiked -= OnAppLikedHandler;
            OnInviteSuccess -= OnInviteSuccessHandler;
            OnLoggedIn -= OnLoginHandler;
            OnShared -= OnSharedHandler;
            OnUploadScreenshot -= OnUploadScreenshotHandler;

            Console.UnRegisterCommand("recommendGame");
            Console.UnRegisterCommand("sendFbGift");
            Console.UnRegisterCommand("SendBrag");
        }

        public static int GetRewardCost(FacebookRewardType rewardType)
        {
            // Maps a reward type to its constant. Any value without a case yields 0.
            switch (rewardType)
            {
                case FacebookRewardType.Login:
                    return ACTION_COST_LOGIN;
                case FacebookRewardType.Like:
                    return ACTION_COST_LIKE;
                case FacebookRewardType.Share:
                    return ACTION_COST_SHARE;
                case FacebookRewardType.Invite:
                    return ACTION_COST_INVITE;
                default:
                    return 0;
            }
        }

        public void Login()
        {
            // Ignored while another action is pending. If the SDK is not ready, IsInitialized
            // queues Login on OnInitialized and starts FB.Init, so the whole method reruns after
            // init. When a session already exists, the success lambda does nothing.
            if (IsExecuting) { return; }

            CheckInternetService.Instance.CheckInternet(new Action(() =>
            {
                //we don't know the state until fb be inited.
                if (!IsInitialized(Login)) { return; }

                if (!FB.IsLoggedIn)
                {
                    SetExecuteState(true);
                    // Only publish_actions is requested. UploadScreenshot and the cheat actions
                    // later check that the token holds it.
                    var perms = new List<string>() { "publish_actions" };
                    FB.LogInWithPublishPermissions(perms, AuthCallback);
                }
            }), new Action<string>(errorMsg =>
            {
                // When the connectivity check fails, a confirm popup shows the
                // alert_internet_error key with an empty close action. _isExecuting stays false,
                // so the user can retry.
                _popupConfirm = PopupManager.Instance.GetRegisteredPopup<PopupConfirmView>();
                _popupConfirm.Show("alert_internet_error", () => { });

            }));
        }

        public void Logout()
        {
            // Before the SDK is initialized, Logout does nothing and IsLoggedIn reports false.
            if (!FB.IsInitialized) return;
            if (FB.IsLoggedIn) FB.LogOut();
        }

        public bool IsLoggedIn()
        {
            if (!FB.IsInitialized) return false;
            if (!FB.IsLoggedIn) return false;
            return true;
        }

        public string GetUserID()
        {
            var token = AccessToken.CurrentAccessToken;
            // Returns an empty string when there is no current token.
            return token != null ? token.UserId : string.Empty;
        }

        public void Invite()
        {
            Debug.Log("FacebookController::Invite " + IsExecuting);
            if (IsExecuting) return;

            CheckInternetService.Instance.CheckInternet(new Action(() =>
            {
                // Only initialization is required here, not a session. AppRequestCallback raises
                // OnInviteSuccess only when at least one recipient was chosen.
                if (!IsInitialized(Invite)) { return; }
                SetExecuteState(true);
                FB.AppRequest("Come play this game!", callback: AppRequestCallback);
            }), new Action<string>(errorMsg =>
            {
                _popupConfirm = PopupManager.Instance.GetRegisteredPopup<PopupConfirmView>();
                _popupConfirm.Show("alert_internet_error", () => { });
            }));
        }

        /// <summary>
        /// User share link via feed (with facebook application id - viral)
        /// </summary>
        public void ShareLink()
        {
            Debug.Log("FacebookController::ShareLink " + IsExecuting);

            if (IsExecuting) return;

            CheckInternetService.Instance.CheckInternet(new Action(() =>
            {
                // Without a session, IsLogined queues ShareLink on OnLoggedIn and starts Login, so
                // the share resumes after a successful login. ShareCallback handles the result.
                if (!IsLogined(ShareLink)) { return; }
                SetExecuteState(true);
                FB.ShareLink(new Uri("https://social.example/game-page/?fref=ts"), "Mivezo. Dark waters", "Play the game!", new Uri(SHARE_PIC_URL), ShareCallback);
            }), new Action<string>(errorMsg =>
            {
                _popupConfirm = PopupManager.Instance.GetRegisteredPopup<PopupConfirmView>();
                _popupConfirm.Show("alert_internet_error", () => { });
            }));
        }

        /// <summary>
        /// Uploads the screenshot
        /// </summary>
        public void UploadScreenshot()
        {
            Debug.Log("FacebookController::UploadScreenshot " + IsExecuting);

            if (IsExecuting) return;

            CheckInternetService.Instance.CheckInternet(new Action(() =>
            {
                if (!IsLogined(UploadScreenshot)) { return; }
                // CurrentAccessToken is read without a null check, right after IsLogined has
                // confirmed a session. Only with publish_actions is the busy flag set and the
                // capture coroutine started. Without it, a warning is logged and nothing is
                // uploaded.
                if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
                {
                    Debug.LogWarning("FacebookController::UploadScreenshot have \"publish_actions\" permission");
                    SetExecuteState(true);
                    StartCoroutine(TakeScreenshot());
                }
                else
                {
                    Debug.LogWarning("FacebookController::UploadScreenshot have \"publish_actions\" permission");
                }
            }), new Action<string>(errorMsg =>
            {
                _popupConfirm = PopupManager.Instance.GetRegisteredPopup<PopupConfirmView>();
                _popupConfirm.Show("alert_internet_error", () => { });
            }));
        }

        public void FeedShare()
        {
            // Unlike the other actions, this one skips the connectivity check and does not set
            // _isExecuting, although FeedCallback still clears it.
            if (IsExecuting) { return; }
            if (!IsLogined(FeedShare)) { return; }
            FB.FeedShare(
                string.Empty,
                new Uri("https://video.example/watch?v=trailer?autoplay=1"),
                "Mivezo: Dark Waters",
                string.Empty,
                MonoSingleton<Localization>.Instance.GetValueByKey("facebook_text_1"),
                null,
                "https://video.example/watch?v=trailer",
                FeedCallback);
        }

        public void LikeApp()
        {
            // There is no IsExecuting guard here. After login the page opens outside the game, and
            // the like is picked up later by FetchUserLikes when the app resumes.
            CheckInternetService.Instance.CheckInternet(() =>
            {
                if (!IsLogined(LikeApp)) { return; }
                string url = "https://social.example/game-page/";
                Application.OpenURL(url);
            }, (string errorMsg) =>
            {
                _popupConfirm = PopupManager.Instance.GetRegisteredPopup<PopupConfirmView>();
                _popupConfirm.Show("alert_internet_error", () => { });
            });
        }

        /// <summary>
        /// Determines'is this the first account login or not.
        /// </summary>
        /// <returns><c>true</c> if this is first login; otherwise, <c>false</c>.</returns>
        public bool IsFirstLogin()
        {
            // The flag defaults to true while the key has never been written, so a fresh install
            // counts as a first login. OnLoginHandler writes false when it grants the reward.
            return GetBoolPrefs("facebookLogined");
        }

        /// <summary>
        /// Determines'is this the first account invite or not.
        /// </summary>
        /// <returns><c>true</c> if this is first account invite; otherwise, <c>false</c>.</returns>
        public bool IsFirstInvite()
        {
            // Same scheme with the facebookInvited key, which OnInviteSuccessHandler clears.
            return GetBoolPrefs("facebookInvited");
        }

        /// <summary>
        /// Determines'is this the first account share or not.
        /// </summary>
        /// <returns><c>true</c> if this is first account share; otherwise, <c>false</c>.</returns>
        public bool IsFirstShared()
        {
            // Same scheme with the facebookShared key, which OnSharedHandler clears.
            return GetBoolPrefs("facebookShared");
        }

        public bool IsLikeRecievedThroughApp()
        {
            // Unlike the first-time flags, this one defaults to false and only
            // SetLikeRecievedThroughApp sets it true. Nothing in this class resets it.
            return GetBoolPrefs("facebookLikedApp", false);
        }

        public void SetLikeRecievedThroughApp()
        {
            SetBoolPrefs("facebookLikedApp", true);
        }

        /// <summary>
        /// Gets the user access token
        /// </summary>
        /// <returns>The user access token.</returns>
        public string GetAccessToken()
        {
            string userAccessToken = string.Empty;
            // Returns an empty string when there is no token or its string is empty.
            if (AccessToken.CurrentAccessToken != null && !string.IsNullOrEmpty(AccessToken.CurrentAccessToken.TokenString))
            {
                userAccessToken = AccessToken.CurrentAccessToken.TokenString;
            }
            return userAccessToken;
        }

        void SetExecuteState(bool isActive)
        {
            _isExecuting = isActive;
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Does nothing before SDK init. When the game resumes (pauseStatus false), deep links
            // and likes are refetched, which is how a like made through LikeApp's page is noticed.
            if (!FB.IsInitialized) { return; }
            //check if game resumed
            if (!pauseStatus)
            {
                FetchDeepLinks();
                //check feed for Likes posts
                FetchUserLikes();
            }
        }

        void FetchUserLikes()
        {
            if (!FB.IsLoggedIn) { return; }
            // Needs a session. LikeAppCallback receives the response and raises OnAppLiked when
            // the raw text contains the game title.
            FB.API("me/likes", HttpMethod.GET, LikeAppCallback);
        }


        /// <summary>
        /// Fetch `facebook App Invite (Notifications and Requests)` and `Link With Ref` deep links
        /// </summary>
        void FetchDeepLinks()
        {
            // Both requests are sent together. Their callbacks only clear _isExecuting and log the
            // raw result when it has no error.
            FB.Mobile.FetchDeferredAppLinkData(DefferedAppLinkCallback);
            FB.GetAppLink(AppLinkCallback);
        }

        void FetchFacebookActionsData()
        {
        }

        IEnumerator TakeScreenshot()
        {
            Debug.Log("FacebookController::TakeScreenshot");
            // Waiting for the end of the frame lets ReadPixels read a fully rendered frame rather
            // than a partly drawn one.
            yield return new WaitForEndOfFrame();

            var width = Screen.width;
            var height = Screen.height;
            // Sized to the current screen with no mipmaps, so a 1920x1080 screen gives a 1920x1080
            // RGB PNG.
            var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
            // Read screen contents into the texture
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();

            // Encode texture into PNG
            byte[] screenshot = tex.EncodeToPNG();

            var wwwForm = new WWWForm();
            // The PNG goes in the "image" field. The caption has three lines: the localized title,
            // APP_LINK, and "Facebook Group: " followed by APP_LINK again.
            wwwForm.AddBinaryData("image", screenshot, "Screenshot.png");
            if(string.IsNullOrEmpty(postTitle))
            {
                postTitle = "win_title";
            }
            var localizedTitle = MonoSingleton<Localization>.Instance.GetValueByKey(postTitle, postTitle);
            wwwForm.AddField("caption", localizedTitle + "\n"+ APP_LINK + "\nFacebook Group: " + APP_LINK);

            // ScreenshotUploadCallback clears the busy flag and raises OnUploadScreenshot when the
            // result has no error and is not cancelled.
            FB.API("me/photos", HttpMethod.POST, ScreenshotUploadCallback, wwwForm);
        }

        bool IsCorrectResult(IResult result)
        {
            // A null result or any non-empty Error counts as failure and is logged. Cancellation
            // is not checked here, so callers test Cancelled separately.
            if (result == null || !string.IsNullOrEmpty(result.Error))
            {
                string error = result == null ? "null" : result.Error;
                Debug.Log("something goes wrong with result:" + error);
                return false;
            }

            return true;
        }

        bool IsInitialized(Action callback)
        {
            // Removing first keeps the action from being queued twice when it is retried before
            // init finishes. When the event later fires, the action reruns, calls this again, and
            // the leading -= unsubscribes it, so it runs once per event. FB.Init is called again
            // on each deferred call.
            OnInitialized -= callback;
            if (!FB.IsInitialized)
            {
                OnInitialized += callback;
                FB.Init(InitCallback, OnHideUnity);
                return false;
            }
            return true;
        }

        bool IsLogined(Action callback)
        {
            // Same queuing scheme on OnLoggedIn. The queued action reruns from
            // RaiseOnLoggedInEvent once AuthCallback sees a session. While _isExecuting is true,
            // Login returns at once and the action waits for the login already in flight.
            OnLoggedIn -= callback;
            if (!FB.IsLoggedIn)
            {
                OnLoggedIn += callback;
                Login();
                return false;
            }
            return true;
        }

        #region player prefs
        bool GetBoolPrefs(string key, bool defaultValue = true)
        {
            // Bools are stored as ints 1 and 0. Any stored value other than 1 reads as false.
            int d = defaultValue ? 1 : 0;
            return (PlayerPrefs.GetInt(key, d) == 1) ? true : false;
        }

        void SetBoolPrefs(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value == false ? 0 : 1);
        }
        #endregion //player prefs

        #region callbacks
        void AuthCallback(ILoginResult result)
        {
            SetExecuteState(false);
            Debug.Log("FacebookController::Login callback received");
            if (FB.IsLoggedIn)
            {
                var token = AccessToken.CurrentAccessToken;
                // Permissions are joined only for logging; for example, ["a","b"] becomes "a b ".
                var perms = new List<string>(token.Permissions);
                string strPerm = string.Empty;
                for (int i = 0; i < perms.Count; i++)
                {
                    strPerm += perms[i] + " ";
                }
                Debug.Log("User id:" + token.UserId + " Permissions: " + strPerm);

                // The user id is stored on GameServiceContext and likes are fetched. Only then
                // does OnLoggedIn fire, running OnLoginHandler and any actions queued by
                // IsLogined.
                GameServiceContext.FaceBookPlayerID = AccessToken.CurrentAccessToken.UserId;
                FetchUserLikes();
                //fire event
                RaiseOnLoggedInEvent();
            }
            else
            {
                Debug.Log("User cancelled login");
            }
        }

        void InitCallback()
        {
            // On success, OnInitialized fires and runs OnInitializedHandler plus any actions
            // queued by IsInitialized. On failure nothing is raised, so queued actions wait for a
            // later successful init.
            SetExecuteState(false);

            if (FB.IsInitialized)
            {
                FB.ActivateApp();
                RaiseOnInitialized();
            }
            else
            {
                Debug.LogWarning("Failed to Initialize the Facebook SDK");
            }
        }

        void OnHideUnity(bool isGameShown)
        {
            // Stops game time while the SDK hides the game and sets it to 1 when the game is shown
            // again, whatever timeScale was before.
            if (!isGameShown)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }

        void AppInviteCallback(IAppInviteResult result)
        {
            // Raises OnInviteSuccess for a result that has no error and is not cancelled.
            SetExecuteState(false);
            Debug.Log("FACEBOOK::INVITE RAW:" + result.RawResult);
            if (!IsCorrectResult(result)) { return; }
            if (result.Cancelled)
            {
                Debug.Log("User canceled invite");
                return;
            }
            RaiseOnInviteSuccess();
        }

        void AppRequestCallback(IAppRequestResult result)
        {
            SetExecuteState(false);
            Debug.Log("FACEBOOK::APP REQUEST:" + result.RawResult);
            if (!IsCorrectResult(result)) { return; }

            if (result.Cancelled)
            {
                Debug.Log("User canceled request/invite");
                return;
            }

            // An empty recipient list is treated as no invite, so no reward follows.
            var invitedUsersCount = result.To.Count();
            if (invitedUsersCount > 0)
            {
                RaiseOnInviteSuccess();
            }
        }

        /// <summary>
        /// Share callback
        /// </summary>
        /// <param name="result">Result.</param>
        void ShareCallback(IShareResult result)
        {
            SetExecuteState(false);
            Debug.Log("FACEBOOK::SHARE RAW:" + result.RawResult);
            Debug.Log("FACEBOOK::SHARE POSTID:" + result.PostId);

            if (!IsCorrectResult(result)) { return; }

            if (result.Cancelled)
            {
                Debug.Log("Sharing canceled");
                return;
            }

            // Success needs a post id or a raw result mentioning postId. A non-cancelled share
            // with neither raises nothing.
            if (!string.IsNullOrEmpty(result.PostId) || result.RawResult.Contains("postId"))
            {
                RaiseOnShared();
            }
        }

        void FeedCallback(IShareResult result)
        {
            SetExecuteState(false);

            if (!IsCorrectResult(result)) { return; }

            if (result.Cancelled)
            {
                Debug.Log("Feedshare canceled");
                return;
            }
            // Any feed result that has no error and is not cancelled counts as shared, without a
            // post id check.
            RaiseOnShared();
        }

        void ScreenshotUploadCallback(IGraphResult result)
        {
            SetExecuteState(false);
            Debug.Log("FacebookController::ScreenshotUploadCallback result: " + result.RawResult);
            if (!IsCorrectResult(result)) { return; }

            if (result.Cancelled)
            {
                Debug.Log("User canceled upload screenshot");
                return;
            }

            RaiseOnUploadScreenshot();
        }

        void AppLinkCallback(IAppLinkResult result)
        {
            SetExecuteState(false);
            if (!IsCorrectResult(result)) { return; }
            Debug.Log("App link raw:" + result.RawResult);
        }

        /// <summary>
        /// Deferred application link callback
        /// </summary>
        /// <param name="result">Result.</param>
        void DefferedAppLinkCallback(IAppLinkResult result)
        {
            SetExecuteState(false);
            if (!IsCorrectResult(result)) { return; }
            Debug.Log("Deffered app link raw:" + result.RawResult);
        }

        void LikeAppCallback(IGraphResult result)
        {
            SetExecuteState(false);
            Debug.Log("FACEBOOK::LIKE app raw:" + result.RawResult);
            if (!IsCorrectResult(result)) { return; }

            // The like is found by a plain substring search of the raw response for the game
            // title, not by parsing the data.
            if (result.RawResult.Contains("Mivezo: Dark Waters"))
            {
                Debug.Log("app is liked");
                RaiseOnAppLiked();
            }
        }

        void RaiseOnInitialized()
        {
            // The null checks avoid invoking an event that has no subscribers, which would throw.
            if (OnInitialized != null) { OnInitialized(); }
        }

        void RaiseOnLoggedInEvent()
        {
            if (OnLoggedIn != null) { OnLoggedIn(); }
        }

        void RaiseOnInviteSuccess()
        {
            if (OnInviteSuccess != null) { OnInviteSuccess(); }
        }

        void RaiseOnShared()
        {
            if (OnShared != null) { OnShared(); }
        }

        void RaiseOnUploadScreenshot()
        {
            if (OnUploadScreenshot != null) { OnUploadScreenshot(); }
        }

        void RaiseOnAppLiked()
        {
            if (OnAppLiked != null) { OnAppLiked(); }
        }

        void RaiseOnRewardSuccess(FacebookRewardType rewardType)
        {
            if (OnRewardSuccess != null) { OnRewardSuccess(rewardType); }
        }

        #endregion

        #region event handlers
        void OnInitializedHandler()
        {
            FetchDeepLinks();
            FetchUserLikes();
            FetchFacebookActionsData();
        }

        void OnAppLikedHandler()
        {
            // There is no first-time flag here, so each detected like, including the refetch on
            // every resume, raises a Like reward.
            IsAppLiked = true;
            RaiseOnRewardSuccess(FacebookRewardType.Like);
        }

        void OnInviteSuccessHandler()
        {
            // The flag is cleared before OnRewardSuccess is raised, so a subscriber that triggers
            // another invite cannot earn a second reward.
            if(IsFirstInvite())
            {
                SetBoolPrefs("facebookInvited", false);
                RaiseOnRewardSuccess(FacebookRewardType.Invite);
            }
        }

        void OnLoginHandler()
        {
            // One-time Login reward, following the same clear-then-raise order as the invite
            // handler.
            if(IsFirstLogin())
            {
                SetBoolPrefs("facebookLogined", false);
                RaiseOnRewardSuccess(FacebookRewardType.Login);
            }
        }

        void OnSharedHandler()
        {
            // One-time Share reward, which both ShareLink and FeedShare can trigger through
            // OnShared.
            if(IsFirstShared())
            {
                SetBoolPrefs("facebookShared", false);
                RaiseOnRewardSuccess(FacebookRewardType.Share);
            }
        }

        void OnUploadScreenshotHandler()
        {
        }
        #endregion //event handlers

        #region cheats
        void RecommendGame()
        {
            // Console cheat. After a session check it requires publish_actions, and its inline
            // callback clears the busy flag. The connectivity check gets no error handler.
            if (IsExecuting) return;

            CheckInternetService.Instance.CheckInternet(new Action(() =>
            {
                if (!IsLogined(RecommendGame)) { return; }
                if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
                {
                    Debug.LogWarning("FacebookController::RecommendGame have \"publish_actions\" permission");
                    SetExecuteState(true);
                    FB.AppRequest("Come play this great game!", callback: (res) =>
                    {
                        Debug.Log(res.RawResult);
                        SetExecuteState(false);
                    });
                }
            }), null, false);
        }

        void SendFBGift()
        {
            if (IsExecuting) return;

            CheckInternetService.Instance.CheckInternet(new Action(() =>
            {
                if (!IsLogined(SendFBGift)) { return; }
                if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
                {
                    Debug.LogWarning("FacebookController::SendFBGift have \"publish_actions\" permission");
                    SetExecuteState(true);
                    string notificationString = "Here is a free gift!";
                    // The filter list holds only "app_users", and the other optional request
                    // arguments are passed as null.
                    List<object> filter = new List<object>() { "app_users" };
                    FB.AppRequest(notificationString, null, filter, null, null, null, null, (result) =>
                    {
                        Debug.Log(result.RawResult);
                        SetExecuteState(false);
                    });
                }
            }), null, false);
        }

        /// <summary>
        /// send game score on friend's wall - challenge
        /// </summary>
        void SendBrag(int score)
        {
            if (IsExecuting) return;

            CheckInternetService.Instance.CheckInternet(new Action(() =>
            {
                //check FB session
                if (!IsLogined(SendFBGift)) { return; }
                if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
                {
                    Debug.LogWarning("FacebookController::SendBrag have \"publish_actions\" permission");
                    SetExecuteState(true);
                    var message = "I Just got " + score + " points! Can you beat it?";
                    // The score goes both into the message and into the JSON data string; for
                    // example, a score of 300 gives {"challenge_score":300}.
                    FB.AppRequest(message, null, null, null, null, "{\"challenge_score\":" + score + "}", "Mivezo: Dark Waters", (result) =>
                    {
                        Debug.Log(result.RawResult);
                        SetExecuteState(false);
                    });
                }
            }), null, false);
        }

        //game cheats.
        object CMDRecommendGame(params string[] args)
        {
            RecommendGame();
            return "Call RecommendGame";
        }

        object CMDSendFBGift(params string[] args)
        {
            SendFBGift();
            return "Call SendFBGift";
        }

        object CMDBrag(params string[] args)
        {
            // Ignores its arguments and brags with ACTION_COST_SHARE, which is a score of 300.
            SendBrag(ACTION_COST_SHARE);
            return "Call SendBrag";
        }
        #endregion //cheats
	}
}

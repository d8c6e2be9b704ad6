/*
 * Slides the new daily mission popup in and out with DOTween, using unscaled time so the tweens
 * also run while the game is paused. Touch input closes the popup, but only after the slide-in has
 * finished. The view's Close is routed here through its closeEvent field.
 */
namespace Mivezo.UI.Popup
{
    using UnityEngine;
    using Mivezo.Configuration.Daily;
    using CytaVan.UI;
    using CytaVan.Core;
    using Mivezo.App;
    using Mivezo.Scene;
    using Mivezo.Scene.Daily;
    using DG.Tweening;

    public class PopupNewDailyMissionController : UIController<PopupNewDailyMissionView>
    {
        private bool _isShowPopUp = false;

        protected override void OnStart()
        {
            base.OnStart();

            View.closeEvent = OnCloseDaylyMissionPopUpBtn;
        }

        private void OnBtnNewDailyMission()
        {
            var appModel = MonoSingleton<AppController>.Instance.Model;

            // Points the mission setting at the current daily's geometry before the shop scene
            // opens.
            appModel.MissionSetting.Mission = DailySceneManager.GetDaily().Geometry;
            SceneLoader.LoadScene<ShopSceneController>();
        }

        protected override void OnReleaseResource()
        {
            base.OnReleaseResource();

            View.closeEvent = null;
        }

        private void OnCloseDaylyMissionPopUpBtn()
        {
            HidePopUp();
        }

        public void ShowPopUp()
        {
            gameObject.SetActive(true);
            // Reset until the one-second slide to local Y 0 completes, so an early touch cannot
            // close the popup mid-animation.
            _isShowPopUp = false;

            transform.DOLocalMoveY(0, 1, false).SetUpdate(true).OnComplete(
                () =>
                {
                    _isShowPopUp = true;
                }
                );
        }

        public void HidePopUp()
        {
            // Cleared first so that Update stops calling this again on later frames while the
            // touch lasts.
            _isShowPopUp = false;
            transform.DOLocalMoveY(-1.4f, 0.35f, false).SetDelay(0.6f).SetUpdate(true).OnComplete(
                () =>
                {
                    gameObject.SetActive(false);
                }
                );
        }

        private void Update()
        {
            if (!_isShowPopUp)
                return;

            if (Input.touchCount > 0)
                OnCloseDaylyMissionPopUpBtn();
        }
    }
}

/*
 * Drives the survival menu. On start it passes the app model's level list to the view, and while
 * enabled it handles the view's back, game-service and next events. Back loads the main scene,
 * next loads the backpack scene, and the game-service button opens the challenges screen of the
 * game-service context.
 */
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Scene;

namespace Mivezo.UI.SurvivalMenu
{
    public class SurvivalMenuController : UIController<SurvivalMenuView>
    {
        public SurvivalMenuController()
        {
        }

        protected override void OnStart()
        {
            base.OnStart();
            View.ApplyModel(MonoSingleton<AppController>.Instance.Model.Levels);
        }

        override protected void _OnEnable()
        {
            // Subscribing in enable and unsubscribing in disable keeps the handlers attached only
            // while the controller is active.
            View.OnBackEvent += new System.Action(OnBack);
            View.OnBtnGameServiceEvent += new System.Action(OnBtnGameService);
            View.OnBtnNextClickEvent += new System.Action(OnBtnNext);
        }

        protected override void _OnDisable()
        {
            // Removing a freshly built delegate works because delegate equality compares target
            // and method, so each line undoes its matching subscription.
            View.OnBackEvent -= new System.Action(OnBack);
            View.OnBtnGameServiceEvent -= new System.Action(OnBtnGameService);
            View.OnBtnNextClickEvent -= new System.Action(OnBtnNext);
        }

        private void OnBack()
        {
            SceneLoader.LoadScene<MainSceneController>(false);
        }
        private void OnBtnGameService()
        {
            // Clears any previously selected challenge before asking the context to show its
            // challenges view with all-time scope.
            CytaVan.Core.DonDestroyMonoSingleton<GameServiceContext>.Instance.SelectedChallenge = null;
            CytaVan.Core.DonDestroyMonoSingleton<GameServiceContext>.Instance.ShowGameCenterViewController(CytaVan.Domain.GameServiceViewControllerState.Challenges, CytaVan.Domain.GameServiceLeaderboardTimeScope.AllTime, null);
        }

        private void OnBtnNext()
        {
            SceneLoader.LoadScene<BackpackSceneController>(false);
        }
    }
}

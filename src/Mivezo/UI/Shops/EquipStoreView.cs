using System;
using CytaVan.UI;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// The shop scene's view: its buttons, bound by name, become events for the shop's
    /// controllers. A tab button asks for its tab; the slug category buttons and the weapon button
    /// used from outside the shop (a warning popup) ask for the equipped item of that slot.
    /// </summary>
    public class EquipStoreView : UIView
    {
        public event Action OnBackEvent;
        public event Action OnPlayEvent;
        public event Action OnGiftsEvent;

        /// <summary>
        /// Asks for the tab of that controller type; true once it is handled.
        /// </summary>
        public event Func<Type, bool> OnTabEvent;

        public event Action<SlugsTabController.Category> OnSlugsCategoryEvent;

        public event Action OnEquippedWeaponEvent;

        /// <summary>
        /// Opens the tab of that controller type; false when nothing handles tabs.
        /// </summary>
        public bool ShowTab(Type tabType)
        {
            return OnTabEvent != null && OnTabEvent(tabType);
        }

        private void OnBtnBackClick()
        {
            if (OnBackEvent != null)
            {
                OnBackEvent();
            }
        }

        private void OnBtnGiftsClick()
        {
            if (OnGiftsEvent != null)
            {
                OnGiftsEvent();
            }
        }

        private void OnBtnStartClick()
        {
            if (OnPlayEvent != null)
            {
                OnPlayEvent();
            }
        }

        private void OnBtnPreviewClick()
        {
            ShowTab(typeof(EliPreviewTabController));
        }

        private void OnBtnWeaponClick()
        {
            ShowTab(typeof(BlastersTabController));
        }

        private void OnBtnWeaponClickExternal()
        {
            if (OnEquippedWeaponEvent != null)
            {
                OnEquippedWeaponEvent();
            }
        }

        private void OnBtnSlugsClick()
        {
            ShowTab(typeof(SlugsTabController));
        }

        private void OnBtnSlugsAtackClick()
        {
            ShowSlugs(SlugsTabController.Category.Attack);
        }

        private void OnBtnSlugsDefenseClick()
        {
            ShowSlugs(SlugsTabController.Category.Defence);
        }

        private void OnBtnSlugsSpecialClick()
        {
            ShowSlugs(SlugsTabController.Category.Special);
        }

        private void OnBtnArmorClick()
        {
            ShowTab(typeof(ArmorsTabController));
        }

        private void OnBtnAssistantsClick()
        {
            ShowTab(typeof(AssistantsTabController));
        }

        private void OnBtnBoostsClick()
        {
            ShowTab(typeof(BoostsTabController));
        }

        private void OnBtnFoesClick()
        {
            ShowTab(typeof(FoesTabController));
        }

        private void OnBtnRecommendationsClick()
        {
            ShowTab(typeof(RecommendationsTabController));
        }

        private void ShowSlugs(SlugsTabController.Category category)
        {
            if (OnSlugsCategoryEvent != null)
            {
                OnSlugsCategoryEvent(category);
            }
        }
    }
}

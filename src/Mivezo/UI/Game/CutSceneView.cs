/*
 * Drives a cutscene view with a speaker sprite, localized dialogue text, a skip button and two
 * screen bars that slide in and out. On start it sets up the text mesh through Localization and
 * subscribes to the input manager's button-up event, so that an Enter release acts like pressing
 * the skip button. When resources are released, it removes that subscription if the input manager
 * still exists.
 */
using CytaVan.Core;
using CytaVan.Core.Input;
using CytaVan.UI;
using DG.Tweening;

using UnityEngine;

namespace Mivezo.UI.Game {
    public class CutSceneController : UIController<CutSceneView> {}
    
    public class CutSceneView : UIView {
        #region Fields
        [SerializeField] private GameObject _topScreen;
        [SerializeField] private GameObject _bottomScreen;
        [SerializeField] private tk2dButton _skipButton;
        [SerializeField] private tk2dSprite _speakerIcon;
        [SerializeField] private TextMesh _dialogueText;
        #endregion

        #region Public methods


        protected override void OnStart () {
            base.OnStart();
            MonoSingleton<Localization>.Instance.ConfigTextMesh(_dialogueText);
            DonDestroyMonoSingleton<InputManager>.Instance.OnButtonUpEvent += SkipTutor;   
        } 
        
        protected override void OnReleaseResource () {
            base.OnReleaseResource();
            // Checks IsAlive before reaching Instance, so the unsubscribe is skipped when the
            // input manager no longer exists.
            if (DonDestroyMonoSingleton<InputManager>.IsAlive) {
                DonDestroyMonoSingleton<InputManager>.Instance.OnButtonUpEvent -= SkipTutor;   
            }
        }
        #endregion


        #region Properties
        public tk2dButton SkipButton {
            get { return _skipButton; }
        }

        public string SpeakerIcon {
            get { return _speakerIcon.GetSpriteName(); }
            set { _speakerIcon.SetSprite(value); }
        }

        public string DialogueText {
            get { return _dialogueText.text; }
            set { _dialogueText.text = value; }
        }
        #endregion

        #region private methods
        private void SkipTutor (InputEvent e) {
            // The button's message name is sent to its target object only when the button and
            // target are set and the button is active.
            if (e == InputEvent.Enter && _skipButton != null && _skipButton.targetObject != null && _skipButton.gameObject.activeSelf) {
                _skipButton.targetObject.SendMessage(_skipButton.messageName);
            }
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Showing tweens the top bar to local y -0.65 and the bottom bar to 0.65 over 0.5 s, and
        /// hiding tweens them to 1.4 and -1.4.
        /// </summary>
        public void ShowScreens(bool show) {
            if (show) {
                _topScreen.transform.DOLocalMoveY(-0.65f, 0.5f);
                _bottomScreen.transform.DOLocalMoveY(0.65f, 0.5f);
            }
            else {
                _topScreen.transform.DOLocalMoveY(1.4f, 0.5f);
                _bottomScreen.transform.DOLocalMoveY(-1.4f, 0.5f);
            }
        }
        #endregion
    }
}

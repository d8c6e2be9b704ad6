/*
 * Shared scene controller. When a scene finishes loading, it resets the time scale, turns input on
 * for this controller type, hooks the back button and records the scene class name as the current
 * analytics level; closing unhooks the back button. Both the back button event and the Escape key
 * route into Back, which closes an open popup first and otherwise raises OnBackEvent and the
 * OnBack hook.
 */
using System;
using CytaVan.Core;
using CytaVan.Core.Input;
using CytaVan.Plugins;
using CytaVan.Scene;
using CytaVan.UI;
using Mivezo.Configuration;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally.Assistant;
using UnityEngine;

namespace Mivezo.Scene
{
    public class MivezoSceneController : SceneController
    {
        public static event Action OnBackEvent;

        protected override void OnLoaded()
        {
            SceneLoader.OnSceneChanged();
            Time.timeScale = 1;

            if (InputManager.Instance.enabled == false)
            {
                InputManager.Instance.enabled = true;
            }
            InputManager.Instance.EnableInputEvents(this.GetType());
            InputManager.Instance.BackBtnEvent += Back;

            DonDestroyMonoSingleton<AnalyticsManager>.Instance.currentLevel = this.GetType().Name;
        }

        protected override void OnClose()
        {
            base.OnClose();
            InputManager.Instance.BackBtnEvent -= Back;
        }

        /// <summary>
        /// Set to false after an Escape press is handled and back to true on key release, so each
        /// press triggers Back only once until the key is lifted.
        /// </summary>
        bool _onlyOneEscDownPerFrame = true;

        private void Update ()
        {
            if (Input.GetKeyUp (KeyCode.Escape)) {
                _onlyOneEscDownPerFrame = true;
            }
            if (Input.GetKeyDown (KeyCode.Escape) && _onlyOneEscDownPerFrame) {
                Back ();
                _onlyOneEscDownPerFrame = false;
            }
        }

        protected virtual void OnBack()
        {
        }

        private void Back()
        {
            // A showing popup consumes the back press; OnBackEvent and OnBack run only when no
            // popup is open.
            if(DonDestroyMonoSingleton<PopupManager>.Instance.IsShowing)
            {
                DonDestroyMonoSingleton<PopupManager>.Instance.CloseCurrentPopup();
                return;
            }

            if (OnBackEvent != null)
            {
                OnBackEvent();
            }


            OnBack();
        }

        protected FollowerController[] GetFollowers()
        {
            // Keeps only controllers whose Type is AllyType.Follower, and returns an empty array
            // when none match.
            FollowerController[] arr = FindObjectsOfType<FollowerController>();
            System.Collections.Generic.List<FollowerController> lst = new System.Collections.Generic.List<FollowerController>();
            foreach(FollowerController a in arr)
            {   
                if(a.Type == AllyType.Follower)
                {
                    lst.Add(a);
                }
            }
            return lst.ToArray();
        }
    }
}

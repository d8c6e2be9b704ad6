/*
 * Base for cutscene behaviours. Awake runs the subclass OnCreate hook and then binds a
 * CutSceneView that has a skip button, while OnEnable and OnDisable forward to overridable hooks.
 * Subclasses raise the shared static OnPlayCutSceneEvent to report whether they are playing.
 * Disabling a cutscene re-enables input events registered under its concrete subclass type.
 */
using System;
using Mivezo.UI.Game;
using UnityEngine;

namespace Mivezo.Scene
{
    public abstract class MivezoCutScene : MonoBehaviour
    {
        /// <summary>
        /// Static, so one subscriber list is shared by every cutscene; handlers receive the raising
        /// instance and whether it is playing.
        /// </summary>
        public static event Action<object, bool> OnPlayCutSceneEvent;

        protected CutSceneView _cutSceneView;

        protected bool _isSkipEnable = false;

        protected virtual void OnCreate ()
        {
            
        }
        
        private void Awake ()
        {
            OnCreate();
            // When several views have a SkipButton, the last one in the returned array is kept; if
            // none has one, the field is left unassigned.
            var findObjectsOfType = FindObjectsOfType<CutSceneView>();
            for (var i = 0; i < findObjectsOfType.Length; i++) {
                if(findObjectsOfType[i] != null)
                    if (findObjectsOfType[i].SkipButton != null)
                    {
                        _cutSceneView = findObjectsOfType[i];
                    }
            }
        }

        protected virtual void ShowScreens(bool show)
        {
           _cutSceneView.ShowScreens(show);
        }

        protected void RisePlayCutSceneEvent(bool isPlaying)
        {
            if (OnPlayCutSceneEvent != null)
            {
                OnPlayCutSceneEvent(this, isPlaying);
            }
        }

        protected virtual void _OnEnable()
        {
        }
        
        private void OnEnable ()
        {
            _OnEnable();
        }
        
        protected virtual void _OnDisable()
        {
        }
        
        private void OnDisable ()
        {
            _OnDisable();
            
            if(CytaVan.Core.Input.InputManager.IsAlive)
            {
                CytaVan.Core.Input.InputManager.Instance.EnableInputEvents(this.GetType());
            }
        }
    }
}

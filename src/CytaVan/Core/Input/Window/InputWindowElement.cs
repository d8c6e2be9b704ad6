/*
 * Marks one selectable entry of an input window. It carries an OrderID for sorting and the
 * InputEvent values meant to move to the previous or next entry. IsActive requires the component
 * to be enabled and the GameObject to be active, and also needs any InputWindowElementCondition on
 * the same GameObject to be active. SetState shows or hides glow GameObjects and switches
 * AlphaPulseAnimUI sprites between a selected colour and a colour captured from the sprite's
 * parent. Select fires the first usable toggle, button or UI item. Awake must run before SetState
 * or Select, since it records the pulse animations' enabled states, the condition and the toggle
 * glow state they rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CytaVan.Core.Input.Window.Conditions;
using CytaVan.Utils;
using UnityEngine;
using Mivezo.UI.Popup;

namespace CytaVan.Core.Input.Window
{
    public class InputWindowElement : MonoBehaviour
    {
        [SerializeField]
        protected int _orderID;

        [SerializeField]
        private InputEvent _previousTransition = InputEvent.Up;
        [SerializeField]
        private InputEvent _nextTransition = InputEvent.Down;

        /// <summary>
        /// Colour given back to pulse sprites on deselection. CacheColor replaces it on each
        /// selection with the parent sprite's colour, and it stays white until then.
        /// </summary>
        Color _bakedColor = Color.white;

        [SerializeField]
        List<GameObject> _glows;
        [SerializeField]
        bool _keepActiveGlowOnDeselect;
        [SerializeField]
        List<AlphaPulseAnimUI> _cachedPulseAnims = new List<AlphaPulseAnimUI>();
        Color _selectedColor = Color.white;
        /// <summary>
        /// Enabled state each pulse animation had when first seen. Selection disables the
        /// animation, and deselection restores this value instead of forcing it on.
        /// </summary>
        private Dictionary<AlphaPulseAnimUI, bool> _glowInitialStates = new Dictionary<AlphaPulseAnimUI, bool>();


        /// <summary>
        /// Active state, taken in Awake, of the glow under the toggle's on-state object, or of the
        /// last such glow if there are several; it is shown again on deselection.
        /// </summary>
        bool _cachedToggleOnState;

        InputWindowElementCondition _advanceCondition;

        #region Public properties

        public int OrderID
        {
            get
            {
                return _orderID;
            }
        }

        public InputEvent TransitionToPrevious
        {
            get
            {
                return _previousTransition;
            }
            set
            {
                _previousTransition = value;
            }
        }

        public InputEvent TransitionToNext
        {
            get
            {
                return _nextTransition;
            }
            set
            {
                _nextTransition = value;
            }
        }

        public bool IsSelected
        {
            get;
            private set;
        }

        #endregion Public properties

        public virtual bool IsActive()
        {
            Debug.Log("InputWindowElement::IsActive ");
            // A missing condition component adds no restriction.
            var condition = _advanceCondition != null ? _advanceCondition.IsActive() : true;
            return enabled && gameObject.activeSelf && gameObject.activeInHierarchy && condition;
        }

        #region Private Methods

        private void Awake()
        {
            // Only an empty serialized list triggers the hierarchy search; a list filled in the
            // inspector is kept as is.
            if (_cachedPulseAnims != null && _cachedPulseAnims.Count == 0)
            {
                _cachedPulseAnims = GameObjectUtils.GetComponentsInHierarchy<AlphaPulseAnimUI>(gameObject);
            }
                
            foreach (var glow in _cachedPulseAnims)
            {
                if (!_glowInitialStates.ContainsKey(glow))
                {
                    _glowInitialStates.Add(glow, glow.enabled);
                }
            }

            _advanceCondition = GetComponent<InputWindowElementCondition>();

            var toggle = GetToggleComponent();
            if(toggle != null)
            {
                foreach(var glow in _glows)
                {
                    if(glow.transform.IsChildOf(toggle.onStateGO.transform))
                    {
                        _cachedToggleOnState = glow.activeSelf;
                    }
                }
            }
        }

        #endregion Private Methods

        /// <summary>
        /// With a toggle present, deselecting sets a glow under onStateGO back to
        /// _cachedToggleOnState and every other glow inactive, while selecting activates all glows.
        /// Without a toggle, glows follow isSelected unless _keepActiveGlowOnDeselect is set, in
        /// which case they are left untouched.
        /// </summary>
        public virtual void SetState(bool isSelected)
        {
            var toggleComponent = GetToggleComponent();
            SetGlow(isSelected);
            foreach (var glow in _glows)
            {

                if (glow != null)
                {
                    if (toggleComponent == null && !_keepActiveGlowOnDeselect)
                    {
                        glow.SetActive(isSelected);
                    }

                    if (toggleComponent != null && !isSelected && glow.transform.IsChildOf(toggleComponent.onStateGO.transform))
                    {
                        glow.SetActive(_cachedToggleOnState);
                    }
                    else if (toggleComponent != null)
                    {
                        glow.SetActive(isSelected);
                    }
                }
            }
            IsSelected = isSelected;
        }

        public virtual void Select()
        {
            var toggle = GetToggleComponent();
            // Tried in order: toggle, tk2dButton, tk2dUIItem, each first on this GameObject and
            // then in children. Only one that is enabled and active is clicked, and the first hit
            // ends the method.
            if(toggle != null && toggle.enabled && toggle.gameObject.activeInHierarchy && toggle.gameObject.activeSelf)
            {
                Debug.Log("SimulateClick1");
                toggle.uiItem.SimulateClick();
                // The glow is re-applied for the unchanged IsSelected value after the click.
                SetGlow(IsSelected);
                return;
            }

            var btn = GetComponent<tk2dButton>();
            if(btn == null) btn = GetComponentInChildren<tk2dButton>();

            if (btn != null && btn.enabled && btn.gameObject.activeInHierarchy && btn.gameObject.activeSelf)
            {
                Debug.Log("SimulateClick2");
                btn.SimulateClick();

                SetGlow(IsSelected);
                return;
            }

            var uiButton = GetComponent<tk2dUIItem>();
            if (uiButton == null) uiButton = GetComponentInChildren<tk2dUIItem>();

            if (uiButton != null && uiButton.enabled && uiButton.gameObject.activeInHierarchy && uiButton.gameObject.activeSelf)
            {
                Debug.Log("SimulateClick3");
                uiButton.SimulateClick();
                SetGlow(IsSelected);
                return;
            }

            Debug.LogWarningFormat("failed to find components on {0} and it childs", gameObject.name);
        }

        /// <summary>
        /// Selecting captures the current colour, stops and disables each pulse animation and
        /// paints its sprite with _selectedColor. Deselecting paints _bakedColor, restores each
        /// recorded enabled state (recording animations added after Awake first) and relaunches the
        /// animation. Entries without a Sprite are skipped.
        /// </summary>
        private void SetGlow(bool isSelected)
        {
            if (_cachedPulseAnims == null || _cachedPulseAnims.Count < 1) return;

            if(isSelected)
                CacheColor();

            Color col = isSelected ? _selectedColor : _bakedColor;
            foreach (AlphaPulseAnimUI animUI in _cachedPulseAnims)
            {
                if (animUI.Sprite == null)
                    continue;

                if (isSelected)
                {
                    animUI.LaunchAnimation(false);
                    animUI.enabled = false;
                    animUI.Sprite.color = col;
                }
                else
                {
                    animUI.Sprite.color = col;

                    if (_glowInitialStates.ContainsKey(animUI))
                    {
                        animUI.enabled = _glowInitialStates[animUI];
                    }
                    else
                    {
                        //try to add this new script to dict
                        RecheckGlowInitialStates();
                        animUI.enabled = _glowInitialStates[animUI];
                    }

                    animUI.LaunchAnimation(true);
                }
            }
        }

        private tk2dUIToggleButton GetToggleComponent()
        {
            var res = GetComponent<tk2dUIToggleButton>();
            if (res == null)
            {
                res = GetComponentInChildren<tk2dUIToggleButton>();
            }
            return res;
        }

        void CacheColor()
        {
            // Takes the first pulse animation whose GameObject is itself active and reads the
            // tk2dBaseSprite on the parent of its Sprite; if there is none, the previous
            // _bakedColor is kept.
            var prevGlow = _cachedPulseAnims.FirstOrDefault(a => a.gameObject.activeSelf);
            var prevSprite = prevGlow != null && prevGlow.Sprite != null ? prevGlow.Sprite.transform.parent.GetComponent<tk2dBaseSprite>() : null;
            _bakedColor = prevSprite != null ? prevSprite.color : _bakedColor;
        }

        void RecheckGlowInitialStates()
        {
            foreach (var glow in _cachedPulseAnims)
            {
                if (!_glowInitialStates.ContainsKey(glow))
                {
                    _glowInitialStates.Add(glow, glow.enabled);
                }
            }
        }
    }
}

/*
 * Routes button-up input to one InputWindowView at a time, choosing among views registered on the
 * scene and views inside the currently showing popup. Candidates are ranked by descending
 * Priority, and the first active one wins. After each scene change the controller re-subscribes to
 * InputManager button-up events. Enter selects the last selected element and runs the view's
 * action. Other events step through the view's linked list of elements, jump to a matching
 * transition view, or fall back to the view's own action. Popup closes and AddView calls re-run
 * UpdateViews when the active view is missing, inactive or outranked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CytaVan.UI;
using CytaVan.Utils;
using Mivezo.Scene;
using UnityEngine.SceneManagement;

namespace CytaVan.Core.Input.Window
{
    public class InputWindowController : DonDestroyMonoSingleton<InputWindowController>
    {
        [SerializeField] private List<InputWindowView> _views = new List<InputWindowView>();
        private InputWindowView _activeView;

        protected override void OnCreate()
        {
            base.OnCreate();
            // When Instance refers to another object, this copy destroys its GameObject, so the
            // first controller keeps handling input.
            if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        public void UpdateViews()
        {
            if (PopupManager.Instance.IsShowing)
            {
                var popup = PopupManager.Instance.GetCurrentPopup();
                var views = popup.gameObject.GetComponentsInHierarchy<InputWindowView>(true);
                if (views != null)
                {
                    for (int index = 0; index <= views.Count - 1; index++)
                    {
                        if (views[index] == null)
                        {
                            views.RemoveAt(index);
                        }
                    }
                }
                // OrderByDescending is stable, so tied priorities keep hierarchy order. For
                // example, priorities 1 (active), 3 (inactive) and 2 (active) give the view with
                // priority 2.
                var maxPriorityView =  views != null && views.Count > 0 ? views.OrderByDescending(view => view.Priority).FirstOrDefault(view => view.IsActive()) : null;
                if (views != null && (views.Count > 0 && maxPriorityView != null))
                {
                    SetActiveView(maxPriorityView);
                }
                else if (_activeView == null || (_activeView != null && !_activeView.IsActive()) )
                {
                    // Scene views are reconsidered only when there is no current view or it went
                    // inactive, so a still-active view survives a popup that has no active input
                    // views.
                    SelectViewOnScene();
                }
            }
            else
            {
                SelectViewOnScene();
            }
            // Removing before adding keeps exactly one popup-close handler, however often
            // UpdateViews runs.
            PopupManager.Instance.OnPopupClose -= OnPopupCloseHandler;
            PopupManager.Instance.OnPopupClose += OnPopupCloseHandler;
        }

        private void SelectViewOnScene()
        {
            if (_views != null && _views.Count > 0)
            {
                var views = _views.OrderByDescending(a => a.Priority);
                foreach (var view in views)
                {
                    if (view == null)
                    {
                        continue;
                    }
                    // The first active view in priority order wins. If none is active, _activeView
                    // is left unchanged.
                    if (view.IsActive())
                    {
                        Debug.Log("<color=cyan>select view:</color>"+view.name);
                        SetActiveView(view);
                        return;
                    }
                }
            }
        }

        public void AddView(InputWindowView view)
        {
            if (view == null)
            {
                return;
            }
            if (_views == null)
            {
                _views = new List<InputWindowView>(); 
            }
            if (!_views.Contains(view))
            {
                _views.Add(view);
            }
            // A full reselection runs when the new view outranks the current one, when a popup is
            // showing, or when there is no usable active view.
            if ((_activeView != null && _activeView.Priority < view.Priority) || PopupManager.Instance.IsShowing || _activeView == null || (_activeView != null && !_activeView.IsActive()))
            {
                UpdateViews();
            }
        }

        void OnEnable()
        {
            SceneLoader.OnSceneChangedEvent += OnSceneChangedEventHandler;
        }

        void OnDisable()
        {
            SceneLoader.OnSceneChangedEvent -= OnSceneChangedEventHandler;
            // Unsubscription from each manager only happens when it reports itself alive.
            if (InputManager.IsAlive)
            {
                InputManager.Instance.OnButtonUpEvent -= OnButtonUpEventHandler;
            }
            if (PopupManager.IsAlive)
            {
                PopupManager.Instance.OnPopupClose -= OnPopupCloseHandler;
            }
        }

        public void SetActiveView(InputWindowView view)
        {
            if (view == null)
            {
                Debug.LogWarning("Trying set null view!");
                return;
            }
            if (!view.IsActive())
            {
                Debug.LogWarning("Try set inactive view!");
                return;
            }
            if (_activeView != null)
            {
                // The previous view drops its selection before the switch, so only one view shows
                // a selected element.
                _activeView.DisableSelection();
            }
            _activeView = view;
            // The newly active view restores whatever element it last had selected.
            _activeView.SelectElement(_activeView.GetLastSelectedElement());
        }

        public void SetActiveView(GameObject go)
        {
            if (go == null) return;
            List<InputWindowView> list = go.GetComponentsInHierarchy<InputWindowView>(true);
            if (list.Count == 0) return;
            // The highest-priority view is taken whether or not it is active. An inactive one is
            // rejected with a warning by the overload above.
            SetActiveView(list.OrderByDescending(a => a.Priority).FirstOrDefault());
        }

        void OnLevelWasLoaded(int level)
        {
            if (_views == null)
            {
                _views = new List<InputWindowView>();
            }
            else
            {
                // Views destroyed with the old scene compare equal to null and are pruned here.
                _views.RemoveAll(a => a == null);    
            }
        }

        private void ChangeElements(InputEvent e)
        {
            Debug.Log("InputWindowController::ChangeElements ");
            if (_activeView == null) return;
            // The transition is the highest-priority one listing this event whose target view is
            // active. It is only used when moving within the view yields no element.
            var transition = _activeView.ViewTransitions.OrderByDescending(a => a.Priority).FirstOrDefault(a => a.TransitionConditions.Contains(e) && a.View.IsActive());
            var lastNode = _activeView.GetLastSelectedElement();
            LinkedListNode<InputWindowElement> nextNode = null;
            if (lastNode != null && lastNode.Value != null)
            {
                if (e == lastNode.Value.TransitionToNext)
                {
                    nextNode = lastNode.Next;
                }
                else if (e == lastNode.Value.TransitionToPrevious)
                {
                    nextNode = lastNode.Previous;
                }
            }
            // For example, if the last element is the list tail and the event is its
            // TransitionToNext, Next is null. With no transition the event goes to the view's
            // action; with one, the target view becomes active.
            if ((nextNode == null || nextNode.Value == null) && transition == null ) // fall through
            {
                _activeView.UseAction(e);
                return;
            }
            if ((nextNode == null || nextNode.Value == null) && transition != null ) // transition to next window
            {
                SetActiveView(transition.View);
                return;
            }
            _activeView.SelectElement(nextNode.Value);
        }

        private void OnButtonUpEventHandler(InputEvent e)
		{
			if (_activeView == null)
			{
				Debug.LogWarning("active View is null!");
			    return;
			}
			if (e != InputEvent.Enter)
			{
				ChangeElements(e);
			}
			else
			{
				// Enter first selects the remembered element and then passes Enter to the view's
				// action.
				var lastElement = _activeView.GetLastSelectedElement();
				if (lastElement != null && lastElement.Value != null)
				{
					lastElement.Value.Select();
				}
				_activeView.UseAction(e);
			}
		}

        private void OnSceneChangedEventHandler()
        {
            // Re-subscribing on every scene change keeps a single button-up handler attached to
            // InputManager.
            InputManager.Instance.OnButtonUpEvent -= OnButtonUpEventHandler;
            InputManager.Instance.OnButtonUpEvent += OnButtonUpEventHandler;
        }

        private void OnPopupCloseHandler(PopupView popupView)
        {
            // A popup closing only triggers reselection when the current view is gone or inactive.
            if ((_activeView != null && !_activeView.IsActive()) || _activeView == null)
            {
                UpdateViews();
            }
        }
    }
}

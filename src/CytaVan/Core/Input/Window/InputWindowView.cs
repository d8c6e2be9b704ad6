/*
 * Groups the InputWindowElement entries of one window, keeps the active ones in a linked list
 * sorted by OrderID, and tracks the node of the last selected entry, along with a priority and
 * transitions to other views. Awake sorts the list, and enabling or disabling the component hands
 * the view to the InputWindowController singleton through AddView. SelectElement re-sorts before
 * moving the selected state, while GetLastSelectedElement first reconciles the list with current
 * activity. Update asks the controller to UpdateViews once the view turns inactive with a
 * selection held, and reselects when the selected element goes inactive.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CytaVan.Core.Input.Window
{
    public class InputWindowView : MonoBehaviour
    {
        [Tooltip("Higher is more priority")]
        [SerializeField]
        private int _priority;
        [SerializeField]
        protected List<InputWindowElement> _elements = new List<InputWindowElement>();
        /// <summary>
        /// Rebuilt as a new list by SortElements and CheckElements, so nodes taken before a rebuild
        /// belong to the discarded list.
        /// </summary>
        protected LinkedList<InputWindowElement> _orderedElements = new LinkedList<InputWindowElement>();
        [SerializeField]
        private List<InputWindowTransition> _viewTransitions = new List<InputWindowTransition>();

        #region Public properties

        public int Priority
        {
            get
            {
                return _priority;
            }
        }

        public LinkedList<InputWindowElement> OrderedElements
        {
            get
            {
                return _orderedElements;
            }
        }

        public List<InputWindowTransition> ViewTransitions
        {
            get
            {
                return _viewTransitions;
            }
        }

        #endregion Public properties

        #region Private properties

        /// <summary>
        /// Node in _orderedElements, or null before anything is selected; it must be re-found by
        /// value after each rebuild.
        /// </summary>
        private LinkedListNode<InputWindowElement> LastSelectedElement
        {
            get; set;
        }

        #endregion Private properties

        #region Protected methods

        protected virtual void Awake()
        {
            SortElements();
        }

        protected virtual void OnEnable()
        {
            NotifyController();
        }

        protected virtual void OnDisable()
        {
            NotifyController();
        }

        protected void NotifyController()
        {
            // Nothing is sent when the singleton is not alive.
            if (DonDestroyMonoSingleton<InputWindowController>.IsAlive)
            {
                DonDestroyMonoSingleton<InputWindowController>.Instance.AddView(this);
            }
        }

        #endregion Protected methods

        #region Public methods

        public void SortElements()
        {
            // Destroyed entries are dropped from _elements first. For example, elements with
            // OrderID 3, 1 and 2, where 2 is inactive, yield the list 1, 3. With no elements left,
            // the ordered list is kept as it was.
            _elements.RemoveAll(obj => obj == null);
            if (_elements != null && _elements.Count > 0)
            {
                _orderedElements = new LinkedList<InputWindowElement>(_elements.OrderBy(a => a.OrderID).Where(b => b.IsActive()));
            }
        }

        public void AddElement(InputWindowElement item)
        {
            _elements.Add(item);
        }

        private void CheckElements()
        {
            // Adds elements that became active and removes those that went inactive. A removed
            // selection moves to an active neighbour, the previous one first. If neither neighbour
            // is active, it is cleared.
            foreach (var element in _elements)
            {
                if (element.IsActive() && !_orderedElements.Contains(element))
                {
                    // Newly active elements are appended here and land in order at the re-sort
                    // below.
                    _orderedElements.AddLast(element);
                }

                if (!element.IsActive() && _orderedElements.Contains(element))
                {
                    if (LastSelectedElement != null && LastSelectedElement.Value == element)
                    {
                        if (LastSelectedElement.Previous != null && LastSelectedElement.Previous.Value != null && LastSelectedElement.Previous.Value.IsActive())
                        {
                            LastSelectedElement = LastSelectedElement.Previous;
                        }
                        else if (LastSelectedElement.Next != null && LastSelectedElement.Next.Value != null && LastSelectedElement.Next.Value.IsActive())
                        {
                            LastSelectedElement = LastSelectedElement.Next;
                        }
                    }
                    _orderedElements.Remove(element);
                }
            }
            //sort after removing
            _orderedElements = new LinkedList<InputWindowElement>(_orderedElements.OrderBy(a => a.OrderID));
            if (LastSelectedElement != null)
            {
                // Moves the selection into the rebuilt list. A selection whose element was removed
                // without an active neighbour finds nothing and becomes null here.
                LastSelectedElement = _orderedElements.Find(LastSelectedElement.Value);
            }
        }

        public LinkedListNode<InputWindowElement> GetElement(int orderId)
        {
            // Takes the first element with that OrderID, but returns null when it is missing from
            // the ordered list, for example because it is inactive.
            var element = _elements.Find(a => a.OrderID == orderId);
            return OrderedElements.Find(element);
        }

        public LinkedListNode<InputWindowElement> GetLastSelectedElement()
        {
            // Falls back to the first ordered element, and returns null when no element is active.
            CheckElements();
            if (LastSelectedElement == null)
            {
                LastSelectedElement = OrderedElements.First;
            }
            return LastSelectedElement;
        }

        public virtual void SelectElement(InputWindowElement element)
        {
            if (element == null)
            {
                Debug.LogWarningFormat("Can't select null element!");
                return;
            }
            // Re-sorting first makes the lookup below see current activity; the old selected node
            // still holds its element, so that element can be deselected.
            SortElements();
            LastSelectedElement.Value.SetState(false);
            var res = OrderedElements.Find(element);
            // An element absent from the ordered list, such as an inactive one, leads to selecting
            // the first ordered element instead.
            if (res == null || res.Value == null)
            {
                Debug.LogWarningFormat("Unable to find orderID:{0} in view {1}", element.OrderID, gameObject.name);
                LastSelectedElement = OrderedElements.First;
            }
            else
            {
                LastSelectedElement = res;
            }
            if (LastSelectedElement != null && LastSelectedElement.Value != null)
            {
                LastSelectedElement.Value.SetState(true);
            }
        }

        public virtual void SelectElement(LinkedListNode<InputWindowElement> element)
        {
            if (element != null)
            {
                SelectElement(element.Value);
            }
        }

        public void AddTransition(InputWindowTransition transition)
        {
            if (this.transform == null)
            {
                return;
            }

            // The list is created on demand when it is null.
            if (this._viewTransitions == null) this._viewTransitions = new List<InputWindowTransition>();
            this._viewTransitions.Add(transition);
        }

        public void AddTransition(List<InputWindowTransition> transitions)
        {
            if (transitions == null) return;
            foreach (var transition in transitions)
            {
                AddTransition(transition);
            }
        }

        public virtual void DisableSelection()
        {
            if (LastSelectedElement != null && LastSelectedElement.Value != null)
            {
                LastSelectedElement.Value.SetState(false);
            }
        }

        public virtual void UseAction(InputEvent e)
        {
        }

        public virtual bool IsActive()
        {
            Debug.Log("InputWindowView::IsActive name = " + gameObject.name);
            var res = true;
            // Any null entry makes the view inactive at once. Otherwise the view needs its
            // GameObject active, the component enabled and at least one active element.
            if (_elements != null)
            {
                foreach (var item in _elements)
                {
                    if (item == null)
                    {
                        Debug.Log("InputWindowView::IsActive item == null");
                        return false;
                    }
                    else
                    {
                        Debug.Log("InputWindowView::IsActive item != null");
                        Debug.Log("InputWindowView::IsActive itemActive =" + item.IsActive());
                    }
                }
            }

            var activeElements = _elements != null && _elements.Count > 0 ? _elements.FindAll(a => a.IsActive()).Count : 0;
            res &= this.gameObject.activeSelf;
            res &= this.gameObject.activeInHierarchy;
            res &= enabled;
            res &= activeElements > 0;
            return res;
        }

        protected void PickAllInternalElements(GameObject go)
        {
            if (_elements == null)
            {
                _elements = new List<InputWindowElement>();
            }

            // Includes inactive children.
            var items = go.GetComponentsInChildren<InputWindowElement>(true);

            foreach (var item in items)
            {
                if (_elements.Contains(item)) continue;

                var views = item.GetComponentsInParent<InputWindowView>(true);
                // An item is skipped when it has more than one InputWindowView on itself or its
                // parents and the nearest one is not on this GameObject. An item under just one
                // view is taken even if that view is another.
                if (views != null && views.Length > 1 && views[0].gameObject != this.gameObject)
                {
                    continue;
                }
                _elements.Add(item);
            }
        }

        private void Update()
        {
            // Runs each frame once something has been selected. An inactive view asks the
            // controller to refresh its views. An active view whose selected element went inactive
            // reselects through GetLastSelectedElement, which moves the selection to an active
            // neighbour or the first element.
            if (null != LastSelectedElement && !IsActive())
            {
                DonDestroyMonoSingleton<InputWindowController>.Instance.UpdateViews();
            }

            if (null != LastSelectedElement && IsActive() && !LastSelectedElement.Value.IsActive())
            {
                SelectElement(GetLastSelectedElement());
            }
        }

        #endregion Public methods
    }
}

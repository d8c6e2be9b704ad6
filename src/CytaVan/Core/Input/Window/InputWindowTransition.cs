/*
 * Serializable record of a move to another InputWindowView: the target view, the input events
 * listed as conditions and a priority. The constructor copies the given event list, so later
 * changes to the caller's list do not reach it, and it leaves the priority at 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CytaVan.Core.Input.Window
{
    [Serializable]
    public class InputWindowTransition
    {
        [SerializeField]
        private InputWindowView _view;
        [SerializeField]
        private List<InputEvent> _transitionConditions;
        [SerializeField]
        private int _priority;

        public InputWindowTransition() { }

        public InputWindowTransition(InputWindowView view, List<InputEvent> _conditions)
        {
            _view = view;
            _transitionConditions = new List<InputEvent>(_conditions);
        }

        public InputWindowView View
        {
            get
            {
                return _view;
            }
        }

        public List<InputEvent> TransitionConditions
        {
            get
            {
                return _transitionConditions;
            }
        }

        public int Priority
        {
            get
            {
                return _priority;
            }
        }
    }
}

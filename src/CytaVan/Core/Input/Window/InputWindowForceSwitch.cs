/*
 * Component holding a serialized list of input window elements and exposing a linked list of
 * ordered elements, the same fields InputWindowView has but with none of its sorting or selection
 * code.
 */
using System.Collections.Generic;
using UI.TimerEvent;
using UnityEngine;

namespace CytaVan.Core.Input.Window
{
    public class InputWindowForceSwitch : MonoBehaviour
    {
        [SerializeField]
        protected List<InputWindowElement> _elements = new List<InputWindowElement>();

        protected LinkedList<InputWindowElement> _orderedElements = new LinkedList<InputWindowElement>();

        LinkedListNode<InputWindowElement> LastSelectedElement
        {
            get; set;
        }

        public LinkedList<InputWindowElement> OrderedElements
        {
            get
            {
                return _orderedElements;
            }
        }
    }
}

/*
 * Input window view that scrolls a ScrollController. After the base action, the configured up
 * event shifts it by (0, -1) and the down event by (0, 1), and nothing happens while the
 * controller disallows input.
 */
using CytaVan.UI;
using UnityEngine;

namespace CytaVan.Core.Input.Window
{
    public class InputWindowScrollView : InputWindowView
    {
        [SerializeField]
        private InputEvent _scrollUpEvent;
        [SerializeField]
        private InputEvent _scrollDownEvent;
        [SerializeField]
        private ScrollController _scrollController;

        public override void UseAction(InputEvent e)
        {
            base.UseAction(e);

            if (!_scrollController.allowInput)
            {
                return;
            }

            if (e == _scrollUpEvent)
            {
                _scrollController.Shift(0, -1);
                return;
            }

            if (e == _scrollDownEvent)
            {
                _scrollController.Shift(0, 1);
                return;
            }
        }

        /// <summary>
        /// Unlike the base view, no active element is needed; the scroll content must hold more
        /// than one child.
        /// </summary>
        public override bool IsActive()
        {
            return _scrollController.transform.childCount > 1 && gameObject.activeSelf && enabled && gameObject.activeInHierarchy;
        }
    }
}

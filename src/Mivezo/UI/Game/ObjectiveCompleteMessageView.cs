/*
 * Holds the result message's text and shows one of its two marks. SetState records the state and
 * switches the marks, and Show turns the message's whole object on or off.
 */
using CytaVan.UI;
using UnityEngine;

namespace Mivezo.UI.Game
{
    /// <summary>
    /// The message that tells an objective is complete or failed: its description and the mark of
    /// its result.
    /// </summary>
    public class ObjectiveCompleteMessageView : UIView
    {
        [SerializeField]
        private TextMesh _description;

        [SerializeField]
        private GameObject _completeMark;

        [SerializeField]
        private GameObject _failMark;

        /// <summary>
        /// Reads as Complete, the enum's zero value, until SetState is first called.
        /// </summary>
        private ObjectiveMessageState _state;

        public string Description
        {
            get { return _description.text; }
            set { _description.text = value; }
        }

        public ObjectiveMessageState State
        {
            get { return _state; }
        }

        public void SetState(ObjectiveMessageState state)
        {
            _state = state;
            // Each call sets both marks, so only the mark for the given state stays visible,
            // whatever was shown before.
            _completeMark.SetActive(state == ObjectiveMessageState.Complete);
            _failMark.SetActive(state == ObjectiveMessageState.Fail);
        }

        public void Show(bool show)
        {
            gameObject.SetActive(show);
        }
    }
}

using CytaVan.UI;

namespace Mivezo.UI.Game
{
    /// <summary>
    /// An objective's checkbox: the state set is the state shown.
    /// </summary>
    public class ObjectiveCheckboxController : UIController<ObjectiveCheckboxView>
    {
        private ObjectiveCheckboxState _state;

        public ObjectiveCheckboxState State
        {
            get { return _state; }
            set
            {
                _state = value;
                View.SetState(value);
            }
        }
    }
}

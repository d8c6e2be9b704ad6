using CytaVan.Domain;

namespace Mivezo.Domain.Game.Mission
{
    /// <summary>
    /// The state of one mission objective: whether it is active, complete, and on screen. Observers
    /// are told of each change.
    /// </summary>
    public class Objective : DomainObject
    {
        private bool _isActive;
        private bool _isComplete;
        private bool _isVisible;

        public Objective(ObjectiveType type, bool isActive)
        {
            _isActive = isActive;
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                CommitAndNotify();
            }
        }

        public bool IsComplete
        {
            get { return _isComplete; }
            set
            {
                _isComplete = value;
                CommitAndNotify();
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                CommitAndNotify();
            }
        }
    }
}

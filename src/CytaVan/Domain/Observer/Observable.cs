using System.Collections.Generic;

namespace CytaVan.Domain.Observer
{
    /// <summary>
    /// An object that tells its observers when it changes. An observer is added once however often
    /// it is added, and it may add or remove observers while it is being told.
    /// </summary>
    public class Observable
    {
        private readonly List<IObserver> _observers = new List<IObserver>();

        public void AddObserver(IObserver observer)
        {
            if (observer != null && !_observers.Contains(observer))
            {
                _observers.Add(observer);
            }
        }

        public void RemoveObserver(IObserver observer)
        {
            _observers.Remove(observer);
        }

        /// <summary>
        /// Tells every observer of the change, in the order they were added.
        /// </summary>
        public void CommitAndNotify()
        {
            foreach (IObserver observer in _observers.ToArray())
            {
                if (_observers.Contains(observer))
                {
                    observer.OnObjectChanged(this);
                }
            }
        }
    }
}

/*
 * Base data for a restorable object: it holds the time the object becomes restored, and every
 * assignment of that time, including the one made by Heal, calls CommitAndNotify.
 */
using System;
using Newtonsoft.Json;
using CytaVan.Domain;

namespace Mivezo.Domain.Game.HealthRestoration
{
    [Serializable]
    public abstract class AbstractHealthData : DomainObject
    {
        private DateTime _timeWhenObjectIsRestored = new DateTime();

        public DateTime TimeWhenObjectIsRestored
        {
            get{ return _timeWhenObjectIsRestored; }
            set
            {
                _timeWhenObjectIsRestored = value;
                CommitAndNotify();
            }
        }

        public void Heal()
        {
            // new DateTime() is DateTime.MinValue, the earliest representable time, so the stored
            // restore time lies before any current time.
            TimeWhenObjectIsRestored = new DateTime();
        }

        [JsonIgnore]
        public bool IsFullyRestored
        {
            get { return true; }
        }

        [JsonIgnore]
        public TimeSpan TimeToRestore
        {
            get { return TimeSpan.Zero; }
        }
    }
}

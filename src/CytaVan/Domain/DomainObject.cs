using CytaVan.Domain.Observer;

namespace CytaVan.Domain
{
    /// <summary>
    /// An object of the app's model. Its setters commit a change through CommitAndNotify; the owner
    /// that observes it (the app's model, a configuration) keeps it saved.
    /// </summary>
    public abstract class DomainObject : Observable
    {
    }
}

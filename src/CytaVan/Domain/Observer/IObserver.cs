namespace CytaVan.Domain.Observer
{
    /// <summary>
    /// Is told when an observable object it watches has changed.
    /// </summary>
    public interface IObserver
    {
        void OnObjectChanged(object observable);
    }
}

namespace CytaVan.Core.Command
{
    /// <summary>
    /// A command that tells its responders, through its AsyncToken, when it finishes.
    /// </summary>
    public abstract class MonoCommand<T> : MonoCommand where T : MonoCommand<T>
    {
        private readonly AsyncToken<T> _asyncToken = new AsyncToken<T>();

        public AsyncToken<T> AsyncToken
        {
            get { return _asyncToken; }
        }

        protected override void Complete(bool success)
        {
            _asyncToken.Complete((T)this, success);
        }
    }
}

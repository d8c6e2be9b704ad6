using UnityEngine;

namespace CytaVan.Core.Command
{
    /// <summary>
    /// A command of type T. OnStart gets the arguments of ExecuteOn; Finish ends the command, runs
    /// OnFinish, answers the responders of AsyncToken (with success or failure) and removes the
    /// command. OnReleaseResources runs when the command is removed, finished or not.
    /// </summary>
    public abstract class MonoCommand<T> : MonoCommand where T : MonoCommand<T>
    {
        private readonly AsyncToken<T> _asyncToken = new AsyncToken<T>();

        public AsyncToken<T> AsyncToken
        {
            get { return _asyncToken; }
        }

        internal override void Begin(object[] args)
        {
            IsFinished = false;
            OnStart(args);
        }

        public void Finish(bool success)
        {
            if (IsFinished)
            {
                return;
            }
            IsFinished = true;
            OnFinish();
            _asyncToken.Complete((T)this, success);
            Release();
        }

        protected virtual void OnStart(object[] args)
        {
        }

        protected virtual void OnFinish()
        {
        }

        protected virtual void OnReleaseResources()
        {
        }

        private void OnDestroy()
        {
            OnReleaseResources();
        }
    }
}

using System;

namespace CytaVan.Core.Command
{
    /// <summary>
    /// What to call when a command finishes: one handler for success, another (optional) for failure.
    /// </summary>
    public class Responder<T>
    {
        private readonly Action<T> _onSuccess;
        private readonly Action<T> _onFault;

        public Responder(Action<T> onSuccess, Action<T> onFault = null)
        {
            _onSuccess = onSuccess;
            _onFault = onFault;
        }

        public void Result(T command)
        {
            if (_onSuccess != null)
            {
                _onSuccess(command);
            }
        }

        public void Fault(T command)
        {
            if (_onFault != null)
            {
                _onFault(command);
            }
        }
    }
}

using System;

namespace CytaVan.Core.Command
{
    /// <summary>
    /// What to call when a command finishes: result on success, fault on failure.
    /// </summary>
    public class Responder<T>
    {
        private readonly Action<T> _result;
        private readonly Action<T> _fault;

        public Responder(Action<T> result) : this(result, null)
        {
        }

        public Responder(Action<T> result, Action<T> fault)
        {
            _result = result;
            _fault = fault;
        }

        internal void Answer(T command, bool success)
        {
            Action<T> handler = success ? _result : _fault;
            if (handler != null)
            {
                handler(command);
            }
        }
    }
}

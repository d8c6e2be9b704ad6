using System.Collections.Generic;

namespace CytaVan.Core.Command
{
    /// <summary>
    /// The promise of a command's end: its responders are answered once, when the command
    /// finishes; a responder added after that is answered at once.
    /// </summary>
    public class AsyncToken<T>
    {
        private readonly List<Responder<T>> _responders = new List<Responder<T>>();
        private bool _completed;
        private bool _success;
        private T _command;

        public void AddResponder(Responder<T> responder)
        {
            if (_completed)
            {
                responder.Answer(_command, _success);
                return;
            }
            _responders.Add(responder);
        }

        internal void Complete(T command, bool success)
        {
            _completed = true;
            _command = command;
            _success = success;
            foreach (Responder<T> responder in _responders.ToArray())
            {
                responder.Answer(command, success);
            }
            _responders.Clear();
        }
    }
}

/*
 * Holds responders until Complete, then calls Result on each one for success or Fault for failure,
 * passing the finished command.
 */
using System.Collections.Generic;

namespace CytaVan.Core.Command
{
    /// <summary>
    /// The promise of a running command: its responders are told once, when it finishes.
    /// </summary>
    public class AsyncToken<T>
    {
        private readonly List<Responder<T>> _responders = new List<Responder<T>>();

        public void AddResponder(Responder<T> responder)
        {
            _responders.Add(responder);
        }

        public void Complete(T command, bool success)
        {
            // Copy and clear first: a responder added while these run waits for a later Complete,
            // and a second Complete never calls the earlier responders again.
            Responder<T>[] responders = _responders.ToArray();
            _responders.Clear();
            foreach (Responder<T> responder in responders)
            {
                if (success)
                {
                    responder.Result(command);
                }
                else
                {
                    responder.Fault(command);
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;

namespace CytaVan.Core.Input
{
    /// <summary>
    /// Raises the game's input events. A scene or cut scene that disables input by its type keeps
    /// the events from being raised until it enables them again.
    /// </summary>
    public class InputManager : DonDestroyMonoSingleton<InputManager>
    {
        private readonly HashSet<Type> _disabledBy = new HashSet<Type>();

        public event Action BackBtnEvent;

        public void EnableInputEvents(Type owner)
        {
            _disabledBy.Remove(owner);
        }

        public void DisableInputEvents(Type owner)
        {
            _disabledBy.Add(owner);
        }
    }
}

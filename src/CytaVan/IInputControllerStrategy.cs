using System;
using CytaVan.Core.Input;
using UnityEngine;

namespace CytaVan
{
    /// <summary>
    /// A source of stick input (on-screen joysticks, a remote's touch pad): movement and rotation,
    /// raised only for the events that are enabled.
    /// </summary>
    public interface IInputControllerStrategy
    {
        event Action<Vector2> OnMoveEvent_movement;
        event Action OnMoveEndEvent_movement;
        event Action<Vector2> OnMoveEvent_rotation;
        event Action OnMoveEndEvent_rotation;

        void Activate();

        void Deactivate();

        void Update();

        void EnableEvent(InputEvent inputEvent);

        void DisableEvent(InputEvent inputEvent);

        bool IsEventEnabled(InputEvent inputEvent);
    }
}

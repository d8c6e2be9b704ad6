/*
 * Distinct component type that adds nothing to InputWindowForceSwitch.
 */
using UI.TimerEvent;
using UnityEngine;

namespace CytaVan.Core.Input.Window
{
    public class InputWindowForcePowerUpSwitch : InputWindowForceSwitch { }
}

using UnityEngine;

namespace Mivezo.Game.Units.AreaTrigger
{
    /// <summary>
    /// A unit's trigger area, which its scene switches on when the unit is to take notice of it.
    /// </summary>
    public class AreaTrigger : MonoBehaviour
    {
    }
}

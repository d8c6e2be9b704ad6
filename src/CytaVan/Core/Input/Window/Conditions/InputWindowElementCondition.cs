using UnityEngine;

namespace CytaVan.Core.Input.Window.Conditions
{
    /// <summary>
    /// Put beside an InputWindowElement, it decides whether the element can be selected. The base
    /// condition holds while the component is enabled; subclasses add their own rule.
    /// </summary>
    public class InputWindowElementCondition : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return enabled;
        }
    }
}

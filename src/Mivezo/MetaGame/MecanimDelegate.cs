using System;
using UnityEngine;

namespace Mivezo.MetaGame
{
    /// <summary>
    /// Sits beside a unit's animator and passes on the events its animations raise, such as the
    /// moment a bite lands.
    /// </summary>
    public class MecanimDelegate : MonoBehaviour
    {
        public event Action OnAttackEvent;

        /// <summary>
        /// Called by the attack animation's event.
        /// </summary>
        public void OnAttack()
        {
            if (OnAttackEvent != null)
            {
                OnAttackEvent();
            }
        }
    }
}

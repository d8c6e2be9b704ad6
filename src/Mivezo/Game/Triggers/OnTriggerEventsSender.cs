/*
 * Re-raises Unity's trigger enter, exit and stay callbacks for its own collider as C# events, so
 * that other components can react to this volume without a collider of their own. `Awake` forces
 * the required collider into trigger mode, so that these callbacks can fire.
 */
namespace Mivezo.Game.Triggers
{
    using System;

    using UnityEngine;

    [RequireComponent(typeof(Collider))]
    internal class OnTriggerEventsSender : MonoBehaviour
    {
        public event Action<Collider> OnTriggerEnterEvent;

        public event Action<Collider> OnTriggerExitEvent;

        /// <summary>
        /// Raised from `OnTriggerStay`, which Unity calls every physics step for each collider that
        /// stays inside.
        /// </summary>
        public event Action<Collider> OnTriggerEnterStay;
    
        public Collider Trigger { get; private set; }

        private void Awake()
        {
            this.Trigger = this.GetComponent<Collider>();
            this.Trigger.isTrigger = true;
        }

        private void OnTriggerEnter(Collider collider)
        {
            if (this.OnTriggerEnterEvent != null)
            {
                this.OnTriggerEnterEvent(collider);
            }
        }

        private void OnTriggerExit(Collider collider)
        {
            if (this.OnTriggerExitEvent != null)
            {
                this.OnTriggerExitEvent(collider);
            }
        }

        private void OnTriggerStay(Collider collider)
        {
            if (this.OnTriggerEnterStay != null)
            {
                this.OnTriggerEnterStay(collider);
            }
        }
    }
}

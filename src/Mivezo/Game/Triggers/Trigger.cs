using System.Collections.Generic;
using CytaVan.Core;
using UnityEngine;

namespace Mivezo.Game.Triggers
{
    /// <summary>
    /// An area of a level that acts (OnTrigger) when objects of its layers are in it: once each time
    /// one enters, after its delay, or each frame while any is inside.
    /// </summary>
    public abstract class Trigger : BaseMonoBehaviour
    {
        [SerializeField]
        private List<string> _layers = new List<string>();
        [SerializeField]
        private TriggerMode _mode = TriggerMode.OnEnter;
        [SerializeField]
        private float _delay;

        private readonly List<Collider> _inside = new List<Collider>();

        public TriggerMode Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        public float Delay
        {
            get { return _delay; }
            set { _delay = value; }
        }

        public void AddLayer(string layerName)
        {
            if (!_layers.Contains(layerName))
            {
                _layers.Add(layerName);
            }
        }

        /// <summary>
        /// Whether the collider's object is on one of the trigger's layers.
        /// </summary>
        protected bool ActivateByTriggers(Collider collider)
        {
            foreach (string layerName in _layers)
            {
                if (collider.gameObject.layer == LayerMask.NameToLayer(layerName))
                {
                    return true;
                }
            }
            return false;
        }

        protected virtual void OnTriggerEnter(Collider collider)
        {
            if (!ActivateByTriggers(collider))
            {
                return;
            }
            _inside.Add(collider);
            if (_mode == TriggerMode.OnEnter)
            {
                if (_delay > 0f)
                {
                    Invoke("OnTrigger", _delay);
                }
                else
                {
                    OnTrigger();
                }
            }
        }

        protected virtual void OnTriggerExit(Collider collider)
        {
            _inside.Remove(collider);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            _inside.RemoveAll(c => c == null || !c.gameObject.activeInHierarchy);
            if (_mode == TriggerMode.OnStay && _inside.Count > 0)
            {
                OnTrigger();
            }
        }

        protected virtual void OnTrigger()
        {
        }
    }
}

using System.Collections;
using System.Collections.Generic;
using CytaVan.Core;
using UnityEngine;

namespace Mivezo.Game.Triggers
{
    /// <summary>
    /// An area of a level that acts (OnTrigger) when objects of its layers set it off: once each
    /// time one enters or leaves, after its delay, or each frame while any is inside. A trigger set
    /// to act once acts on the first of these only.
    /// </summary>
    public abstract class Trigger : BaseMonoBehaviour
    {
        [SerializeField]
        private List<string> _layers = new List<string>();
        [SerializeField]
        private TriggerMode _mode = TriggerMode.OnEnter;
        [SerializeField]
        private float _delay;
        [SerializeField]
        private bool _once;

        private readonly List<Collider> _inside = new List<Collider>();
        private bool _isTriggered;

        public TriggerMode Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        /// <summary>
        /// Seconds between an enter or exit and the action.
        /// </summary>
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
            if (collider == null)
            {
                return false;
            }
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
                Activate();
            }
        }

        protected virtual void OnTriggerExit(Collider collider)
        {
            if (!_inside.Remove(collider))
            {
                return;
            }
            if (_mode == TriggerMode.OnExit)
            {
                Activate();
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            _inside.RemoveAll(c => c == null || !c.gameObject.activeInHierarchy);
            if (_mode == TriggerMode.OnStay && _inside.Count > 0 && !(_once && _isTriggered))
            {
                _isTriggered = true;
                OnTrigger();
            }
        }

        protected virtual void OnTrigger()
        {
        }

        private void Activate()
        {
            if (_once && _isTriggered)
            {
                return;
            }
            _isTriggered = true;
            if (_delay > 0f)
            {
                StartCoroutine(TriggerAfterDelay());
            }
            else
            {
                OnTrigger();
            }
        }

        private IEnumerator TriggerAfterDelay()
        {
            yield return new WaitForSeconds(_delay);
            OnTrigger();
        }
    }
}

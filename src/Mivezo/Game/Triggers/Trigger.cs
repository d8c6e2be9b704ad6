namespace Mivezo.Game.Triggers
{
    using System.Collections;

    using UnityEngine;

    /// <summary>
    /// A zone of a level that acts when a collider of one of its layers sets it off, through the
    /// trigger message its mode names, after its delay. Subclasses act in OnTrigger and hook in
    /// through OnStart and OnUpdate.
    /// </summary>
    public class Trigger : MonoBehaviour
    {
        [SerializeField]
        private TriggerMode _mode = TriggerMode.OnEnter;

        [SerializeField]
        private float _delay;

        [SerializeField]
        private bool _once;

        /// <summary>
        /// The layers whose colliders set the trigger off.
        /// </summary>
        [SerializeField]
        private LayerMask _layers;

        private bool _isTriggered;

        public TriggerMode Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        /// <summary>
        /// Seconds between the trigger message and the action.
        /// </summary>
        public float Delay
        {
            get { return _delay; }
            set { _delay = value; }
        }

        public void AddLayer(string layerName)
        {
            _layers = _layers.value | (1 << LayerMask.NameToLayer(layerName));
        }

        /// <summary>
        /// Whether the collider is on one of the layers that set the trigger off.
        /// </summary>
        public bool ActivateByTriggers(Collider collider)
        {
            return collider != null && (_layers.value & (1 << collider.gameObject.layer)) != 0;
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnTrigger()
        {
        }

        private void Start()
        {
            OnStart();
        }

        private void Update()
        {
            OnUpdate();
        }

        protected virtual void OnTriggerEnter(Collider collider)
        {
            if (_mode == TriggerMode.OnEnter)
            {
                Activate(collider);
            }
        }

        protected virtual void OnTriggerExit(Collider collider)
        {
            if (_mode == TriggerMode.OnExit)
            {
                Activate(collider);
            }
        }

        protected virtual void OnTriggerStay(Collider collider)
        {
            if (_mode == TriggerMode.OnStay)
            {
                Activate(collider);
            }
        }

        private void Activate(Collider collider)
        {
            if (!ActivateByTriggers(collider) || (_once && _isTriggered))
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

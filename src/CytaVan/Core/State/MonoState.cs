using UnityEngine;

namespace CytaVan.Core.State
{
    /// <summary>
    /// A state of a StateMachine, living as a component beside it: it starts with its arguments,
    /// updates while it is current and enabled, and tells its machine when it finishes.
    /// </summary>
    public abstract class MonoState : MonoBehaviour
    {
        private StateMachine _stateMachine;
        private bool _isFinished;

        public StateMachine StateMachine
        {
            get
            {
                if (_stateMachine == null)
                {
                    _stateMachine = GetComponent<StateMachine>();
                }
                return _stateMachine;
            }
        }

        internal void Begin(StateMachine stateMachine, object[] args)
        {
            _stateMachine = stateMachine;
            _isFinished = false;
            enabled = true;
            OnStart(args);
        }

        private void Update()
        {
            if (!_isFinished)
            {
                OnUpdate();
            }
        }

        /// <summary>
        /// Ends the state once; the machine then asks its controller for the next one.
        /// </summary>
        public void Finish(bool success)
        {
            if (_isFinished)
            {
                return;
            }
            End();
            if (StateMachine != null)
            {
                StateMachine.OnStateFinished(this, success);
            }
        }

        // Ends the state without asking for the next one, as when the machine changes state.
        internal void End()
        {
            if (_isFinished)
            {
                return;
            }
            _isFinished = true;
            OnFinish();
            enabled = false;
        }

        protected virtual void OnStart(object[] args)
        {
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnFinish()
        {
        }
    }
}

using System;
using UnityEngine;

namespace CytaVan.Core.State
{
    /// <summary>
    /// Runs one state at a time on its object. Changing state ends the current one and starts the new
    /// one (one component per state type, reused); a state that finishes by itself is handed to
    /// OnStateFinishedEvent so the owner can choose the next.
    /// </summary>
    public class StateMachine : MonoBehaviour
    {
        private MonoState _currentState;

        public MonoBehaviour Controller { get; set; }

        public MonoState CurrentState
        {
            get { return _currentState; }
        }

        public event Action<MonoState> OnStateChanged;
        public event Action<MonoState> OnStateFinishedEvent;

        public T ChangeState<T>(params object[] args) where T : MonoState
        {
            if (_currentState != null)
            {
                _currentState.End();
            }
            T state = GetComponent<T>();
            if (state == null)
            {
                state = gameObject.AddComponent<T>();
            }
            _currentState = state;
            state.Begin(this, args ?? new object[0]);
            if (OnStateChanged != null)
            {
                OnStateChanged(state);
            }
            return state;
        }

        internal void OnStateFinished(MonoState state, bool success)
        {
            if (state != _currentState)
            {
                return;
            }
            _currentState = null;
            if (OnStateFinishedEvent != null)
            {
                OnStateFinishedEvent(state);
            }
        }
    }
}

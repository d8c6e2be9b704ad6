using System;
using UnityEngine;

namespace CytaVan.Core.Command
{
    /// <summary>
    /// A command that lives as a component of the object it runs on: it starts with its arguments
    /// when executed, runs through the engine's messages, and removes itself when it finishes.
    /// </summary>
    public abstract class MonoCommand : MonoBehaviour
    {
        private bool _isFinished;

        /// <summary>
        /// Runs a command of type T on the target object; a [SingletonCommand] already running there is
        /// started over with the new arguments.
        /// </summary>
        public static T ExecuteOn<T>(GameObject target, params object[] args) where T : MonoCommand
        {
            return (T)ExecuteOn(typeof(T), target, args);
        }

        public static MonoCommand ExecuteOn(Type type, GameObject target, params object[] args)
        {
            MonoCommand command = null;
            if (Attribute.IsDefined(type, typeof(SingletonCommandAttribute), true))
            {
                foreach (Component component in target.GetComponents(type))
                {
                    MonoCommand running = (MonoCommand)component;
                    if (!running._isFinished)
                    {
                        command = running;
                        break;
                    }
                }
            }
            if (command == null)
            {
                command = (MonoCommand)target.AddComponent(type);
            }
            command.Begin(args ?? new object[0]);
            return command;
        }

        /// <summary>
        /// Runs a command of type T on an object of its own, which goes when the command finishes.
        /// </summary>
        public static T Execute<T>(params object[] args) where T : MonoCommand
        {
            GameObject holder = new GameObject(typeof(T).Name);
            T command = ExecuteOn<T>(holder, args);
            command._ownsObject = true;
            if (command._isFinished)
            {
                Destroy(holder);
            }
            return command;
        }

        private bool _ownsObject;

        private void Begin(object[] args)
        {
            _isFinished = false;
            enabled = true;
            OnStart(args);
        }

        /// <summary>
        /// Ends the command once: OnFinish, then its responders, then the component goes.
        /// </summary>
        public void Finish(bool success)
        {
            if (_isFinished)
            {
                return;
            }
            _isFinished = true;
            enabled = false;
            OnFinish();
            Complete(success);
            if (this != null)
            {
                Destroy(_ownsObject ? (UnityEngine.Object)gameObject : this);
            }
        }

        protected virtual void Complete(bool success)
        {
        }

        private void OnDestroy()
        {
            OnReleaseResources();
        }

        protected virtual void OnStart(object[] args)
        {
        }

        protected virtual void OnFinish()
        {
        }

        protected virtual void OnReleaseResources()
        {
        }
    }
}

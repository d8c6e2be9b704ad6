using System;
using UnityEngine;

namespace CytaVan.Core.Command
{
    /// <summary>
    /// A piece of behaviour run as a component: ExecuteOn adds the command to an object and starts
    /// it with its arguments; the command removes itself when it finishes. A command marked
    /// [SingletonCommand] is not added twice to an object: the running one starts again instead.
    /// </summary>
    public abstract class MonoCommand : MonoBehaviour
    {
        private bool _ownsGameObject;
        private bool _finished;

        public bool IsFinished
        {
            get { return _finished; }
            protected set { _finished = value; }
        }

        public static T ExecuteOn<T>(GameObject target, params object[] args) where T : MonoCommand
        {
            return (T)ExecuteOn(typeof(T), target, args);
        }

        public static MonoCommand ExecuteOn(Type commandType, GameObject target, params object[] args)
        {
            MonoCommand command = null;
            if (Attribute.IsDefined(commandType, typeof(SingletonCommandAttribute)))
            {
                command = target.GetComponent(commandType) as MonoCommand;
                if (command != null && command.IsFinished)
                {
                    command = null;
                }
            }
            if (command == null)
            {
                command = (MonoCommand)target.AddComponent(commandType);
            }
            command.Begin(args);
            return command;
        }

        /// <summary>
        /// Runs the command on an object of its own, which goes when the command finishes.
        /// </summary>
        public static T Execute<T>(params object[] args) where T : MonoCommand
        {
            GameObject go = new GameObject(typeof(T).Name);
            T command = go.AddComponent<T>();
            command._ownsGameObject = true;
            command.Begin(args);
            return command;
        }

        internal abstract void Begin(object[] args);

        protected void Release()
        {
            if (_ownsGameObject)
            {
                Destroy(gameObject);
            }
            else
            {
                Destroy(this);
            }
        }
    }
}

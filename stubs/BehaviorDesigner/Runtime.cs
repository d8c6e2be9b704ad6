// Stand-in for Behavior Designer (BehaviorDesigner.Runtime): shared variables and the behaviour tree component,
// which runs its tasks in order as a repeating sequence: a task that fails starts the sequence over.
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        public string Name { get; set; }

        public abstract object GetValue();

        public abstract void SetValue(object value);
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        protected T mValue;

        public T Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public override object GetValue()
        {
            return mValue;
        }

        public override void SetValue(object value)
        {
            mValue = (T)value;
        }
    }

    public class SharedBool : SharedVariable<bool>
    {
    }

    public class SharedFloat : SharedVariable<float>
    {
    }

    public class SharedTransform : SharedVariable<Transform>
    {
    }

    public class SharedObject : SharedVariable<UnityEngine.Object>
    {
    }

    public abstract class Behavior : MonoBehaviour
    {
        private readonly List<Task> _tasks = new List<Task>();
        private readonly Dictionary<string, SharedVariable> _variables = new Dictionary<string, SharedVariable>();
        private int _current;
        private bool _currentStarted;
        private bool _awoken;

        public void AddTask(Task task)
        {
            _tasks.Add(task);
        }

        public void SetVariable(string name, SharedVariable variable)
        {
            variable.Name = name;
            _variables[name] = variable;
        }

        public SharedVariable GetVariable(string name)
        {
            SharedVariable variable;
            _variables.TryGetValue(name, out variable);
            return variable;
        }

        private void Start()
        {
            AwakeTasks();
        }

        private void AwakeTasks()
        {
            if (_awoken)
            {
                return;
            }
            _awoken = true;
            foreach (Task task in _tasks)
            {
                task.gameObject = gameObject;
                BindVariables(task);
                task.OnAwake();
            }
        }

        // A task's shared variable fields take the tree's variable of the same name, as the designer binds them.
        private void BindVariables(Task task)
        {
            foreach (FieldInfo field in task.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!typeof(SharedVariable).IsAssignableFrom(field.FieldType) || field.GetValue(task) != null)
                {
                    continue;
                }
                SharedVariable variable = GetVariable(field.Name);
                if (variable != null && field.FieldType.IsInstanceOfType(variable))
                {
                    field.SetValue(task, variable);
                }
                else if (!field.FieldType.IsAbstract)
                {
                    // A field the designer left unbound holds a variable of its own, at its default value.
                    field.SetValue(task, Activator.CreateInstance(field.FieldType));
                }
            }
        }

        private void Update()
        {
            if (_tasks.Count == 0)
            {
                return;
            }
            AwakeTasks();
            Task task = _tasks[_current];
            if (!_currentStarted)
            {
                _currentStarted = true;
                task.OnStart();
            }
            TaskStatus status = task.OnUpdate();
            if (status == TaskStatus.Running)
            {
                return;
            }
            task.OnEnd();
            _currentStarted = false;
            // With three tasks, a success at index 2 gives (2 + 1) % 3 = 0, and a failure also
            // gives 0; the real tree walks the graph made in its editor, not a flat list.
            _current = status == TaskStatus.Success ? (_current + 1) % _tasks.Count : 0;
        }

        private void OnDisable()
        {
            if (_currentStarted && _tasks.Count > 0)
            {
                _tasks[_current].OnEnd();
            }
            _currentStarted = false;
            _current = 0;
        }
    }

    public class BehaviorTree : Behavior
    {
    }
}

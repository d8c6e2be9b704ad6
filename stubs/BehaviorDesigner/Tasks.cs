// Stand-in for Behavior Designer (BehaviorDesigner.Runtime.Tasks): the task base classes, their status and the category attribute.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }

    // A node of a behaviour tree; the tree calls OnAwake once, then OnStart, OnUpdate until it stops running, and OnEnd.
    public abstract class Task
    {
        public GameObject gameObject { get; internal set; }

        public virtual void OnAwake()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public virtual void OnEnd()
        {
        }
    }

    public abstract class Action : Task
    {
    }

    public abstract class Conditional : Task
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class TaskCategoryAttribute : Attribute
    {
        private readonly string _category;

        public TaskCategoryAttribute(string category)
        {
            _category = category;
        }
    }
}

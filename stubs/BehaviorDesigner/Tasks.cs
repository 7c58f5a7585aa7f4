// Stand-in for Behavior Designer's task classes (BehaviorDesigner.Runtime.Tasks): Task, Action, Conditional, ParentTask, Decorator,
// the stock Sequence and Selector, TaskStatus and the task attributes.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace BehaviorDesigner
{
    // The game's files say `using BehaviorDesigner;`; the namespace needs a type to exist.
    internal static class NamespaceMarker
    {
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    public abstract class Task
    {
        protected GameObject gameObject;
        protected Transform transform;

        // Whether the tree has started this task and not yet ended it.
        internal bool running;

        public Behavior Owner { get; set; }

        public virtual void OnAwake() { }

        public virtual void OnStart() { }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public virtual void OnEnd() { }

        public virtual void OnReset() { }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal void Bind(Behavior owner)
        {
            Owner = owner;
            gameObject = owner.gameObject;
            transform = owner.transform;
        }

        // The task's SharedVariable fields, its own and those it inherits.
        internal IEnumerable<FieldInfo> SharedFields()
        {
            for (Type t = GetType(); t != null && t != typeof(Task); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(SharedVariable).IsAssignableFrom(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        // A copy of this task and everything under it, for one Behavior to run on its own.
        internal Task CloneTree()
        {
            Task c = (Task)MemberwiseClone();
            c.running = false;
            c.Owner = null;
            foreach (FieldInfo f in SharedFields())
            {
                SharedVariable v = (SharedVariable)f.GetValue(this);
                if (v != null)
                {
                    f.SetValue(c, v.Copy());
                }
            }
            if (c is ParentTask p)
            {
                List<Task> children = new List<Task>();
                foreach (Task child in p.Children)
                {
                    children.Add(child.CloneTree());
                }
                p.Children = children;
                p.runningChild = null;
            }
            return c;
        }
    }

    public abstract class Action : Task
    {
    }

    public abstract class Conditional : Task
    {
    }

    // A task with children. The tree runs the child at the current index while CanExecute() holds, reports each child's
    // result to OnChildExecuted and then moves to the next child (wrapping round, so a one-child task repeats its child);
    // when CanExecute() no longer holds the task's own result is Decorate(last child result).
    public abstract class ParentTask : Task
    {
        private List<Task> children = new List<Task>();

        internal int childIndex;
        internal Task runningChild;
        internal TaskStatus lastChildStatus;

        public List<Task> Children
        {
            get { return children; }
            set { children = value ?? new List<Task>(); }
        }

        public void AddChild(Task child)
        {
            if (children.Count >= MaxChildren())
            {
                throw new InvalidOperationException(GetType().Name + " takes at most " + MaxChildren() + " children");
            }
            children.Add(child);
        }

        public virtual int MaxChildren()
        {
            return int.MaxValue;
        }

        public virtual bool CanExecute()
        {
            return childIndex < children.Count;
        }

        public virtual void OnChildExecuted(TaskStatus childStatus) { }

        public virtual TaskStatus Decorate(TaskStatus status)
        {
            return status;
        }
    }

    public abstract class Decorator : ParentTask
    {
        public override int MaxChildren()
        {
            return 1;
        }
    }

    // Runs its children in order while they succeed: fails with the first that fails, else succeeds.
    public class Sequence : ParentTask
    {
        public override bool CanExecute()
        {
            return childIndex < Children.Count && lastChildStatus != TaskStatus.Failure;
        }
    }

    // Runs its children in order while they fail: succeeds with the first that succeeds, else fails.
    public class Selector : ParentTask
    {
        public override bool CanExecute()
        {
            return childIndex < Children.Count && lastChildStatus != TaskStatus.Success;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TaskCategoryAttribute : Attribute
    {
        public TaskCategoryAttribute(string category) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskDescriptionAttribute : Attribute
    {
        public TaskDescriptionAttribute(string description) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskIconAttribute : Attribute
    {
        public TaskIconAttribute(string iconPath) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class HelpURLAttribute : Attribute
    {
        public HelpURLAttribute(string url) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RequiredFieldAttribute : Attribute
    {
    }
}

// Stand-in for Behavior Designer's runtime components (BehaviorDesigner.Runtime): Behavior, BehaviorTree, ExternalBehavior(Tree), GlobalVariables and the tree runner.
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class Behavior : MonoBehaviour
    {
        [SerializeField]
        private ExternalBehavior externalBehavior;

        [SerializeField]
        private bool startWhenEnabled = true;

        [NonSerialized]
        private List<SharedVariable> variables = new List<SharedVariable>();

        [NonSerialized]
        private Task root;

        // The external tree that root was copied from.
        [NonSerialized]
        private ExternalBehavior builtFrom;

        [NonSerialized]
        private bool awoken;

        [NonSerialized]
        private bool started;

        // Setting it gives this behaviour its own copy of the external tree's tasks and variables.
        public ExternalBehavior ExternalBehavior
        {
            get { return externalBehavior; }
            set
            {
                Stop();
                externalBehavior = value;
                builtFrom = null;
                root = null;
                BuildFromExternal();
            }
        }

        public SharedVariable GetVariable(string name)
        {
            BuildFromExternal();
            return Variables.Find(variables, name);
        }

        public void SetVariableValue(string name, object value)
        {
            BuildFromExternal();
            Variables.SetValue(variables, name, value);
        }

        public void EnableBehavior()
        {
            if (started)
            {
                return;
            }
            started = true;
            Awaken();
        }

        protected virtual void Start()
        {
            if (startWhenEnabled)
            {
                EnableBehavior();
            }
        }

        // Each frame the root runs once; a tree that has finished starts again from the root the frame after.
        protected virtual void Update()
        {
            if (!started)
            {
                return;
            }
            Awaken();
            if (root != null)
            {
                Run(root);
            }
        }

        private void BuildFromExternal()
        {
            if ((object)externalBehavior == null || ReferenceEquals(builtFrom, externalBehavior))
            {
                return;
            }
            Stop();
            builtFrom = externalBehavior;
            variables = new List<SharedVariable>();
            foreach (SharedVariable v in externalBehavior.variables)
            {
                if (v != null)
                {
                    variables.Add(v.Copy());
                }
            }
            root = externalBehavior.rootTask == null ? null : externalBehavior.rootTask.CloneTree();
            awoken = false;
        }

        // Before the first run: every task gets its owner, its variable fields bound to the behaviour's variables by name, then OnAwake.
        private void Awaken()
        {
            BuildFromExternal();
            if (awoken || root == null)
            {
                return;
            }
            awoken = true;
            List<Task> all = new List<Task>();
            Collect(root, all);
            foreach (Task t in all)
            {
                t.Bind(this);
                foreach (FieldInfo f in t.SharedFields())
                {
                    SharedVariable v = (SharedVariable)f.GetValue(t);
                    if (v == null)
                    {
                        if (!f.FieldType.IsAbstract && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        {
                            f.SetValue(t, Activator.CreateInstance(f.FieldType));
                        }
                    }
                    else if (!string.IsNullOrEmpty(v.Name))
                    {
                        SharedVariable bound = Variables.Find(variables, v.Name);
                        if (bound == null)
                        {
                            variables.Add(v);
                        }
                        else if (f.FieldType.IsInstanceOfType(bound))
                        {
                            f.SetValue(t, bound);
                        }
                    }
                }
            }
            foreach (Task t in all)
            {
                t.OnAwake();
            }
        }

        private static void Collect(Task t, List<Task> all)
        {
            if (t == null)
            {
                return;
            }
            all.Add(t);
            if (t is ParentTask p)
            {
                foreach (Task c in p.Children)
                {
                    Collect(c, all);
                }
            }
        }

        private void Stop()
        {
            if (root != null)
            {
                End(root);
            }
        }

        // Ends a running task and its running child first.
        private static void End(Task t)
        {
            if (!t.running)
            {
                return;
            }
            if (t is ParentTask p && p.runningChild != null)
            {
                Task c = p.runningChild;
                p.runningChild = null;
                End(c);
            }
            t.running = false;
            t.OnEnd();
        }

        // Runs a task for this frame: OnStart when it was not running, then its update; OnEnd once it has a result.
        private static TaskStatus Run(Task t)
        {
            if (!t.running)
            {
                if (t is ParentTask fresh)
                {
                    fresh.childIndex = 0;
                    fresh.runningChild = null;
                    fresh.lastChildStatus = TaskStatus.Inactive;
                }
                t.OnStart();
                t.running = true;
            }
            TaskStatus s = t is ParentTask p ? RunChildren(p) : t.OnUpdate();
            if (s != TaskStatus.Running)
            {
                t.running = false;
                t.OnEnd();
            }
            return s;
        }

        // A running child is resumed first; then children run in turn while CanExecute() holds. A child runs at most once a
        // frame: a parent that wants the same child again waits (Running) until the next frame.
        private static TaskStatus RunChildren(ParentTask p)
        {
            HashSet<Task> ran = new HashSet<Task>(ReferenceEqualityComparer.Instance);
            if (p.runningChild != null)
            {
                Task c = p.runningChild;
                TaskStatus s = Run(c);
                if (s == TaskStatus.Running)
                {
                    return TaskStatus.Running;
                }
                p.runningChild = null;
                ChildDone(p, c, s, ran);
            }
            while (p.Children.Count > 0 && p.CanExecute())
            {
                Task c = p.Children[p.childIndex % p.Children.Count];
                if (ran.Contains(c))
                {
                    return TaskStatus.Running;
                }
                TaskStatus s = Run(c);
                if (s == TaskStatus.Running)
                {
                    p.runningChild = c;
                    return TaskStatus.Running;
                }
                ChildDone(p, c, s, ran);
            }
            TaskStatus result = p.Decorate(p.lastChildStatus);
            return result == TaskStatus.Inactive ? TaskStatus.Failure : result;
        }

        private static void ChildDone(ParentTask p, Task c, TaskStatus s, HashSet<Task> ran)
        {
            ran.Add(c);
            p.lastChildStatus = s;
            p.childIndex++;
            p.OnChildExecuted(s);
        }
    }

    public class BehaviorTree : Behavior
    {
    }

    // A tree kept as an asset: its root task and its variables, read from the asset's text; each Behavior given it runs its own copy.
    public class ExternalBehavior : ScriptableObject
    {
        internal Task rootTask;
        internal List<SharedVariable> variables = new List<SharedVariable>();

        // The asset's text: its variables, then its tasks (TreeText).
        internal override void Read(string[] lines)
        {
            rootTask = TreeText.Read(lines, variables);
        }
    }

    public class ExternalBehaviorTree : ExternalBehavior
    {
    }

    // The project's global variables: the asset Resources/BehaviorDesignerGlobalVariables, its variables written as a tree's
    // (`var` lines), loaded on first use.
    public class GlobalVariables : ScriptableObject
    {
        private static GlobalVariables instance;

        private List<SharedVariable> variables = new List<SharedVariable>();

        public static GlobalVariables Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load("BehaviorDesignerGlobalVariables", typeof(GlobalVariables)) as GlobalVariables;
                }
                return instance;
            }
        }

        internal override void Read(string[] lines)
        {
            TreeText.Read(lines, variables);
        }

        public SharedVariable GetVariable(string name)
        {
            return Variables.Find(variables, name);
        }
    }
}

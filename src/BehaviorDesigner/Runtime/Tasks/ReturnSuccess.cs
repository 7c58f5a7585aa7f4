using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// Failure is the only status turned into success; Running passes through, so the parent keeps
    /// ticking this node until the child finishes.
    /// </summary>
    [TaskDescription("The return success task will always return success except when the child task is running.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=39")]
	[TaskIcon("{SkinColor}ReturnSuccessIcon.png")]
    public class ReturnSuccess : Decorator
    {
        private TaskStatus executionStatus;

        // The child task may run while it has not finished yet.
        public override bool CanExecute()
        {
            // Once the child has returned success or failure the child is not run again until
            // OnEnd resets the status.
            return executionStatus == TaskStatus.Inactive || executionStatus == TaskStatus.Running;
        }

        // Update the execution status after the child has finished running.
        public override void OnChildExecuted(TaskStatus childStatus)
        {
            executionStatus = childStatus;
        }

        // Always return success unless the child task is running.
        public override TaskStatus Decorate(TaskStatus status)
        {
            if (status == TaskStatus.Failure) {
                return TaskStatus.Success;
            }
            return status;
        }

        // Reset the status when a behavior ends.
        public override void OnEnd()
        {
            // Without this reset the decorator would refuse to run its child the next time the
            // tree restarts.
            executionStatus = TaskStatus.Inactive;
        }
    }
}

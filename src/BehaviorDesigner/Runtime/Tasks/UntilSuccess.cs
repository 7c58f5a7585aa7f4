using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// Repeats the child while it fails; the first success stops the loop.
    /// </summary>
    [TaskDescription("The until success task will keep executing its child task until the child task returns success.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=42")]
	[TaskIcon("{SkinColor}UntilSuccessIcon.png")]
    public class UntilSuccess : Decorator
    {
        private TaskStatus executionStatus;

        // Specify whether the child task should run.
        public override bool CanExecute()
        {
            // Inactive lets the child run the first time, before it has reported any status.
            return executionStatus == TaskStatus.Failure || executionStatus == TaskStatus.Inactive;
        }

        // Update the execution status after the child has finished running.
        public override void OnChildExecuted(TaskStatus childStatus)
        {
            executionStatus = childStatus;
        }

        // Reset the status when a behavior ends.
        public override void OnEnd()
        {
            // Resets to Inactive so the loop can begin again when the tree restarts.
            executionStatus = TaskStatus.Inactive;
        }
    }
}

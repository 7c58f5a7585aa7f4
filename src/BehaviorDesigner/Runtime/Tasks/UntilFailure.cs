using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// Repeats the child while it succeeds; the first failure stops the loop and that failure is
    /// what the parent sees.
    /// </summary>
    [TaskDescription("The until failure task will keep executing its child task until the child task returns failure.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=41")]
	[TaskIcon("{SkinColor}UntilFailureIcon.png")]
    public class UntilFailure : Decorator
    {
        private TaskStatus executionStatus;

        // Specify whether the child task should run.
        public override bool CanExecute()
        {
            // Running is excluded, so a child that is still running is not started again from
            // here.
            return executionStatus == TaskStatus.Success || executionStatus == TaskStatus.Inactive;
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

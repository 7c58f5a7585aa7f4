/*
 * Condition that succeeds only when the object has a Cannon component, letting a tree branch on
 * whether it is a cannon.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy.Cannon
{
	[TaskCategory("Enemy")]
	public class IsCheckedTarget : Conditional
	{
		private global::Cannon m_Cannon;

		public override void OnAwake()
		{
			this.m_Cannon = base.GetComponent<global::Cannon>();
		}

		public override TaskStatus OnUpdate()
		{
			TaskStatus result;
			// Unity's object truth test also treats a destroyed component as absent.
			if (this.m_Cannon)
			{
				result = TaskStatus.Success;
			}
			else
			{
				result = TaskStatus.Failure;
			}
			return result;
		}
	}
}

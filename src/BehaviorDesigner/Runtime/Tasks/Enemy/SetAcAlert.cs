/*
 * Acts as a one-shot latch on the tree's shared "m_alert" flag: the first run sets it and
 * succeeds, and later runs fail while it stays true.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	public class SetAcAlert : Action
	{
		public override TaskStatus OnUpdate()
		{
			TaskStatus result = TaskStatus.Success;
			if (((SharedBool)base.Owner.GetVariable("m_alert")).Value)
			{
				result = TaskStatus.Failure;
			}
			else
			{
				base.Owner.SetVariableValue("m_alert", (object)true);
			}
			return result;
		}
	}
}

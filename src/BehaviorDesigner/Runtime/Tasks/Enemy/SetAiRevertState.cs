/*
 * Restores the AI state by copying the integer in "m_lastAiState" back into "m_aiState"; always
 * succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	public class SetAiRevertState : Action
	{
		public override TaskStatus OnUpdate()
		{
			SharedInt val = (SharedInt)base.Owner.GetVariable("m_lastAiState");
			base.Owner.SetVariableValue("m_aiState", (object)val.Value);
			return TaskStatus.Success;
		}
	}
}

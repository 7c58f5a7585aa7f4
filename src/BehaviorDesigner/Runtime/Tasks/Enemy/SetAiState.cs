/*
 * Switches "m_aiState" to the configured value and zeroes the AI timer, random roll and animation
 * timer, so the timer-start tasks can arm them again.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	public class SetAiState : Action
	{
		[SerializeField]
		private int m_status;

		public override TaskStatus OnUpdate()
		{
			base.Owner.SetVariableValue("m_aiTime", (object)0f);
			base.Owner.SetVariableValue("m_aiRandom", (object)0f);
			base.Owner.SetVariableValue("m_aniTime", (object)0f);
			base.Owner.SetVariableValue("m_aiState", (object)m_status);
			return TaskStatus.Success;
		}
	}
}

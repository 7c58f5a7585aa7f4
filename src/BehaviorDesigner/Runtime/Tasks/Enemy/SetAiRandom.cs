/*
 * Rolls a random value in [0, 1] into "m_aiRandom" only while it is exactly zero, so the roll
 * holds until something such as SetAiState resets it to zero.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	public class SetAiRandom : Action
	{
		private SharedFloat m_aiRandom;

		public override void OnAwake()
		{
			m_aiRandom = (SharedFloat)base.Owner.GetVariable("m_aiRandom");
		}

		public override TaskStatus OnUpdate()
		{
			if ((double)m_aiRandom.Value == 0.0)
			{
				float num = Random.Range(0f, 1f);
				base.Owner.SetVariableValue("m_aiRandom", (object)num);
			}
			return TaskStatus.Success;
		}
	}
}

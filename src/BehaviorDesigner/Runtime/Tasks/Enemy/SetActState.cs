/*
 * Writes the inspector-chosen act type into the tree's "m_ActType" variable and always succeeds,
 * so later tasks can branch on it.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	public class SetActState : Action
	{
		[SerializeField]
		private GameDefine.AIActType m_ActStatus;

		public override TaskStatus OnUpdate()
		{
			base.Owner.SetVariableValue("m_ActType", (object)m_ActStatus);
			return TaskStatus.Success;
		}
	}
}

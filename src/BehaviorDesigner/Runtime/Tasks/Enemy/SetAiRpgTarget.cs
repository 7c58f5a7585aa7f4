/*
 * Looks up the game mode's enemy target for the configured index and stores its position in
 * "m_rpg_target", failing when no target transform is returned.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	public class SetAiRpgTarget : Action
	{
		[SerializeField]
		private int m_head = 2;

		public override TaskStatus OnUpdate()
		{
			Transform enemyTarget = GameModeManager.Instance.GetEnemyTarget(m_head);
			if ((bool)(Object)enemyTarget)
			{
				base.Owner.SetVariableValue("m_rpg_target", (object)enemyTarget.position);
				return TaskStatus.Success;
			}
			return TaskStatus.Failure;
		}
	}
}

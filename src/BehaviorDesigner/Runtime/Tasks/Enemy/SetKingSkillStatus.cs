/*
 * Maps the current skill's "skill_type" from skill data to the AI state to enter: 1 selects the
 * shield state, 2 the axe state and 3 the jump state, each set in the inspector. Any other type
 * fails without changing "m_aiState".
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/KingShield")]
	internal class SetKingSkillStatus : Action
	{
		[SerializeField]
		private int m_axeState;

		[SerializeField]
		private int m_shieldState;

		[SerializeField]
		private int m_jumpState;

		private SharedString m_curSkillId;

		private EnemyModel m_enemyModel;

		public override void OnStart()
		{
			m_curSkillId = (SharedString)base.Owner.GetVariable("m_curSkillId");
			m_enemyModel = GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			float skillFloatValue = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "skill_type");
			// Exact float comparison, so only values equal to 1, 2 or 3 match; e.g. 2.5 falls
			// through to failure.
			if (skillFloatValue == 1f)
			{
				base.Owner.SetVariableValue("m_aiState", (object)m_shieldState);
			}
			else if (skillFloatValue == 2f)
			{
				base.Owner.SetVariableValue("m_aiState", (object)m_axeState);
			}
			else
			{
				if (skillFloatValue != 3f)
				{
					return TaskStatus.Failure;
				}
				base.Owner.SetVariableValue("m_aiState", (object)m_jumpState);
			}
			return TaskStatus.Success;
		}
	}
}

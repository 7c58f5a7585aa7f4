/*
 * Maps the current skill's skill_type to an AI state value set in the inspector and writes it to
 * m_aiState.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy.CowBoy
{
	[TaskCategory("Enemy/CowBoy")]
	internal class SetCowBoySkillStatus : Action
	{
		[SerializeField]
		private int m_burnState;

		[SerializeField]
		private int m_rpgState;

		[SerializeField]
		private int m_shootState;

		private SharedString m_curSkillId;

		private EnemyModel m_enemyModel;

		public override void OnStart()
		{
			// The variable and model are fetched on each start. The skill id is read on each
			// update, so a skill change is picked up.
			this.m_curSkillId = (base.Owner.GetVariable("m_curSkillId") as SharedString);
			this.m_enemyModel = base.GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			float skillFloatValue = this.m_enemyModel.GetSkillFloatValue(this.m_curSkillId.Value, "skill_type");
			// Exact float comparison: 7 selects the shoot state, 8 the burn state and 9 the rpg
			// state.
			if (skillFloatValue == 7f)
			{
				base.Owner.SetVariableValue("m_aiState", this.m_shootState);
			}
			else if (skillFloatValue == 8f)
			{
				base.Owner.SetVariableValue("m_aiState", this.m_burnState);
			}
			else
			{
				if (skillFloatValue != 9f)
				{
					// Any other type leaves m_aiState unchanged and fails, so the tree can handle
					// unknown skills elsewhere.
					return TaskStatus.Failure;
				}
				base.Owner.SetVariableValue("m_aiState", this.m_rpgState);
			}
			return TaskStatus.Success;
		}
	}
}

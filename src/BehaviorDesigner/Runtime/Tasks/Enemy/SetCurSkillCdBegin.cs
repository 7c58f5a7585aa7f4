/*
 * Restarts the current skill's cooldown in "m_skillCdTime" as now plus its m_param value. Fails
 * for an id missing from the table, so it never adds entries; SetAllSkillCdBegin must fill the
 * table first.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	internal class SetCurSkillCdBegin : Action
	{
		[SerializeField]
		private string m_param;

		private SharedFloatDic m_dicskillCd;

		private SharedString m_curSkillId;

		private EnemyModel m_enemyModel;

		public override void OnStart()
		{
			m_enemyModel = GetComponent<EnemyModel>();
			m_dicskillCd = (SharedFloatDic)base.Owner.GetVariable("m_skillCdTime");
			m_curSkillId = (SharedString)base.Owner.GetVariable("m_curSkillId");
		}

		public override TaskStatus OnUpdate()
		{
			if (m_dicskillCd.Value.ContainsKey(m_curSkillId.Value))
			{
				float skillFloatValue = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, m_param);
				m_dicskillCd.Value[m_curSkillId.Value] = Time.time + skillFloatValue;
				return TaskStatus.Success;
			}
			return TaskStatus.Failure;
		}
	}
}

/*
 * Rebuilds the skill cooldown table "m_skillCdTime": each id in "m_lskillIds" gets a deadline of
 * now plus that skill's m_param value. Fails without touching the table when the list is empty.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	internal class SetAllSkillCdBegin : Action
	{
		[SerializeField]
		private string m_param;

		private EnemyModel m_enemyModel;

		private SharedListStr m_skillIds;

		public override void OnStart()
		{
			m_enemyModel = GetComponent<EnemyModel>();
			m_skillIds = (SharedListStr)base.Owner.GetVariable("m_lskillIds");
		}

		public override TaskStatus OnUpdate()
		{
			if (m_skillIds.Value.Count > 0)
			{
				SharedFloatDic sharedFloatDic = (SharedFloatDic)base.Owner.GetVariable("m_skillCdTime");
				// Clearing first lets Add succeed for each listed id; a duplicate id in the list
				// would still throw on Add.
				sharedFloatDic.Value.Clear();
				for (int i = 0; i < m_skillIds.Value.Count; i++)
				{
					string key = m_skillIds.Value[i];
					float skillFloatValue = m_enemyModel.GetSkillFloatValue(key, m_param);
					sharedFloatDic.Value.Add(key, Time.time + skillFloatValue);
				}
				return TaskStatus.Success;
			}
			return TaskStatus.Failure;
		}
	}
}

/*
 * Picks the first skill whose cooldown deadline has passed and stores it in "m_curSkillId"; fails
 * when all are cooling down or the table is empty.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	internal class SetCurSkillId : Action
	{
		private SharedFloatDic m_dicskillCd;

		public override void OnStart()
		{
			m_dicskillCd = (SharedFloatDic)base.Owner.GetVariable("m_skillCdTime");
		}

		public override TaskStatus OnUpdate()
		{
			// Keys are copied to a list for indexing; their order follows the dictionary's
			// enumeration, so when several skills are ready the first one it yields wins.
			List<string> list = new List<string>(m_dicskillCd.Value.Keys);
			for (int i = 0; i < list.Count; i++)
			{
				string text = list[i];
				if (Time.time > m_dicskillCd.Value[text])
				{
					base.Owner.SetVariableValue("m_curSkillId", (object)text);
					return TaskStatus.Success;
				}
			}
			return TaskStatus.Failure;
		}
	}
}

/*
 * Arms "m_sheetTime" at now plus the current skill's m_param value, and fails while it is
 * positive. The skill value is looked up on every run, even when the timer is already running.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	internal class SetSheetTimeBegain : Action
	{
		[SerializeField]
		private string m_param;

		private EnemyModel m_enemyModel;

		public override void OnAwake()
		{
			m_enemyModel = GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			SharedFloat sharedFloat = (SharedFloat)base.Owner.GetVariable("m_sheetTime");
			string value = ((SharedString)base.Owner.GetVariable("m_curSkillId")).Value;
			float skillFloatValue = m_enemyModel.GetSkillFloatValue(value, m_param);
			if (sharedFloat.Value <= 0f)
			{
				base.Owner.SetVariableValue("m_sheetTime", (object)(Time.time + skillFloatValue));
				return TaskStatus.Success;
			}
			return TaskStatus.Failure;
		}
	}
}

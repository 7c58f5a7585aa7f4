/*
 * Arms the fly timer "m_flyTim" at now plus the current skill's m_param value, and fails while it
 * is positive.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/KingShield")]
	internal class SetFlyTimeBegin : Action
	{
		[SerializeField]
		private string m_param;

		private EnemyModel m_enemyModel;

		private float m_flyTime;

		public override void OnStart()
		{
			m_enemyModel = GetComponent<EnemyModel>();
			string value = ((SharedString)base.Owner.GetVariable("m_curSkillId")).Value;
			// The duration is read once here, so a skill change after the task starts is not
			// picked up until it starts again.
			m_flyTime = m_enemyModel.GetSkillFloatValue(value, m_param);
		}

		public override TaskStatus OnUpdate()
		{
			if (((SharedFloat)base.Owner.GetVariable("m_flyTim")).Value <= 0f)
			{
				base.Owner.SetVariableValue("m_flyTim", (object)(Time.time + m_flyTime));
				return TaskStatus.Success;
			}
			return TaskStatus.Failure;
		}
	}
}

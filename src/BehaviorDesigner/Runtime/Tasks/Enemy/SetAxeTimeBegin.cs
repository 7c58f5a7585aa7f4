/*
 * Sets "m_axeTime" to when a thrown axe would reach the target: the distance to the enemy target
 * divided by the skill's m_param value, used as a speed. Example: 12 units at 6 arms a 2-second
 * timer. Only runs while the timer is zero or below.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/KingShield")]
	internal class SetAxeTimeBegin : Action
	{
		[SerializeField]
		private float m_axeTime;

		[SerializeField]
		private string m_skillId;

		[SerializeField]
		private string m_param;

		[SerializeField]
		private int m_head = 1;

		private EnemyModel m_enemyModel;

		public override void OnAwake()
		{
			m_enemyModel = GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			if (((SharedFloat)base.Owner.GetVariable("m_axeTime")).Value <= 0f)
			{
				Transform enemyTarget = GameModeManager.Instance.GetEnemyTarget(m_head);
				float skillFloatValue = m_enemyModel.GetSkillFloatValue(m_skillId, m_param);
				float num = Vector3.Distance(((Component)m_enemyModel).transform.position, enemyTarget.position) / skillFloatValue;
				base.Owner.SetVariableValue("m_axeTime", (object)(Time.time + num));
				return TaskStatus.Success;
			}
			return TaskStatus.Failure;
		}
	}
}

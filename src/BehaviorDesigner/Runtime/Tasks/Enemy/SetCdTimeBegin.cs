/*
 * Arms the attack-gap cooldown "m_cdTime" when it is not running, and fails while it is.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	public class SetCdTimeBegin : Action
	{
		private EnemyModel m_enemyModel;

		public override void OnAwake()
		{
			m_enemyModel = GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			TaskStatus result;
			if (((SharedFloat)base.Owner.GetVariable("m_cdTime")).Value <= 0f)
			{
				// Random gap between the model's limits, clamped to 1..30 seconds: limits 0.2 and
				// 0.5 give 1 second, while 20 and 50 give at most 30.
				float num = Mathf.Max(Random.Range(m_enemyModel.gap_lowerlimit, m_enemyModel.gap_upperlimit), 1f);
				num = Mathf.Min(num, 30f);
				base.Owner.SetVariableValue("m_cdTime", (object)(Time.time + num));
				result = TaskStatus.Success;
			}
			else
			{
				result = TaskStatus.Failure;
			}
			return result;
		}
	}
}
